/*
 * Shows one file at a time in a swappable viewer control, with a top toolbar for save, print, page
 * and zoom commands and a bottom bar for stepping through a list of files. Loading a path or file
 * stream composes the viewers exported from this assembly. It picks the first viewer whose
 * metadata names the file extension and that reports itself valid, or else an unsupported-file
 * viewer. That viewer is docked, its extra toolbar items are merged in, and the file is loaded
 * into it. DecideToolStripEventHandling lets the owner claim a toolbar action; the shared
 * _handledByOwner flag it sets makes the next handler return early and clear the flag. A
 * one-second timer sets or removes a global mouse hook by visibility, so wheel messages over the
 * viewer are forwarded to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Internal;
using Lannetra.Components.MultiImageViewer181.Properties;

namespace Lannetra.Components.MultiImageViewer181
{
    [CLSCompliant(true)]
    public class MultiImageViewerControl : UserControl
    {
        /// <summary>
        /// The viewer now docked in this control, or null when nothing is loaded; it is replaced
        /// and disposed on every load.
        /// </summary>
        private ImageViewerControl _currentImageViewerControl;

        /// <summary>
        /// Filled by ComposeParts in InitializeViewers; each export carries metadata with an
        /// extension string used by GetViewerFor.
        /// </summary>
        [ImportMany]
        private IEnumerable<Lazy<ImageViewerControl, IImageViewerControlExtensions>> _imageViewers;
        /// <summary>
        /// Rebuilt on every load, so _imageViewers is recomposed each time a file is opened.
        /// </summary>
        private CompositionContainer _container;
        /// <summary>
        /// Items the current viewer added to the top toolbar; kept so ClearContents can remove
        /// exactly these before the viewer is disposed.
        /// </summary>
        private ToolStripItem[] _extraToolStripItems;
        /// <summary>
        /// One-shot flag: set from the owner's Handled answer in DecideToolStripEventHandling, read
        /// by the next toolbar handler, which returns early and clears it.
        /// </summary>
        private bool _handledByOwner;
        private string[] _filePaths;
        private int _fileToOpenIndex;
        private int _fileCount;
        /// <summary>
        /// Last page chosen through the page combo; Zoom and OnControlSizeChanged go back to it.
        /// </summary>
        private Page _page;
        private MouseHook _mouseHook;
        /// <summary>
        /// Default mode shows the bottom file bar only when the list holds two or more files.
        /// </summary>
        private BrowsingControlsVisibility _browsingControlsVisibilityMode = BrowsingControlsVisibility.MoreThanOneFile;
        private bool _autoShowHideSeparators = true;
        private string _unsupportedMessage;
        /// <summary>
        /// This flag and the next are passed unchanged to UnsupportedImageViewer when no registered
        /// viewer matches.
        /// </summary>
        private bool _readOnlyFlagForUnsuportedFile = true;
        private bool _openInExternalAppUnsupportedFile = true;

        private System.ComponentModel.IContainer components;
        private ToolStrip _imageViewerControlStrip;
        private ToolStripLabel toolStripButtonPageLabel;
        private ToolStripComboBox toolStripButtonPageSelectorCombo;
        private ToolStripButton toolStripButtonZoomIn;
        private ToolStripButton toolStripButtonZoomOut;
        private ToolStripButton toolStripButtonPrint;
        private ToolStripButton toolStripButtonPrevious;
        private ToolStripButton toolStripButtonNext;
        private ToolStripComboBox toolStripButtonZoomFactorCombo;
        private ToolStripSeparator toolStripButtonSeparator1;
        private ToolStripSeparator toolStripButtonSeparator2;
        private ToolStripSeparator toolStripButtonSeparator3;
        private ToolStripButton toolStripButtonZoomToFit;
        private ToolStripButton toolStripButtonZoomToWidth;
        private ToolStripButton toolStripButtonSave;
        private ToolStripButton toolStripButtonFullScreen;
        private ToolStripButton toolStripButtonCloseFullScreen;
        private ToolStrip _multiFileViewerControlStrip;
        private ToolStripButton toolStripButtonBottomPrevious;
        private ToolStripTextBox toolStripButtonBottomPage;
        private ToolStripLabel toolStripButtonBottomLabel;
        private ToolStripTextBox toolStripButtonBottomPageNo;
        private ToolStripButton toolStripButtonBottomNext;
        /// <summary>
        /// Ticks every 1000 ms and is started by InitializeMouseHook, which the constructor calls.
        /// </summary>
        private Timer _visibilityMonitor;

        public BrowsingControlsVisibility BrowsingControlVisibilityMode
        {
            get
            {
                return _browsingControlsVisibilityMode;
            }

            // Applies the mode at once, so changing it after LoadFileList updates the bottom bar
            // without reloading.
            set
            {
                _browsingControlsVisibilityMode = value;
                SetBrowsingControlsVisibility(_browsingControlsVisibilityMode);
            }
        }

        public int FileCount
        {
            get { return _fileCount; }
        }

        public int FileToOpenIndex
        {
            get
            {
                return _fileToOpenIndex;
            }

            // The value is stored even when out of range, but a file loads only for an index
            // inside the current list; with three files, setting 3 stores 3 and loads nothing.
            // FileToOpenIndexhChanged is not raised here.
            set
            {
                _fileToOpenIndex = value;

                if (_filePaths != null && _fileCount > 0 && _fileToOpenIndex >= 0 && _fileToOpenIndex < _fileCount)
                {
                    Load(_filePaths[_fileToOpenIndex]);
                    // The text box shows a one-based position, so index 0 displays "1".
                    toolStripButtonBottomPage.Text = (_fileToOpenIndex + 1).ToString();
                }
            }
        }

        public bool AutoShowHideSeparators
        {
            get
            {
                return _autoShowHideSeparators;
            }

            set
            {
                _autoShowHideSeparators = value;
            }
        }

        public bool ReadOnlyFlagForUnsuportedFile
        {
            get
            {
                return _readOnlyFlagForUnsuportedFile;
            }

            set
            {
                _readOnlyFlagForUnsuportedFile = value;
            }
        }

        public bool OpenInExternalAppUnsupportedFile
        {
            get
            {
                return _openInExternalAppUnsupportedFile;
            }

            set
            {
                _openInExternalAppUnsupportedFile = value;
            }
        }

        /// <summary>
        /// Public delegate fields; each is raised with this control as sender and null event data
        /// after a null check.
        /// </summary>
        public EventHandler FileToOpenIndexhChanged;

        public EventHandler FileLoaded;

        public EventHandler ViewerCreated;

        public EventHandler ZoomApplied;

        public EventHandler SelectedPageChange;

        public EventHandler ImageRotated;

        public EventHandler<ExternalProgramStartedEventArgs> ExternalProgramStarted;

        /// <summary>
        /// Raised by DecideToolStripEventHandling before built-in handling; a subscriber sets
        /// Handled to take over the action.
        /// </summary>
        public event EventHandler<MultiViewerToolStripItemClickedEventArgs> ToolStripButtonClickEventFired;

        public string UnsupportedMessage
        {
            get
            {
                return _unsupportedMessage;
            }

            set
            {
                _unsupportedMessage = value;
            }
        }

        /// <summary>
        /// Builds the toolbars first through the parameterless constructor, then loads the file.
        /// </summary>
        public MultiImageViewerControl(string path)
            : this()
        {
            Load(path);
        }

        public MultiImageViewerControl()
        {
            InitializeComponent();

            // The designer sets System render mode; this custom renderer replaces it at run time.
            _imageViewerControlStrip.Renderer = new ToolStripRendererWithBorder();

            // ToolStripComboBox.ComboBox is null-checked here; when it is null, the zoom combo
            // gets no items or handlers.
            if (toolStripButtonZoomFactorCombo.ComboBox != null)
            {
                toolStripButtonZoomFactorCombo.ComboBox.SelectedValueChanged += ComboBoxOnSelectedValueChanged;
                toolStripButtonZoomFactorCombo.ComboBox.KeyPress += ComboBoxOnKeyPress;
                // Fixed factors from 10% to 400% plus the two fit modes; Zoom writes the chosen
                // object's ToString into the combo text.
                toolStripButtonZoomFactorCombo.ComboBox.Items.AddRange(new object[]
                {
                    new ValueZoomFactor(0.1f),
                    new ValueZoomFactor(0.25f),
                    new ValueZoomFactor(0.5f),
                    new ValueZoomFactor(0.75f),
                    new ValueZoomFactor(1.0f),
                    new ValueZoomFactor(1.25f),
                    new ValueZoomFactor(1.5f),
                    new ValueZoomFactor(2.0f),
                    new ValueZoomFactor(4.0f),
                    new FitToScreenZoom(),
                    new FitToWidthZoom()
                });
                toolStripButtonZoomFactorCombo.ComboBox.MouseWheel += ComboBoxOnMouseWheel;
            }

            // The page combo gets its handlers here; its items are filled per file in
            // CreateViewer.
            InitializePagesCombobox();
            Resize += OnControlSizeChanged;
            InitializeMouseHook();
        }

        /// <summary>
        /// Only creates the hook and subscribes; the hook itself is set or removed by
        /// VisibilityMonitorOnTick once the timer runs.
        /// </summary>
        private void InitializeMouseHook()
        {
            _mouseHook = new MouseHook();
            _mouseHook.MouseWheel += HandleMouseScroll;
            _visibilityMonitor.Start();
        }

        /// <summary>
        /// On a tick where Application.MessageLoop is true the timer stops for good and the hook
        /// keeps its state. Otherwise each tick removes the hook while this control is hidden and
        /// sets it while visible.
        /// </summary>
        private void VisibilityMonitorOnTick(object sender, EventArgs eventArgs)
        {
            if (Application.MessageLoop)
            {
                _visibilityMonitor.Stop();

                return;
            }

            if (!Visible)
            {
                _mouseHook.Unhook();

                return;
            }

            _mouseHook.SetHook();
        }

        /// <summary>
        /// The return value tells the hook whether this method forwarded the wheel message; it
        /// returns false when no viewer is loaded or the cursor is over another window.
        /// </summary>
        private bool HandleMouseScroll(IntPtr wParam, IntPtr lParam)
        {
            if (_currentImageViewerControl == null || !IsMouseDirectlyOver(_currentImageViewerControl))
            {
                return false;
            }

            // The original parameters are sent straight to the viewer's window so it scrolls even
            // when it does not have focus.
            NativeMethods.SendMessage(_currentImageViewerControl.Handle, (int)MouseHook.MouseMessages.WM_MOUSEWHEEL, wParam, lParam);

            return true;
        }

        /// <summary>
        /// Walks down from the given control through the child under the cursor at each level until
        /// a window handle equals the one under the cursor. Example: cursor over a panel inside the
        /// viewer: the viewer handle differs, GetChildAtPoint returns the panel, and its handle
        /// matches. A missing child ends the loop with false.
        /// </summary>
        private static bool IsMouseDirectlyOver(Control control)
        {
            var position = MousePosition;
            var mouseWindow = NativeMethods.WindowFromPoint(position);

            while (control != null)
            {
                if (mouseWindow == control.Handle)
                {
                    return true;
                }

                var positionOnControlCoordinates = control.PointToClient(position);

                control = control.GetChildAtPoint(positionOnControlCoordinates);
            }

            return false;
        }

        /// <summary>
        /// WinForms passes HandledMouseEventArgs for wheel events; marking it handled when the
        /// cursor is outside the combo's client area stops the wheel from changing the selected
        /// item.
        /// </summary>
        private static void ComboBoxOnMouseWheel(object sender, MouseEventArgs e)
        {
            if (!((Control)sender).ClientRectangle.Contains(e.X, e.Y))
            {
                ((HandledMouseEventArgs)e).Handled = true;
            }
        }

        /// <summary>
        /// The exact type comparison leaves out any subclass of PdfImageViewer.
        /// </summary>
        private void OnControlSizeChanged(object sender, EventArgs e)
        {
            // Only the PDF viewer re-seeks its current page after a resize, once a page has been
            // selected.
            if (_currentImageViewerControl != null && _currentImageViewerControl.HasPages && _currentImageViewerControl.GetType() == typeof(PdfImageViewer) && _page != null)
            {
                _page.GoToPage();
            }
        }

        /// <summary>
        /// A null or empty path returns without clearing the current viewer.
        /// </summary>
        public void Load(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            LoadFile(new PathLoader(path), path);
        }

        /// <summary>
        /// Only a FileStream is accepted, because its Name supplies the extension used to choose a
        /// viewer; other streams are ignored without error.
        /// </summary>
        public void Load(Stream stream)
        {
            var fileStream = stream as FileStream;

            if (fileStream == null)
            {
                return;
            }

            LoadFile(new StreamLoader(fileStream), fileStream.Name);
        }

        /// <summary>
        /// The key is built as "toolStripButton" plus the enum name, matching the designer item
        /// names; an unknown key changes nothing, and any value other than No shows the item.
        /// </summary>
        public void ShowToolbarElement(ButtonId idButton, ButtonVisibility visibility)
        {
            var nameKey = GetButtonId(idButton);

            if (_imageViewerControlStrip.Items.ContainsKey(nameKey))
            {
                _imageViewerControlStrip.Items[nameKey].Visible = visibility != ButtonVisibility.No;
            }

            // Runs even when no item matched, so the separators are recomputed on every call.
            CheckSeparatorsVisibility();
        }

        /// <summary>
        /// Throws before any state changes when the list is null or the index is outside 0 to count
        /// minus one; an empty list therefore always throws.
        /// </summary>
        public void LoadFileList(IEnumerable<string> filePaths, int fileToOpenIndex)
        {
            if (filePaths == null)
            {
                throw new ArgumentNullException("filePaths");
            }

            // A string array is kept as the same reference, so later changes by the caller to that
            // array show up when browsing.
            _filePaths = filePaths as string[] ?? filePaths.ToArray();

            if (_filePaths != null)
            {
                _fileCount = _filePaths.Length;

                if (fileToOpenIndex >= _fileCount || fileToOpenIndex < 0)
                {
                    throw new ArgumentOutOfRangeException("fileToOpenIndex");
                }

                _fileToOpenIndex = fileToOpenIndex;
                // Visibility and the one-based position are set before loading, so the bottom bar
                // is correct even if the load fails.
                SetBrowsingControlsVisibility(_browsingControlsVisibilityMode);
                toolStripButtonBottomPage.Text = (fileToOpenIndex + 1).ToString();
                Load(_filePaths[fileToOpenIndex]);
            }
        }

        /// <summary>
        /// Splits on '|'; "a.pdf||b.png" gives three entries, and browsing to the empty middle one
        /// does nothing, because Load returns on an empty path.
        /// </summary>
        public void LoadFileList(string filePaths, int fileToOpenIndex)
        {
            if (string.IsNullOrEmpty(filePaths))
            {
                throw new ArgumentNullException(filePaths);
            }

            var files = filePaths.Split('|');

            LoadFileList(files, fileToOpenIndex);
        }

        /// <summary>
        /// The viewer is always cleared; the file list, bottom bar and its "1" text are reset only
        /// when a list was loaded.
        /// </summary>
        public void ResetViewer()
        {
            ClearContents();

            if (_fileCount > 0)
            {
                _filePaths = null;
                _fileCount = 0;
                _fileToOpenIndex = 0;
                _multiFileViewerControlStrip.Visible = false;
                toolStripButtonBottomPage.Text = (_fileToOpenIndex + 1).ToString();
            }
        }

        /// <summary>
        /// Order matters: the old viewer and its toolbar items go first, then viewers are
        /// recomposed and one is chosen before the new control is wired and added. A null choice,
        /// from a path without an extension, throws NotSupportedException after the message box in
        /// GetViewerFor.
        /// </summary>
        private void LoadFile(IFileLoader loader, string fileName)
        {
            ClearContents();

            InitializeViewers();

            _currentImageViewerControl = GetViewerFor(fileName);

            if (_currentImageViewerControl == null)
            {
                throw new NotSupportedException(string.Format(Resources.InvalidFileFormatError, Path.GetExtension(fileName)));
            }

            // The viewer reports wheel and scroll events back here, so Ctrl+wheel zooms and plain
            // scrolling refreshes the page number.
            _currentImageViewerControl.SetMouseWheelHandler(MultiImageViewerControl_MouseWheel);
            _currentImageViewerControl.ViewerOnScroll = ViewerOnScroll;
            _currentImageViewerControl.Dock = DockStyle.Fill;
            _currentImageViewerControl.Size = Size;
            // The toolbar stays disabled for the unsupported-file viewer; any other viewer type
            // enables it.
            _imageViewerControlStrip.Enabled = _currentImageViewerControl.GetType() != typeof(UnsupportedImageViewer);
            _currentImageViewerControl.ClickEventHandledByOwner = _handledByOwner;
            _currentImageViewerControl.ImageRotated += OnImageRotated;
            Controls.Add(_currentImageViewerControl);
            // Index 0 puts the viewer at the front of the z-order, so it is docked last and fills
            // the space the two toolbars leave.
            Controls.SetChildIndex(_currentImageViewerControl, 0);
            _extraToolStripItems = _currentImageViewerControl.GetExtraToolStripItems();

            if (_extraToolStripItems != null)
            {
                _imageViewerControlStrip.Items.AddRange(_extraToolStripItems);
            }

            // If loading throws, an error box is shown, the new viewer is removed again, and
            // FileLoaded, page setup and the initial zoom are skipped.
            try
            {
                loader.LoadTo(_currentImageViewerControl);

                if (FileLoaded != null)
                {
                    FileLoaded(this, null);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.PdfOpenError, Resources.PdfError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClearContents();

                return;
            }

            // After a successful load the page combo is filled, the view is fitted to the screen,
            // and toolbar separators are recomputed for the merged items.
            CreateViewer();
            Zoom(new FitToScreenZoom());
            CheckSeparatorsVisibility();
        }

        /// <summary>
        /// Relays the unsupported viewer's event with its original sender and arguments.
        /// </summary>
        private void OnExternalProgramStarted(object sender, ExternalProgramStartedEventArgs e)
        {
            if (ExternalProgramStarted != null)
            {
                ExternalProgramStarted(sender, e);
            }
        }

        private void OnImageRotated(object sender, EventArgs e)
        {
            if (ImageRotated != null)
            {
                ImageRotated(sender, e);
            }
        }

        /// <summary>
        /// Keeps the page combo text in step as the viewer scrolls.
        /// </summary>
        private void ViewerOnScroll(object sender, ScrollEventArgs e)
        {
            SetComboBoxText();
        }

        private void InitializePagesCombobox()
        {
            if (toolStripButtonPageSelectorCombo.ComboBox == null)
            {
                return;
            }

            toolStripButtonPageSelectorCombo.ComboBox.SelectedValueChanged += SelectedPageChanged;
            toolStripButtonPageSelectorCombo.ComboBox.KeyPress += PageComboBoxOnKeyPress;
            toolStripButtonPageSelectorCombo.ComboBox.MouseWheel += ComboBoxOnMouseWheel;
        }

        /// <summary>
        /// Composition looks only at this assembly. A CompositionException is shown in a message
        /// box and not rethrown, so loading continues.
        /// </summary>
        private void InitializeViewers()
        {
            var catalog = new AggregateCatalog();

            catalog.Catalogs.Add(new AssemblyCatalog(typeof(MultiImageViewerControl).Assembly));
            _container = new CompositionContainer(catalog);

            try
            {
                _container.ComposeParts(this);
            }
            catch (CompositionException compositionException)
            {
                MessageBox.Show(compositionException.ToString());
            }
        }

        /// <summary>
        /// Extensions match case-insensitively as a substring of the export's metadata string, and
        /// the first valid export in enumeration order wins. Example: "scan.TIF" yields ".tif",
        /// which matches any metadata string containing ".tif".
        /// </summary>
        private ImageViewerControl GetViewerFor(string path)
        {
            var extension = Path.GetExtension(path);

            if (string.IsNullOrEmpty(extension))
            {
                MessageBox.Show(Resources.InvalidFileFormat);

                return null;
            }

            foreach (var anExport in _imageViewers)
            {
                if (anExport.Metadata.Extensions.ToLowerInvariant().Contains(extension.ToLowerInvariant()) && anExport.Value.ViewerIsValid())
                {
                    return anExport.Value;
                }
            }

            // Every file with an extension gets a viewer: unmatched types fall back to this one,
            // built from the unsupported-file settings.
            var imageViewer = new UnsupportedImageViewer(path, ReadOnlyFlagForUnsuportedFile, OpenInExternalAppUnsupportedFile, UnsupportedMessage);
            imageViewer.ExternalProgramStarted += OnExternalProgramStarted;

            return imageViewer;
        }

        /// <summary>
        /// Does nothing when no viewer is loaded. Extra toolbar items are taken out before the
        /// viewer is disposed, and the toolbar is disabled until the next load enables it.
        /// </summary>
        private void ClearContents()
        {
            if (_currentImageViewerControl != null)
            {
                if (_extraToolStripItems != null)
                {
                    foreach (var item in _extraToolStripItems)
                    {
                        _imageViewerControlStrip.Items.Remove(item);
                    }

                    _extraToolStripItems = null;
                }

                Controls.Remove(_currentImageViewerControl);
                _currentImageViewerControl.Dispose();
                _currentImageViewerControl = null;
                _imageViewerControlStrip.Enabled = false;
            }
        }

        /// <summary>
        /// Page items carry one-based numbers, 1 to NumPages. Setting SelectedIndex to 0 raises
        /// SelectedValueChanged, so SelectedPageChanged runs, offers the owner a PageSelectorCombo
        /// action, moves to page 1 and sets _page.
        /// </summary>
        private void CreateViewer()
        {
            if (_currentImageViewerControl.HasPages)
            {
                toolStripButtonPageLabel.Enabled = true;
                toolStripButtonPageSelectorCombo.Enabled = true;
                toolStripButtonPageSelectorCombo.Items.Clear();
                for (var i = 1; i <= _currentImageViewerControl.NumPages; i++)
                {
                    toolStripButtonPageSelectorCombo.Items.Add(new Page(i, _currentImageViewerControl));
                }

                toolStripButtonPageSelectorCombo.SelectedIndex = 0;
                _imageViewerControlStrip.Invalidate();
            }
            else
            {
                // Viewers without pages get an empty, disabled page combo; Next and Previous take
                // their state straight from the viewer.
                toolStripButtonPageLabel.Enabled = false;
                toolStripButtonPageSelectorCombo.Enabled = false;
                toolStripButtonPageSelectorCombo.Items.Clear();
                toolStripButtonPageSelectorCombo.Text = "";
                toolStripButtonNext.Enabled = _currentImageViewerControl.CanMoveNext;
                toolStripButtonPrevious.Enabled = _currentImageViewerControl.CanMovePrevious;
            }

            if (ViewerCreated != null)
            {
                ViewerCreated(this, null);
            }
        }

        /// <summary>
        /// A selected IZoom item is used as is; otherwise the typed text is read as a percent with
        /// invariant formatting, so "150%" becomes 1.5, and text like "abc" shows an error and
        /// leaves the zoom unchanged.
        /// </summary>
        private void ChangeZoomFromComboBox(object sender)
        {
            if (_currentImageViewerControl == null)
            {
                return;
            }

            var comboBox = sender as ComboBox;

            if (comboBox == null)
            {
                return;
            }

            var zoom = comboBox.SelectedItem as IZoom;

            if (zoom == null)
            {
                var zoomAsString = comboBox.Text;
                zoomAsString = zoomAsString.Replace("%", "");

                try
                {
                    zoom = new ValueZoomFactor(float.Parse(zoomAsString, CultureInfo.InvariantCulture.NumberFormat) / 100);
                }
                catch (FormatException)
                {
                    MessageBox.Show(Resources.NumericZoomFactorError, Resources.ZoomFactorErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }

            Zoom(zoom);
        }

        /// <summary>
        /// With one file, Always shows the bar disabled and MoreThanOneFile hides it; with three
        /// files both show it enabled. The total count is written in every case.
        /// </summary>
        private void SetBrowsingControlsVisibility(BrowsingControlsVisibility browsingControlsVisibility)
        {
            switch (browsingControlsVisibility)
            {
                case BrowsingControlsVisibility.Always:
                    _multiFileViewerControlStrip.Visible = true;
                    _multiFileViewerControlStrip.Enabled = _fileCount > 1;

                    break;
                case BrowsingControlsVisibility.MoreThanOneFile:
                    _multiFileViewerControlStrip.Visible = _multiFileViewerControlStrip.Enabled = _fileCount > 1;

                    break;
                case BrowsingControlsVisibility.Never:
                    _multiFileViewerControlStrip.Visible = false;

                    break;
                default:
                    _multiFileViewerControlStrip.Visible = false;

                    break;
            }

            toolStripButtonBottomPageNo.Text = _fileCount.ToString();
        }

        /// <summary>
        /// First switches each group separator on or off by whether its group has a visible item,
        /// then hides separators that end up leading, trailing or doubled.
        /// </summary>
        private void CheckSeparatorsVisibility()
        {
            if (AutoShowHideSeparators)
            {
                var items = _imageViewerControlStrip.Items;

                MakeGroupSeparatorsVisible(items);
                HideSeparators(items);
            }
        }

        /// <summary>
        /// Works on a snapshot list, so hiding items does not shift the indices. Example: visible
        /// [Separator1, Previous, Next, Separator2, Separator3, ZoomToFit] hides Separator1 at
        /// index 0 and, on reaching Separator3, hides Separator2. The starting empty name is never
        /// a separator.
        /// </summary>
        private void HideSeparators(ToolStripItemCollection items)
        {
            var visibleItems = GetVisibleToolStripItems(items);

            var prevItemName = string.Empty;
            var idx = 0;

            foreach (var visibleItem in visibleItems)
            {
                var name = visibleItem.Name;
                var previousItemIsSeparator = ButtonIsSeparator(prevItemName);
                var itemIsSeparator = ButtonIsSeparator(name);

                if (previousItemIsSeparator && itemIsSeparator)
                {
                    items[prevItemName].Visible = false;
                }

                if (itemIsSeparator)
                {
                    if (idx == 0 || idx == visibleItems.Count - 1)
                    {
                        items[name].Visible = false;
                    }
                }

                prevItemName = name;
                idx++;
            }
        }

        /// <summary>
        /// Each separator follows its group: Separator1 the save and print buttons, Separator2 the
        /// page controls, Separator3 the zoom buttons and combo. Separator4 is set only if an item
        /// with that name is present in the toolbar.
        /// </summary>
        private void MakeGroupSeparatorsVisible(ToolStripItemCollection items)
        {
            items[GetButtonId(ButtonId.Separator1)].Visible = items[GetButtonId(ButtonId.Print)].Visible ||
                                                              items[GetButtonId(ButtonId.Save)].Visible;
            items[GetButtonId(ButtonId.Separator2)].Visible = items[GetButtonId(ButtonId.Previous)].Visible || 
                                                              items[GetButtonId(ButtonId.Next)].Visible || 
                                                              items[GetButtonId(ButtonId.PageLabel)].Visible || 
                                                              items[GetButtonId(ButtonId.PageSelectorCombo)].Visible;
            items[GetButtonId(ButtonId.Separator3)].Visible = items[GetButtonId(ButtonId.ZoomIn)].Visible ||
                                                              items[GetButtonId(ButtonId.ZoomOut)].Visible || 
                                                              items[GetButtonId(ButtonId.ZoomFactorCombo)].Visible;

            if (items.ContainsKey(GetButtonId(ButtonId.Separator4)))
            {
                items[GetButtonId(ButtonId.Separator4)].Visible = items[GetButtonId(ButtonId.ZoomToFit)].Visible || 
                                                                  items[GetButtonId(ButtonId.ZoomToWidth)].Visible;
            }
        }

        /// <summary>
        /// The right-aligned full-screen buttons are left out, so a separator just before them
        /// still counts as the last visible item and is hidden.
        /// </summary>
        private List<ToolStripItem> GetVisibleToolStripItems(ToolStripItemCollection items)
        {
            var allVisibleItems = new List<ToolStripItem>();

            foreach (ToolStripItem item in items)
            {
                if (item.Visible && item.Name != GetButtonId(ButtonId.FullScreen) && item.Name != GetButtonId(ButtonId.CloseFullScreen))
                {
                    allVisibleItems.Add(item);
                }
            }

            return allVisibleItems;
        }

        /// <summary>
        /// ButtonId.ZoomIn gives "toolStripButtonZoomIn", the designer Name of that item.
        /// </summary>
        private string GetButtonId(ButtonId idButton)
        {
            return ("toolStripButton" + idButton);
        }

        private bool ButtonIsSeparator(string name)
        {
            return name.Contains("Separator");
        }

        /// <summary>
        /// Zooms only when Control is the only modifier held; Ctrl+Shift+wheel just updates the
        /// page text. A delta of zero counts as zoom out.
        /// </summary>
        private void MultiImageViewerControl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (ModifierKeys == Keys.Control)
            {
                if (e.Delta > 0)
                {
                    Zoom(new ZoomIn());
                }
                else
                {
                    Zoom(new ZoomOut());
                }
            }
            else
            {
                SetComboBoxText();
            }
        }

        /// <summary>
        /// The viewer's page is zero-based, so CurrentPage 2 shows as "3".
        /// </summary>
        private void SetComboBoxText()
        {
            if (_currentImageViewerControl == null)
            {
                return;
            }

            var pageNo = _currentImageViewerControl.CurrentPage;
            pageNo++;

            toolStripButtonPageSelectorCombo.Text = pageNo.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Applies the zoom, shows its text in the combo, then rounds the viewer's factor to two
        /// decimals (1.234 becomes 1.23) before reading the zoom limits for the buttons.
        /// </summary>
        private void Zoom(IZoom zoom)
        {
            if (_currentImageViewerControl == null)
            {
                return;
            }

            zoom.ApplyZoom(_currentImageViewerControl);

            if (toolStripButtonZoomFactorCombo.ComboBox != null)
            {
                toolStripButtonZoomFactorCombo.Text = zoom.ToString();
            }

            _currentImageViewerControl.Zoom = (float)Math.Round(_currentImageViewerControl.Zoom, 2);

            toolStripButtonZoomIn.Enabled = _currentImageViewerControl.CanZoomIn;
            toolStripButtonZoomOut.Enabled = _currentImageViewerControl.CanZoomOut;

            // Zooming can move the view, so a paged viewer is sent back to the last chosen page.
            if (_currentImageViewerControl.HasPages && _page != null)
            {
                _page.GoToPage();
            }

            if (ZoomApplied != null)
            {
                ZoomApplied(this, null);
            }
        }

        /// <summary>
        /// Like the other toolbar handlers, a pending owner claim is consumed here: the flag is
        /// cleared and nothing else happens.
        /// </summary>
        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null)
            {
                return;
            }

            _currentImageViewerControl.SaveFile();
        }

        private void PrintButtonClick(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null)
            {
                return;
            }

            _currentImageViewerControl.Print();
        }

        /// <summary>
        /// CurrentPage is changed first, so the combo index set below matches the new page.
        /// </summary>
        private void toolStripButtonPrevious_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null || !_currentImageViewerControl.CanMovePrevious)
            {
                return;
            }

            _currentImageViewerControl.CurrentPage--;
            // The combo index is the zero-based page number. Setting it raises
            // SelectedPageChanged, which moves the viewer to that page again. A viewer without
            // pages has an empty combo.
            if (_currentImageViewerControl.HasPages)
                toolStripButtonPageSelectorCombo.SelectedIndex = _currentImageViewerControl.CurrentPage;
            toolStripButtonNext.Enabled = _currentImageViewerControl.CanMoveNext;
            toolStripButtonPrevious.Enabled = _currentImageViewerControl.CanMovePrevious;
        }

        private void toolStripButtonNext_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null || !_currentImageViewerControl.CanMoveNext)
            {
                return;
            }

            _currentImageViewerControl.CurrentPage++;
            // Same sync as in the Previous handler: the zero-based page becomes the combo index,
            // which re-runs SelectedPageChanged.
            if (_currentImageViewerControl.HasPages)
                toolStripButtonPageSelectorCombo.SelectedIndex = _currentImageViewerControl.CurrentPage;
            toolStripButtonNext.Enabled = _currentImageViewerControl.CanMoveNext;
            toolStripButtonPrevious.Enabled = _currentImageViewerControl.CanMovePrevious;
        }

        /// <summary>
        /// Runs for user picks and for every SelectedIndex set in code, so the owner is offered a
        /// PageSelectorCombo action each time. When the owner claims it, only the Next and Previous
        /// states are refreshed.
        /// </summary>
        private void SelectedPageChanged(object sender, EventArgs e)
        {
            DecideToolStripEventHandling(ButtonId.PageSelectorCombo);

            if (_handledByOwner)
            {
                toolStripButtonNext.Enabled = _currentImageViewerControl.CanMoveNext;
                toolStripButtonPrevious.Enabled = _currentImageViewerControl.CanMovePrevious;
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null)
            {
                return;
            }

            var comboBox = sender as ComboBox;

            if (comboBox == null)
            {
                return;
            }

            // A typed number is not a combo item, so it is wrapped in a new one-based Page; typing
            // "3" builds Page(3, viewer), the same as the third item.
            _page = comboBox.SelectedItem as Page;

            if (_page == null)
            {
                var pageNoAsString = comboBox.Text;

                if (string.IsNullOrEmpty(pageNoAsString))
                {
                    return;
                }

                int pageNumberAsInt;

                if (!int.TryParse(pageNoAsString, out pageNumberAsInt))
                {
                    MessageBox.Show(Resources.PageNumberError, Resources.PageNumberErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                _page = new Page(pageNumberAsInt, _currentImageViewerControl);
            }

            _page.GoToPage();
            toolStripButtonNext.Enabled = _currentImageViewerControl.CanMoveNext;
            toolStripButtonPrevious.Enabled = _currentImageViewerControl.CanMovePrevious;

            if (SelectedPageChange != null)
            {
                SelectedPageChange(this, null);
            }
        }

        /// <summary>
        /// The owner is asked on every key press, not just Enter; Enter then calls
        /// SelectedPageChanged, which asks the owner once more.
        /// </summary>
        private void PageComboBoxOnKeyPress(object sender, KeyPressEventArgs e)
        {
            DecideToolStripEventHandling(ButtonId.PageSelectorCombo);

            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (e.KeyChar != (char)Keys.Enter)
            {
                return;
            }

            SelectedPageChanged(toolStripButtonPageSelectorCombo.ComboBox, null);
            e.Handled = true;
        }

        private void ZoomInButtonClick(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            Zoom(new ZoomIn());
        }

        private void ZoomOutButtonClick(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            Zoom(new ZoomOut());
        }

        private void toolStripButtonToWidth_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null)
            {
                return;
            }

            Zoom(new FitToWidthZoom());
        }

        private void toolStripButtonFit_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (_currentImageViewerControl == null)
            {
                return;
            }

            Zoom(new FitToScreenZoom());
        }

        /// <summary>
        /// Consumes a pending owner claim like the button handlers, otherwise applies the selected
        /// or typed zoom.
        /// </summary>
        private void ComboBoxOnSelectedValueChanged(object sender, EventArgs eventArgs)
        {
            DecideToolStripEventHandling(ButtonId.ZoomFactorCombo);

            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            ChangeZoomFromComboBox(sender);
        }

        /// <summary>
        /// Only Return applies the typed zoom; marking it handled keeps the key from the combo box.
        /// </summary>
        private void ComboBoxOnKeyPress(object sender, KeyPressEventArgs e)
        {
            DecideToolStripEventHandling(ButtonId.ZoomFactorCombo);

            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            if (e.KeyChar != (char)Keys.Return)
            {
                return;
            }

            ChangeZoomFromComboBox(sender);
            e.Handled = true;
        }

        /// <summary>
        /// The 15 characters cut off are "toolStripButton", so "toolStripButtonZoomIn" yields
        /// ButtonId.ZoomIn. Items whose names lack that prefix are skipped, and Enum.Parse throws
        /// ArgumentException for a name that is not a ButtonId member.
        /// </summary>
        private void _imageViewerControlStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var name = e.ClickedItem.Name;

            if (name.StartsWith("toolStripButton"))
            {
                var buttonId = (ButtonId)Enum.Parse(typeof(ButtonId), name.Substring(15));

                DecideToolStripEventHandling(buttonId);
            }
        }

        /// <summary>
        /// Only swaps which of the two buttons is shown; the owner can react through
        /// ToolStripButtonClickEventFired.
        /// </summary>
        private void toolStripButtonFullScreen_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            toolStripButtonFullScreen.Visible = false;
            toolStripButtonCloseFullScreen.Visible = true;
        }

        private void toolStripButtonCloseFullScreen_Click(object sender, EventArgs e)
        {
            if (_handledByOwner)
            {
                _handledByOwner = false;

                return;
            }

            toolStripButtonFullScreen.Visible = true;
            toolStripButtonCloseFullScreen.Visible = false;
        }

        /// <summary>
        /// Handled starts false, so with no subscriber the built-in action runs. The answer is
        /// stored both here and on the current viewer.
        /// </summary>
        private void DecideToolStripEventHandling(ButtonId buttonId)
        {
            var args = new MultiViewerToolStripItemClickedEventArgs {ItemButtonId = buttonId};

            if (ToolStripButtonClickEventFired != null)
            {
                ToolStripButtonClickEventFired(this, args);
            }

            _handledByOwner = _currentImageViewerControl.ClickEventHandledByOwner = args.Handled;
        }

        /// <summary>
        /// ItemButtonId has an internal setter, so subscribers can read which item fired but only
        /// set Handled.
        /// </summary>
        public class MultiViewerToolStripItemClickedEventArgs : EventArgs
        {
            public MultiViewerToolStripItemClickedEventArgs()
            {
                Handled = false;
            }

            public bool Handled { get; set; }

            public ButtonId ItemButtonId { get; internal set; }
        }

        /// <summary>
        /// Does nothing at the first file; otherwise steps back one, updates the one-based text,
        /// loads, then raises FileToOpenIndexhChanged.
        /// </summary>
        private void toolStripButtonBottomPrevious_Click(object sender, EventArgs e)
        {
            if (_fileToOpenIndex > 0)
            {
                _fileToOpenIndex--;
                toolStripButtonBottomPage.Text = (_fileToOpenIndex + 1).ToString();
                Load(_filePaths[_fileToOpenIndex]);

                if (FileToOpenIndexhChanged != null)
                {
                    FileToOpenIndexhChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Stops at the last index of the path array; otherwise steps forward one the same way.
        /// </summary>
        private void toolStripButtonBottomNext_Click(object sender, EventArgs e)
        {
            if (_fileToOpenIndex < (_filePaths.Length - 1))
            {
                _fileToOpenIndex++;
                toolStripButtonBottomPage.Text = (_fileToOpenIndex + 1).ToString();
                Load(_filePaths[_fileToOpenIndex]);

                if (FileToOpenIndexhChanged != null)
                {
                    FileToOpenIndexhChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Non-Return keys pass through to the text box. Unparsable text leaves page at 0. With
        /// five files, "6" or "0" shows an error, and "3" selects index 2; here
        /// FileToOpenIndexhChanged is raised before the file loads.
        /// </summary>
        private void toolStripButtonBottomPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Return)
            {
                return;
            }

            var page = 0;
            int.TryParse(toolStripButtonBottomPage.Text, out page);

            if (page < 1 || page > _fileCount)
            {
                e.Handled = true;

                MessageBox.Show(Resources.InvalidPageNumber, Resources.FileIndexOutOfRangeTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            _fileToOpenIndex = page - 1;

            if (FileToOpenIndexhChanged != null)
            {
                FileToOpenIndexhChanged(this, null);
            }

            Load(_filePaths[_fileToOpenIndex]);
            e.Handled = true;
        }

        /// <summary>
        /// The hook is removed whether or not managed disposal was requested, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _mouseHook.Unhook();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer

        /// <summary>
        /// Item Names must stay "toolStripButton" plus a ButtonId member name, since GetButtonId,
        /// ShowToolbarElement and the ItemClicked handler find items by them. The top toolbar
        /// starts disabled and the bottom one hidden until a file or list is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._imageViewerControlStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPageLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonPageSelectorCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomFactorCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomToFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomToWidth = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFullScreen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCloseFullScreen = new System.Windows.Forms.ToolStripButton();
            this._multiFileViewerControlStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonBottomPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonBottomPage = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonBottomLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonBottomPageNo = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonBottomNext = new System.Windows.Forms.ToolStripButton();
            this._visibilityMonitor = new System.Windows.Forms.Timer(this.components);
            this._imageViewerControlStrip.SuspendLayout();
            this._multiFileViewerControlStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _imageViewerControlStrip
            // 
            this._imageViewerControlStrip.BackColor = System.Drawing.SystemColors.ControlLight;
            this._imageViewerControlStrip.Enabled = false;
            this._imageViewerControlStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._imageViewerControlStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this._imageViewerControlStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSave,
            this.toolStripButtonPrint,
            this.toolStripButtonSeparator1,
            this.toolStripButtonPrevious,
            this.toolStripButtonNext,
            this.toolStripButtonPageLabel,
            this.toolStripButtonPageSelectorCombo,
            this.toolStripButtonSeparator2,
            this.toolStripButtonZoomOut,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomFactorCombo,
            this.toolStripButtonSeparator3,
            this.toolStripButtonZoomToFit,
            this.toolStripButtonZoomToWidth,
            this.toolStripButtonFullScreen,
            this.toolStripButtonCloseFullScreen});
            this._imageViewerControlStrip.Location = new System.Drawing.Point(0, 0);
            this._imageViewerControlStrip.Name = "_imageViewerControlStrip";
            this._imageViewerControlStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._imageViewerControlStrip.Size = new System.Drawing.Size(466, 31);
            this._imageViewerControlStrip.Stretch = true;
            this._imageViewerControlStrip.TabIndex = 5;
            this._imageViewerControlStrip.Text = "toolStrip1";
            this._imageViewerControlStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._imageViewerControlStrip_ItemClicked);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.save;
            this.toolStripButtonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonSave.Text = "Speichern";
            this.toolStripButtonSave.Click += new System.EventHandler(this.toolStripButtonSave_Click);
            // 
            // toolStripButtonPrint
            // 
            this.toolStripButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrint.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.print;
            this.toolStripButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrint.Name = "toolStripButtonPrint";
            this.toolStripButtonPrint.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonPrint.Text = "Drucken";
            this.toolStripButtonPrint.Click += new System.EventHandler(this.PrintButtonClick);
            // 
            // toolStripButtonSeparator1
            // 
            this.toolStripButtonSeparator1.Name = "toolStripButtonSeparator1";
            this.toolStripButtonSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButtonPrevious
            // 
            this.toolStripButtonPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPrevious.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.document_up;
            this.toolStripButtonPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPrevious.Name = "toolStripButtonPrevious";
            this.toolStripButtonPrevious.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonPrevious.Text = "Vorherige Seite";
            this.toolStripButtonPrevious.Click += new System.EventHandler(this.toolStripButtonPrevious_Click);
            // 
            // toolStripButtonNext
            // 
            this.toolStripButtonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNext.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.document_down;
            this.toolStripButtonNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNext.Name = "toolStripButtonNext";
            this.toolStripButtonNext.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonNext.Text = "Nächste Seite";
            this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
            // 
            // toolStripButtonPageLabel
            // 
            this.toolStripButtonPageLabel.Name = "toolStripButtonPageLabel";
            this.toolStripButtonPageLabel.Size = new System.Drawing.Size(35, 28);
            this.toolStripButtonPageLabel.Text = "Seite:";
            // 
            // toolStripButtonPageSelectorCombo
            // 
            this.toolStripButtonPageSelectorCombo.Name = "toolStripButtonPageSelectorCombo";
            this.toolStripButtonPageSelectorCombo.Size = new System.Drawing.Size(75, 31);
            // 
            // toolStripButtonSeparator2
            // 
            this.toolStripButtonSeparator2.Name = "toolStripButtonSeparator2";
            this.toolStripButtonSeparator2.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomIn.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.zoom_in;
            this.toolStripButtonZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonZoomIn.Text = "Vergrößern";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.ZoomInButtonClick);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomOut.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.zoom_out;
            this.toolStripButtonZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonZoomOut.Text = "Verkleinern";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.ZoomOutButtonClick);
            // 
            // toolStripButtonZoomFactorCombo
            // 
            this.toolStripButtonZoomFactorCombo.Name = "toolStripButtonZoomFactorCombo";
            this.toolStripButtonZoomFactorCombo.Size = new System.Drawing.Size(95, 31);
            // 
            // toolStripButtonSeparator3
            // 
            this.toolStripButtonSeparator3.Name = "toolStripButtonSeparator3";
            this.toolStripButtonSeparator3.Size = new System.Drawing.Size(6, 31);
            // 
            // toolStripButtonZoomToFit
            // 
            this.toolStripButtonZoomToFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomToFit.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.ZoomToFit;
            this.toolStripButtonZoomToFit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomToFit.Name = "toolStripButtonZoomToFit";
            this.toolStripButtonZoomToFit.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonZoomToFit.Text = "Ganze Seite";
            this.toolStripButtonZoomToFit.Click += new System.EventHandler(this.toolStripButtonFit_Click);
            // 
            // toolStripButtonZoomToWidth
            // 
            this.toolStripButtonZoomToWidth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZoomToWidth.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.ZoomToWidth;
            this.toolStripButtonZoomToWidth.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonZoomToWidth.Name = "toolStripButtonZoomToWidth";
            this.toolStripButtonZoomToWidth.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonZoomToWidth.Text = "Fensterbreite";
            this.toolStripButtonZoomToWidth.Click += new System.EventHandler(this.toolStripButtonToWidth_Click);
            // 
            // toolStripButtonFullScreen
            // 
            this.toolStripButtonFullScreen.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFullScreen.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.fullscreen;
            this.toolStripButtonFullScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFullScreen.Name = "toolStripButtonFullScreen";
            this.toolStripButtonFullScreen.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonFullScreen.Text = "toolStripButton1";
            this.toolStripButtonFullScreen.ToolTipText = "Vollbild";
            this.toolStripButtonFullScreen.Visible = false;
            this.toolStripButtonFullScreen.Click += new System.EventHandler(this.toolStripButtonFullScreen_Click);
            // 
            // toolStripButtonCloseFullScreen
            // 
            this.toolStripButtonCloseFullScreen.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonCloseFullScreen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCloseFullScreen.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.collapse;
            this.toolStripButtonCloseFullScreen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCloseFullScreen.Name = "toolStripButtonCloseFullScreen";
            this.toolStripButtonCloseFullScreen.Size = new System.Drawing.Size(28, 28);
            this.toolStripButtonCloseFullScreen.Text = "toolStripButton2";
            this.toolStripButtonCloseFullScreen.ToolTipText = "Normalansicht";
            this.toolStripButtonCloseFullScreen.Visible = false;
            this.toolStripButtonCloseFullScreen.Click += new System.EventHandler(this.toolStripButtonCloseFullScreen_Click);
            // 
            // _multiFileViewerControlStrip
            // 
            this._multiFileViewerControlStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._multiFileViewerControlStrip.Enabled = false;
            this._multiFileViewerControlStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._multiFileViewerControlStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonBottomPrevious,
            this.toolStripButtonBottomPage,
            this.toolStripButtonBottomLabel,
            this.toolStripButtonBottomPageNo,
            this.toolStripButtonBottomNext});
            this._multiFileViewerControlStrip.Location = new System.Drawing.Point(0, 386);
            this._multiFileViewerControlStrip.Name = "_multiFileViewerControlStrip";
            this._multiFileViewerControlStrip.Size = new System.Drawing.Size(466, 25);
            this._multiFileViewerControlStrip.TabIndex = 6;
            this._multiFileViewerControlStrip.Text = "toolStrip1";
            this._multiFileViewerControlStrip.Visible = false;
            // 
            // toolStripButtonBottomPrevious
            // 
            this.toolStripButtonBottomPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonBottomPrevious.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.arrow_left;
            this.toolStripButtonBottomPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBottomPrevious.Name = "toolStripButtonBottomPrevious";
            this.toolStripButtonBottomPrevious.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonBottomPrevious.Text = "toolStripButton1";
            this.toolStripButtonBottomPrevious.ToolTipText = "Vorige Datei";
            this.toolStripButtonBottomPrevious.Click += new System.EventHandler(this.toolStripButtonBottomPrevious_Click);
            // 
            // toolStripButtonBottomPage
            // 
            this.toolStripButtonBottomPage.Name = "toolStripButtonBottomPage";
            this.toolStripButtonBottomPage.Size = new System.Drawing.Size(25, 25);
            this.toolStripButtonBottomPage.Text = "1";
            this.toolStripButtonBottomPage.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolStripButtonBottomPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripButtonBottomPage_KeyPress);
            // 
            // toolStripButtonBottomLabel
            // 
            this.toolStripButtonBottomLabel.Name = "toolStripButtonBottomLabel";
            this.toolStripButtonBottomLabel.Size = new System.Drawing.Size(12, 22);
            this.toolStripButtonBottomLabel.Text = "/";
            // 
            // toolStripButtonBottomPageNo
            // 
            this.toolStripButtonBottomPageNo.Enabled = false;
            this.toolStripButtonBottomPageNo.Name = "toolStripButtonBottomPageNo";
            this.toolStripButtonBottomPageNo.Size = new System.Drawing.Size(25, 25);
            this.toolStripButtonBottomPageNo.Text = "1";
            this.toolStripButtonBottomPageNo.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // toolStripButtonBottomNext
            // 
            this.toolStripButtonBottomNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonBottomNext.Image = global::Lannetra.Components.MultiImageViewer181.Properties.Resources.arrow_right;
            this.toolStripButtonBottomNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonBottomNext.Name = "toolStripButtonBottomNext";
            this.toolStripButtonBottomNext.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonBottomNext.Text = "toolStripButton2";
            this.toolStripButtonBottomNext.ToolTipText = "Nächste Datei";
            this.toolStripButtonBottomNext.Click += new System.EventHandler(this.toolStripButtonBottomNext_Click);
            // 
            // _visibilityMonitor
            // 
            this._visibilityMonitor.Interval = 1000;
            this._visibilityMonitor.Tick += new System.EventHandler(this.VisibilityMonitorOnTick);
            // 
            // MultiImageViewerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._multiFileViewerControlStrip);
            this.Controls.Add(this._imageViewerControlStrip);
            this.Name = "MultiImageViewerControl";
            this.Size = new System.Drawing.Size(466, 411);
            this._imageViewerControlStrip.ResumeLayout(false);
            this._imageViewerControlStrip.PerformLayout();
            this._multiFileViewerControlStrip.ResumeLayout(false);
            this._multiFileViewerControlStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
