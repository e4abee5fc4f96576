/*
 * Displays PDF files through an embedded CustomPdfRenderer and is exported for MEF as an
 * ImageViewerControl under the .pdf extension. LoadFile opens a PdfDocument, which LoadDocument
 * hands to the renderer at fit-height zoom while remembering that zoom. Paging, zoom, rotation,
 * search, saving and printing then all act on that one document and renderer. Wheel messages that
 * reach the control itself are forwarded to the renderer, and Dispose releases the document and
 * the renderer.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Internal;
using Lannetra.Components.MultiImageViewer181.Properties;
using PdfiumViewer;

namespace Lannetra.Components.MultiImageViewer181
{
    [System.ComponentModel.Composition.Export(typeof(ImageViewerControl))]
    [System.ComponentModel.Composition.ExportMetadata("Extensions", ".pdf")]
    public class PdfImageViewer : ImageViewerControl
    {
        CustomPdfRenderer _viewer;
        private float _initialZoomFactor;
        private PdfDocument _pdfDocument;
        /// <summary>
        /// Returned by the getter; setting the property also subscribes the value to the renderer's
        /// Scroll event.
        /// </summary>
        private ScrollEventHandler _viewerOnScroll;
        /// <summary>
        /// Source of the default file name in the save dialog; stream loads leave it as it was.
        /// </summary>
        private string _pdfPath;
        /// <summary>
        /// Guards against re-entry while a wheel message is being forwarded to the renderer.
        /// </summary>
        private bool _isAlreadyProcessingMouseWheelMessage;
        private IContainer components;
        public PdfImageViewer()
        {
            InitializeComponent();
            ItemFactories.Add(new RotationButtonsFactory(this));
            _viewer = new CustomPdfRenderer();
            _viewer.Dock = DockStyle.Fill;
            Controls.Add(_viewer);
            _viewer.CursorChanged += ViewerOnCursorChanged;
            // Printing goes through this printer, which callers can replace via the Printer
            // property.
            Printer = new DefaultDocumentPrinter();
        }

        protected override void WndProc(ref Message m)
        {
            if (HandleMouseWheelMessage(m))
                return;

            base.WndProc(ref m);
        }

        private bool HandleMouseWheelMessage(Message m)
        {
            // Forwarding happens only outside a running message loop on this thread, one message
            // at a time, and only while the renderer exists; otherwise normal processing runs.
            if (m.Msg == (int)MouseHook.MouseMessages.WM_MOUSEWHEEL
                && !_isAlreadyProcessingMouseWheelMessage
                && !Application.MessageLoop
                && _viewer != null)
            {
                _isAlreadyProcessingMouseWheelMessage = true;
                // SendMessage runs the renderer's handling synchronously. The flag is therefore
                // cleared only after it returns, and any wheel message sent back in the meantime
                // is not forwarded again.
                NativeMethods.SendMessage(_viewer.Handle, m.Msg, m.WParam, m.LParam);
                _isAlreadyProcessingMouseWheelMessage = false;

                return true;
            }
            return false;
        }

        public IDocumentPrinter Printer { get; set; }

        private void ViewerOnCursorChanged(object sender, EventArgs eventArgs)
        {
            _viewer.Cursor = Cursors.Arrow;
        }

        private void LoadDocument(PdfDocument pdfDocument)
        {
            // The previous document is disposed before the new one replaces it, so only one stays
            // open.
            if (_pdfDocument != null)
                _pdfDocument.Dispose();
            _pdfDocument = pdfDocument;
            _viewer.Load(_pdfDocument);
            _viewer.ZoomMode = PdfViewerZoomMode.FitHeight;
            // Fit-height zoom of the freshly loaded document; SetZoomMode returns to it before
            // switching mode.
            _initialZoomFactor = (float)_viewer.Zoom;
        }

        private void SetZoomMode(PdfViewerZoomMode pdfViewerZoomMode)
        {
            // Zoom is reset to the load-time value and the current page is reapplied before the
            // new mode is set.
            _viewer.Zoom = _initialZoomFactor;
            _viewer.Page = CurrentPage;
            _viewer.ZoomMode = pdfViewerZoomMode;
        }

        public override ScrollEventHandler ViewerOnScroll
        {
            get
            {
                return _viewerOnScroll;
            }
            set
            {
                _viewerOnScroll = value;
                // Each assignment adds the value as a renderer Scroll handler.
                _viewer.Scroll += _viewerOnScroll;
            }
        }

        public override void LoadFile(string path)
        {
            _pdfPath = path;
            var pdfDocument = PdfDocument.Load(path);
            LoadDocument(pdfDocument);
        }

        public override void LoadFile(Stream stream)
        {
            var pdfDocument = PdfDocument.Load(stream);
            LoadDocument(pdfDocument);
        }

        public override int NumPages
        {
            get
            {
                if (_pdfDocument == null)
                    return 0;
                return _pdfDocument.PageCount;
            }
        }

        public override int CurrentPage
        {
            get
            {
                if (_pdfDocument == null)
                    return 0;
                return _viewer.Page;
            }
            set
            {
                if (_pdfDocument == null)
                    return;

                // Negative pages are ignored; with no document, nothing changes.
                if (value > -1)
                    _viewer.Page = value;
            }
        }

        public override float Zoom
        {
            get
            {
                return (float)_viewer.Zoom;
            }
            set
            {
                _viewer.Zoom = value;
            }
        }

        public override bool HasPages
        {
            get
            {
                // A single-page document counts as having no pages here; Print passes this flag to
                // the printer.
                return NumPages > 1;
            }
        }

        public override void SetMouseWheelHandler(MouseEventHandler mouseWheelHandler)
        {
            MouseWheel += mouseWheelHandler;
            _viewer.MouseWheel += mouseWheelHandler;
        }

        public override void Print()
        {
            // Requires a loaded document.
            var documentToPrint = _pdfDocument.CreatePrintDocument();
            Printer.Print(documentToPrint, HasPages);
        }

        public override bool ViewerIsValid()
        {
            try
            {
                // Reads a boolean app setting from the executable configuration of this assembly
                // and returns its inverse. A missing key, an unparsable value or an unreadable
                // file makes the viewer valid.
                var appSettings = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location).AppSettings.Settings;
                return !Convert.ToBoolean(appSettings["UseDevExpress"].Value);
            }
            catch (Exception)
            {
                return true;
            }
        }

        public override void RotateLeft()
        {
            _viewer.RotateLeft();
        }

        public override void RotateRight()
        {
            _viewer.RotateRight();
        }

        public override void Flip()
        {
            _viewer.Flip();
        }

        public override void ZoomToWidth()
        {
            SetZoomMode(PdfViewerZoomMode.FitWidth);
        }

        public override void ZoomToFit()
        {
            var sizeF = _pdfDocument.PageSizes[CurrentPage];
            var maximumPageSize = _viewer.GetMaximumPageSize(sizeF.ToSize());
            // A taller maximal page size fits height, otherwise width, so a square page fits
            // width.
            var zoomMode = maximumPageSize.Height > maximumPageSize.Width ?
                PdfViewerZoomMode.FitHeight : PdfViewerZoomMode.FitWidth;

            SetZoomMode(zoomMode);
        }

        public override void SaveFile()
        {
            try
            {
                var saveDialogConfiguration = new SaveDialogConfiguration
                {
                    DefaultExtension = "pdf",
                    Filters = Resources.PdfViewerControl_pdfFilter,
                    DefaultName = Path.GetFileName(_pdfPath)
                };

                var path = SaveFileDialogWrapper.GetLocation(saveDialogConfiguration);

                if (string.IsNullOrEmpty(path))
                    return;

                // Any exception, including a failed save, shows the invalid-path error instead of
                // propagating.
                _pdfDocument.Save(path);
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.InvalidFilePath, Resources.SaveDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void Find(string text)
        {
            // The search is case-insensitive and not limited to whole words. The first match's
            // page is shown.
            var matches = _pdfDocument.Search(text, false, false);
            // With no match, the page stays as it was.
            if (matches.Count > 0)
                CurrentPage = matches[0].Page;
        }

        bool _disposed;

        protected override void Dispose(bool disposing)
        {
            // _disposed makes repeated Dispose calls release the document and renderer only once;
            // base.Dispose still runs every time.
            if (disposing && !_disposed)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (_pdfDocument != null)
                {
                    _pdfDocument.Dispose();
                    _pdfDocument = null;
                }

                if (_viewer != null)
                {
                    _viewer.Dispose();
                    _viewer = null;
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
