/*
 * Serves as the ImageViewerControl for files that no viewer supports, hosting an
 * UnsupportedFileControl in a full-size table and relaying its ExternalProgramStarted event with
 * the original sender. It has no pages. Most viewer operations throw NotSupportedException, while
 * ZoomToFit, LoadFile(string) and SetMouseWheelHandler do nothing and ViewerIsValid returns true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Internal;

namespace Lannetra.Components.MultiImageViewer181
{
    public class UnsupportedImageViewer : ImageViewerControl
    {
        readonly string _filePath;
        readonly bool _openInExternalAppUnsupportedFile;
        readonly string _unsupportedMessage;
        private IContainer components;
        private UnsupportedFileControl _unsupportedFileControl;
        private TableLayoutPanel _tableLayoutPanel;
        public event EventHandler<ExternalProgramStartedEventArgs> ExternalProgramStarted;


        /// <summary>
        /// The fields are assigned before InitializeComponent because it passes them to the
        /// UnsupportedFileControl constructor, which builds its message and button at once. The
        /// read-only flag can be set afterwards, since it is read only on click.
        /// </summary>
        public UnsupportedImageViewer(string filePath, bool unsuportedIsReadOnly, bool openInExternalAppUnsupportedFile, string unsupportedMessage)
        {
            _filePath = filePath;
            _openInExternalAppUnsupportedFile = openInExternalAppUnsupportedFile;
            _unsupportedMessage = unsupportedMessage;
            InitializeComponent();
            _unsupportedFileControl.ReadOnlyFlagForUnsuportedFile = unsuportedIsReadOnly;
            _unsupportedFileControl.ExternalProgramStarted += OnExternalProgramStarted;
        }
        
        public override int NumPages
        {
            get { return 0; }
        }

        /// <summary>
        /// Plain stored values with no effect on display.
        /// </summary>
        public override int CurrentPage { get; set; }

        public override float Zoom { get; set; }

        public override bool HasPages
        {
            get { return false; }
        }

        public override ScrollEventHandler ViewerOnScroll { get; set; }
        public override void SetMouseWheelHandler(MouseEventHandler mouseWheelHandler)
        {
        }

        public override void Print()
        {
            throw new NotSupportedException();
        }

        public override bool ViewerIsValid()
        {
            return true;
        }

        public override void RotateLeft()
        {
            throw new NotSupportedException();
        }

        public override void RotateRight()
        {
            throw new NotSupportedException();
        }

        public override void ZoomToWidth()
        {
            throw new NotSupportedException();
        }

        public override void ZoomToFit()
        {
        }

        public override void SaveFile()
        {
            throw new NotSupportedException();
        }

        public override void Find(string text)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The path is ignored; the file comes from the constructor.
        /// </summary>
        public override void LoadFile(string path)
        {
        }

        public override void LoadFile(Stream stream)
        {
            throw new NotSupportedException();
        }

        public override void Flip()
        {
            throw new NotSupportedException();
        }

        private void OnExternalProgramStarted(object sender, ExternalProgramStartedEventArgs e)
        {
            // Subscribers see the UnsupportedFileControl as sender, not this viewer.
            if (ExternalProgramStarted != null)
                ExternalProgramStarted(sender, e);
        }

        /// <summary>
        /// Anchor None keeps the inner control at its design size, centered in its table cell.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _unsupportedFileControl = new UnsupportedFileControl(_filePath, _openInExternalAppUnsupportedFile, _unsupportedMessage);
            SuspendLayout();
            _unsupportedFileControl.Anchor = AnchorStyles.None;
            _tableLayoutPanel = new TableLayoutPanel();
            _tableLayoutPanel.Controls.Add(_unsupportedFileControl);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            BackColor = Color.DarkGray;
            Controls.Add(_tableLayoutPanel);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
