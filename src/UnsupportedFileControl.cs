/*
 * Shows a message for a file that no viewer can display and, when possible, a button that opens
 * the file in the program associated with its extension. At construction,
 * InitializeUnsupportedFileControl looks up the extension's association, resolving the program
 * name from the open verb's executable and its icon, then picks the message and button state.
 * Extensions in the blocked list and any lookup failure fall back to a plain could-not-be-opened
 * message with no button. A click launches the file through the shell, optionally marking it
 * read-only first, and reports the outcome through ExternalProgramStarted. A two-second timer
 * ignores repeated clicks after a launch attempt.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.FileAssociation;
using Lannetra.Components.MultiImageViewer181.Properties;


namespace Lannetra.Components.MultiImageViewer181
{
    public class UnsupportedFileControl : UserControl
    {

        #region _FORBIDDEN_FILE_EXTENSIONS_

        /// <summary>
        /// Compared case-insensitively with the file's extension; any match gets the
        /// unknown-association state and never a launch button.
        /// </summary>
        private readonly string[] _forbiddenTypes = new string[] {
                                                                    ".bat",
                                                                    ".bin",
                                                                    ".cmd",
                                                                    ".com",
                                                                    ".cpl",
                                                                    ".dll",
                                                                    ".exe",
                                                                    ".hta",
                                                                    ".inf",
                                                                    ".jar",
                                                                    ".js",
                                                                    ".jse",
                                                                    ".lnk",
                                                                    ".msc",
                                                                    ".msi",
                                                                    ".msp",
                                                                    ".mst",
                                                                    ".pif",
                                                                    ".ps1",
                                                                    ".reg",
                                                                    ".scf",
                                                                    ".scr",
                                                                    ".sct",
                                                                    ".shb",
                                                                    ".shs",
                                                                    ".url",
                                                                    ".vb",
                                                                    ".vbe",
                                                                    ".vbs",
                                                                    ".ws",
                                                                    ".wsc",
                                                                    ".wsf",
                                                                    ".wsh"
                                                                 };

        #endregion

        private readonly string _path;
        private string _fileType;
        /// <summary>
        /// When true, which is the default, the file is marked read-only before each launch.
        /// </summary>
        private bool _readOnlyFlagForUnsuportedFile = true;
        private Image _programIcon;

        /// <summary>
        /// Debounce timer: a click starts it, and its Elapsed handler clears _openButtonPressedFlag
        /// and stops it.
        /// </summary>
        private System.Timers.Timer _openButtonTimer = new System.Timers.Timer();
        private bool _openButtonPressedFlag;
        private string _programName;
        public event EventHandler<ExternalProgramStartedEventArgs> ExternalProgramStarted;
        /// <summary>
        /// Set once by the constructor; the button shows only when this is true and a program name
        /// was found.
        /// </summary>
        readonly bool _openInExternalAppUnsupportedFile;
        readonly string _unsupportedMessage;

        private IContainer components;
        private Label _lblUnsupportedMessage;
        private Button _btnOpenInExternalApp;
        private TableLayoutPanel _tableLayoutPanel;

        public bool ReadOnlyFlagForUnsuportedFile
        {
            get { return _readOnlyFlagForUnsuportedFile; }
            set { _readOnlyFlagForUnsuportedFile = value; }
        }


        public UnsupportedFileControl(string path, bool openInExternalAppUnsupportedFile, string unsupportedMessage)
        {
            InitializeComponent();
            _openButtonTimer.Elapsed += OnTimedEvent;
            _openButtonTimer.Interval = 2000;
            _path = path;
            _openInExternalAppUnsupportedFile = openInExternalAppUnsupportedFile;
            _unsupportedMessage = unsupportedMessage;
            InitializeUnsupportedFileControl();
        }

        private void _btnOpenInExternalApp_Click(object sender, EventArgs e)
        {
            // Checked before the debounce flag, so a missing file is reported on every click.
            if (!File.Exists(_path))
            {
                HandleExternalProgramStartedEvent(false, "File not found at path : " + _path, -1);
                MessageBox.Show(Resources.FileNotFoundError, Resources.PdfError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Clicks within the two-second window after a launch attempt do nothing.
            if (!_openButtonPressedFlag)
            {
                _openButtonPressedFlag = true;
                _openButtonTimer.Start();
                var startInfo = new ProcessStartInfo
                {
                    FileName = _path
                };
                try
                {
                    if (ReadOnlyFlagForUnsuportedFile)
                    {
                        // ReadOnly is added to the file's attributes; a file that cannot take it
                        // is reported as a failed launch.
                        File.SetAttributes(_path, File.GetAttributes(_path) | FileAttributes.ReadOnly);
                    }
                    // Process.Start can return null when no new process was started; that is
                    // reported as a failure with reason Unknown.
                    var process = Process.Start(startInfo);
                    if (process != null)
                    {
                        HandleExternalProgramStartedEvent(true, null, process.Id);
                        // Disposing only releases this handle; the launched program keeps running.
                        process.Dispose();
                    }
                    else
                        HandleExternalProgramStartedEvent(false, "Unknown", -1);
                }
                catch (Exception ex)
                {
                    HandleExternalProgramStartedEvent(false, ex.Message, -1);
                }
            }
        }

        private void HandleExternalProgramStartedEvent(bool success, string reason, int processId)
        {
            // ProgramName may be unset when the association lookup failed.
            var eventArgs = new ExternalProgramStartedEventArgs
            {
                Success = success,
                ProgramName = _programName,
                PathToFile = _path,
                ProcessId = processId,
                Reason = reason
            };

            if (ExternalProgramStarted != null)
                ExternalProgramStarted(this, eventArgs);
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread because the timer has no synchronizing object, so the
            // flag is cleared off the UI thread.
            _openButtonPressedFlag = false;
            _openButtonTimer.Stop();
        }

        private void InitializeUnsupportedFileControl()
        {
            string extension = Path.GetExtension(_path);
            // The association object is created before the blocked-list check, for every
            // extension.
            var fileAssociation = new FileAssociationInfo(extension);
            if (!_forbiddenTypes.Contains(extension, StringComparer.OrdinalIgnoreCase))
            {
                if (fileAssociation.Exists)
                {
                    try
                    {
                        var programAssociation = new ProgramAssociationInfo(fileAssociation.ProgID);

                        _fileType = programAssociation.Description;
                        _programName = GetProgramName(programAssociation);
                        // Visibility is decided here and is hidden again by
                        // SetUnknownFileAssociationState only if a later step throws.
                        _btnOpenInExternalApp.Visible = !String.IsNullOrEmpty(_programName) && _openInExternalAppUnsupportedFile;

                        GetProgramIcon(programAssociation, fileAssociation);
                        // Message choice: a caller message gets the file type as {0}. Without one,
                        // no icon and no program name give the plain extension message. Otherwise
                        // the open-here message names the file type, or the extension when the
                        // type is empty.
                        if (!string.IsNullOrEmpty(_unsupportedMessage))
                            _lblUnsupportedMessage.Text = String.Format(_unsupportedMessage, _fileType);
                        else if (_programIcon == null && String.IsNullOrEmpty(_programName))
                            _lblUnsupportedMessage.Text = String.Format(Resources.ExtensionCouldNotBeOpened, extension);
                        else
                            _lblUnsupportedMessage.Text = String.Format(Resources.ExtensionCouldNotBeOpenedHere,
                                                                    (!String.IsNullOrEmpty(_fileType) ? _fileType : extension));
                        // Without an icon, the button keeps its design-time image and text.
                        if (_programIcon != null)
                        {
                            _btnOpenInExternalApp.Image = _programIcon;
                            _btnOpenInExternalApp.Text = String.Format(Resources.InExternalProgramOpen,
                                                                       (_programName != string.Empty
                                                                            ? _programName
                                                                            : programAssociation.ProgId));
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure in the lookup, icon extraction or formatting ends in the
                        // plain unknown state with the button hidden.
                        SetUnknownFileAssociationState(extension);
                    }
                }
                else
                    SetUnknownFileAssociationState(extension);
            }
            else
                SetUnknownFileAssociationState(extension);
        }

        private void SetUnknownFileAssociationState(string extension)
        {
            _lblUnsupportedMessage.Text = String.Format(Resources.ExtensionCouldNotBeOpened, extension);
            _btnOpenInExternalApp.Visible = false;
        }

        private void GetProgramIcon(ProgramAssociationInfo pa, FileAssociationInfo fa)
        {
            //Image program Icon
            string progIconPath = ExtractSystemPath(pa.DefaultIcon.Path);
            if (File.Exists(progIconPath))
            {
                Icon icon = Icon.ExtractAssociatedIcon(progIconPath);
                if (icon != null)
                    using (icon)
                    using (var iconBitmap = icon.ToBitmap())
                        _programIcon = new Bitmap(iconBitmap);
                else
                    return;
            }
            else
                _programIcon = null;
        }

        private string ExtractSystemPath(string path)
        {
            // Only the literal %SystemRoot%\system32 text is replaced, with case-sensitive
            // matching: %SystemRoot%\system32\shell32.dll becomes the system directory followed by
            // \shell32.dll. Other variables stay unexpanded.
            if (path.Contains(@"%SystemRoot%\system32"))
            {
                return path.Replace(@"%SystemRoot%\system32", Environment.SystemDirectory);
            }
            return path;
        }

        private string GetProgramName(ProgramAssociationInfo programAssociationInfo)
        {
            if (programAssociationInfo == null)
                throw new ArgumentNullException("programAssociationInfo");

            // Verbs are checked in order; the first open verb, matched case-insensitively, whose
            // executable exists supplies the name.
            foreach (var verb in programAssociationInfo.Verbs)
            {
                if (verb.Name.ToLowerInvariant() == "open")
                {
                    string programPath = string.Empty;
                    try
                    {
                        // For a quoted command this takes the text between the first two quotes,
                        // so "C:\App\app.exe" "%1" gives C:\App\app.exe. Without a closing quote
                        // the length is negative and Substring throws. An unquoted command is
                        // taken up to the first space, so C:\App\app.exe "%1" gives C:\App\app.exe.
                        programPath = verb.Command.StartsWith("\"")
                            ? verb.Command.Substring(1, verb.Command.IndexOf('"', 1) - 1)
                            : verb.Command.Substring(0, verb.Command.IndexOf(" "));
                    }
                    catch (Exception)
                    {
                        // For a quoted command without a closing quote this takes the text up to
                        // the first space. With no space this throws too, and the caller's catch
                        // then shows the unknown-association state.
                        programPath = verb.Command.Substring(0, verb.Command.IndexOf(" "));
                    }

                    programPath = ExtractSystemPath(programPath);
                    if (!String.IsNullOrEmpty(programPath))
                    {
                        if (File.Exists(programPath))
                            return FileVersionInfo.GetVersionInfo(programPath).FileDescription;
                    }
                }
            }
            // Empty when no open verb leads to an existing executable; the caller then hides the
            // button.
            return String.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label sits in an auto-sized top row and the button fills the remaining row, both
        /// centered by Anchor None. The label's design-time text is always overwritten during
        /// construction, and the button's text only when a program icon is found.
        /// </summary>
        private void InitializeComponent()
        {
            _lblUnsupportedMessage = new Label();
            _btnOpenInExternalApp = new Button();
            _tableLayoutPanel = new TableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _lblUnsupportedMessage.Anchor = AnchorStyles.None;
            _lblUnsupportedMessage.AutoSize = true;
            _lblUnsupportedMessage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _lblUnsupportedMessage.ForeColor = SystemColors.ControlLightLight;
            _lblUnsupportedMessage.Location = new Point(10, 10);
            _lblUnsupportedMessage.Margin = new Padding(0);
            _lblUnsupportedMessage.Name = "_lblUnsupportedMessage";
            _lblUnsupportedMessage.Size = new Size(294, 60);
            _lblUnsupportedMessage.TabIndex = 0;
            _lblUnsupportedMessage.Text = "Dateien können nicht angezeigt werden.\r\n\r\n\r\n";
            _lblUnsupportedMessage.TextAlign = ContentAlignment.MiddleCenter;

            _btnOpenInExternalApp.Anchor = AnchorStyles.None;
            _btnOpenInExternalApp.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _btnOpenInExternalApp.ImageAlign = ContentAlignment.MiddleLeft;
            _btnOpenInExternalApp.Location = new Point(60, 85);
            _btnOpenInExternalApp.Name = "_btnOpenInExternalApp";
            _btnOpenInExternalApp.Size = new Size(176, 60);
            _btnOpenInExternalApp.TabIndex = 1;
            _btnOpenInExternalApp.Text = "In einem anderen Programm öffnen";
            _btnOpenInExternalApp.TextImageRelation = TextImageRelation.ImageBeforeText;
            _btnOpenInExternalApp.UseVisualStyleBackColor = true;
            _btnOpenInExternalApp.Click += _btnOpenInExternalApp_Click;

            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_btnOpenInExternalApp, 0, 1);
            _tableLayoutPanel.Controls.Add(_lblUnsupportedMessage, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(311, 156);
            _tableLayoutPanel.TabIndex = 2;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.DarkGray;
            Controls.Add(_tableLayoutPanel);
            Name = "UnsupportedFileControl";
            Size = new Size(311, 156);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

    }

    public class ExternalProgramStartedEventArgs : EventArgs
    {
        /// <summary>
        /// Success starts false. The setters are internal, so only this assembly fills the
        /// arguments, with ProcessId set to -1 on failure.
        /// </summary>
        public ExternalProgramStartedEventArgs()
        {
            Success = false;
        }
        public bool Success { get; internal set; }
        public string ProgramName { get; internal set; }
        public string PathToFile { get; internal set; }
        public int ProcessId { get; internal set; }
        public string Reason { get; internal set; }
    }

}
