/*
 * Shows raster images, including multi-page TIFFs, inside an auto-scrolling panel, and supports
 * paging, zoom, rotation, panning, saving and printing. A loaded image is kept in _image, and
 * SetCurrentPage selects one of its frames into the ScalablePictureBox. Reposition then centres
 * that box in the panel. Rotation works on a clone held in _currentFrame, so _image keeps its
 * unrotated frames. Printing walks _image frame by frame through PrintPage, with _printIndex
 * carried between calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing.Printing;
using System.ComponentModel.Composition;
using Lannetra.Components.MultiImageViewer181.Properties;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    [Export(typeof(ImageViewerControl))]
    [ExportMetadata("Extensions", ".tiff|.tif|.png|.bmp|.jpg|.jpeg|.emf")]
    public class DefaultImageViewer : ImageViewerControl
    {
        private Image _image;
        private Image _currentFrame;
        private ScalablePictureBox _displayBox;
        private Panel _displayPanel;
        /// <summary>
        /// Stays at -1 until the first image is loaded. While it is -1, the CurrentPage setter
        /// ignores changes and SetCurrentPage rejects the page.
        /// </summary>
        private int _currentPage = -1;

        private bool _panning;
        private Point _startingPoint = Point.Empty;
        private Point _movingPoint = Point.Empty;
        private int _printIndex;
        private ScrollEventHandler _viewerOnScroll;
        private string _imagePath;
        private bool _isAlreadyProcessingMouseWheelMessage;

        public DefaultImageViewer()
        {
            InitializeComponent();

            Printer = new DefaultDocumentPrinter();
            ItemFactories.Add(new RotationButtonsFactory(this));

            CreateExtraControls();
        }

        protected override void WndProc(ref Message m)
        {
            if (HandleMouseWheelMessage(m))
            {
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Wheel messages are resent to the picture box only when no message loop is running on
        /// this thread. The flag stops the forwarded message from being handled again if it comes
        /// back into this method before SendMessage returns.
        /// </summary>
        private bool HandleMouseWheelMessage(Message m)
        {
            if ((m.Msg == (int)MouseHook.MouseMessages.WM_MOUSEWHEEL) && !_isAlreadyProcessingMouseWheelMessage && !Application.MessageLoop && _displayBox != null)
            {
                _isAlreadyProcessingMouseWheelMessage = true;
                NativeMethods.SendMessage(_displayBox.Handle, m.Msg, m.WParam, m.LParam);
                _isAlreadyProcessingMouseWheelMessage = false;
                return true;
            }

            return false;
        }

        public IDocumentPrinter Printer { get; set; }

        public override void LoadFile(string path)
        {
            _imagePath = path;
            LoadImage(Image.FromFile(path));
        }

        public override void LoadFile(Stream stream)
        {
            LoadImage(Image.FromStream(stream));
        }

        public override int NumPages
        {
            get { return _image.GetFrameCount(FrameDimension.Page); }
        }

        public override int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // The same page, or no loaded image, leaves everything as is.
                if (_currentPage == value || _currentPage < 0)
                {
                    return;
                }
                
                // SetCurrentPage always resets zoom to 0.5, so the caller's zoom is saved here and
                // restored afterwards.
                var oldZoom = Zoom;

                SetCurrentPage(value, _image);
                
                Zoom = oldZoom;
            }
        }

        public override float Zoom
        {
            get { return _displayBox.Zoom; }
            set
            {
                // The picture box resizes itself for the new zoom, so the box has to be re-centred
                // after the change.
                _displayBox.Zoom = value;
                Reposition();
                Invalidate();
            }
        }

        public override bool HasPages
        {
            get { return NumPages > 1; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            Reposition();
        }

        public override void SetMouseWheelHandler(MouseEventHandler mouseWheelHandler)
        {
            _displayBox.MouseWheel += mouseWheelHandler;
            _displayBox.MouseLeave += _displayBox_MouseLeave;
            _displayPanel.MouseWheel += mouseWheelHandler;
        }


        public override void Print()
        {
            var pd = new PrintDocument();
            pd.PrintPage += PrintPage;

            // Restarting at zero makes PrintPage begin from the first frame on every print job.
            _printIndex = 0;

            
            // Orientation is chosen from the dimensions of _image's active frame. PrintPage then
            // sets it again for each frame it prints.
            if (_image.Width > _image.Height)
            {
                pd.DefaultPageSettings.Landscape = true;
            }

            Printer.Print(pd, HasPages);
        }

        public override bool ViewerIsValid()
        {
            return true;
        }

        public override void RotateLeft()
        {
            RotateImage(RotateFlipType.Rotate270FlipNone);
        }

        public override void RotateRight()
        {
            RotateImage(RotateFlipType.Rotate90FlipNone);
        }

        public override void ZoomToWidth()
        {
            _displayBox.ZoomToWidth();
        }

        public override void ZoomToFit()
        {
            _displayBox.ZoomToFit();
        }

        public override void SaveFile()
        {
            string path = SaveFileDialogWrapper.GetLocation(new SaveDialogConfiguration()
            {
                DefaultExtension = "jpg",
                Filters = Resources.ImageSaveFilter,
                DefaultName = Path.GetFileName(_imagePath)
            });
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // The box saves the image it is displaying, which can be a rotated copy of the current
            // frame.
            _displayBox.Save(path);
            // Saving a multi-page image moves its active frame to 0, so the page being viewed is
            // selected again afterwards.
            _image.SelectActiveFrame(FrameDimension.Page, _currentPage);
        }

        public override void Find(string text)
        {
            throw new NotImplementedException("this feature is not supported yet");
        }

        public override void Flip()
        {
            RotateImage(RotateFlipType.Rotate180FlipNone);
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
                // The setter attaches the stored handler to the panel's Scroll event.
                _displayPanel.Scroll += _viewerOnScroll;
            }
        }

        private void _displayBox_MouseLeave(object sender, EventArgs e)
        {
            if (!_displayPanel.Focused)
            {
                _displayPanel.Focus();
            }
        }

        private void _displayBox_MouseDown(object sender, MouseEventArgs e)
        {
            _panning = true;
            // Records the cursor position, less _movingPoint, at the start of the drag. MouseMove
            // measures its offsets from this point.
            _startingPoint = new Point(e.Location.X - _movingPoint.X, e.Location.Y - _movingPoint.Y);
        }

        private void _displayBox_MouseUp(object sender, MouseEventArgs e)
        {
            _panning = false;
        }

        private void _displayBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_panning)
            {
                return;
            }
            // Moves the box by the cursor's distance from the drag start point, measured in the
            // box's own client coordinates.
            _displayBox.Left += e.X - _startingPoint.X;
            _displayBox.Top += e.Y - _startingPoint.Y;
        }

        private void RotateImage(RotateFlipType rotateType)
        {
            var oldZoom = Zoom;
            // The displayed image is cloned so the rotation never touches _image. Paging back
            // therefore shows the frame without the rotation.
            var image = _displayBox.Image.Clone() as Image;
            if (image == null)
                return;

            if (!image.Equals(_currentFrame))
            {
                // Selects the current page on the clone and disposes the previous rotated copy
                // before the clone takes its place.
                image.SelectActiveFrame(FrameDimension.Page, _currentPage);
                if (_currentFrame != null)
                    _currentFrame.Dispose();
                _currentFrame = image;
            }

            _currentFrame.RotateFlip(rotateType);
            // Rotations accumulate, because each call clones whatever the box shows now.
            SetCurrentPage(_currentPage, _currentFrame);

            Zoom = oldZoom;
        }

        private void PrintPage(object o, PrintPageEventArgs e)
        {
            try
            {
                // A clone is used so that selecting frames for printing does not change the frame
                // on screen.
                var pageCopy = _image.Clone() as Image;

                if (pageCopy == null)
                    return;

                int fromPage = e.PageSettings.PrinterSettings.FromPage;
                int toPage = e.PageSettings.PrinterSettings.ToPage;

                // When both values are 0, no range was chosen, so printing runs from the next
                // unprinted frame to the last one.
                if (fromPage == 0 && toPage == 0)
                {
                    fromPage = _printIndex + 1;
                    toPage = NumPages;
                }

                // Skips frames before the start of the range. For a range of 2 to 3 on a
                // five-frame image, the first call moves _printIndex from 0 to 1 and prints frame
                // 1. It then sets _printIndex to 2, and 2 < 3 requests another page. The second
                // call prints frame 2, and 3 < 3 ends the job.
                while (_printIndex + 1 < fromPage)
                {
                    _printIndex++;
                }

                pageCopy.SelectActiveFrame(FrameDimension.Page, _printIndex);
            
                e.Graphics.DrawImage(pageCopy, e.MarginBounds);

                _printIndex++;

                e.PageSettings.Landscape = pageCopy.Width > pageCopy.Height;
                pageCopy.Dispose();
                
                e.HasMorePages = _printIndex < toPage;

            }
            catch (Exception ex)
            {
                // A failure ends the current page with a message, and HasMorePages stays as the
                // event left it.
                MessageBox.Show(Resources.PrintError + ex.Message);
            }
        }

        private void SetCurrentPage(int page, Image image)
        {
            if (page < 0)
            {
                return;
            }
            try
            {
                // Throws for a page the image does not have. The catch then shows an error and
                // leaves _currentPage and the display unchanged.
                image.SelectActiveFrame(FrameDimension.Page, page);

                _displayBox.Image = image;

                _displayBox.Size = image.Size;
                // Setting the size first and then the zoom makes the box half the frame size. For
                // example, a 1000×800 frame gives a 500×400 box.
                _displayBox.Zoom = 0.5f;

                // Updated only after the frame was selected, so a failed page change keeps the old
                // index.
                _currentPage = page;
                Reposition();
                Invalidate();
            }
            catch (Exception)
            {
                MessageBox.Show(
                    Resources.PageError,
                    Resources.ErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void Reposition()
        {
            var displayBoxSize = _displayBox.Size;
            var panelSize = _displayPanel.Size;
            // Centres the box in the panel and clamps at 0 when the box is larger, so the
            // auto-scrolling panel can reach the whole image. For example, an 800×600 panel with a
            // 500×400 box gives (150,100), while a 1000-wide box gives a left of 0.
            var left = Math.Max((panelSize.Width - displayBoxSize.Width)/2, 0);
            var top = Math.Max((panelSize.Height - displayBoxSize.Height)/2, 0);
            _displayBox.Location = new Point(left, top);
        }

        private void CreateExtraControls()
        {
            this._displayBox = new ScalablePictureBox();
            this._displayPanel = new Panel();

            _displayPanel.Dock = DockStyle.Fill;
            _displayPanel.AutoScroll = true;

            // The box lives inside a docked, auto-scrolling panel, so scrollbars appear when zoom
            // makes the box larger than the panel.
            _displayPanel.Controls.Add(_displayBox);
            Controls.Add(_displayPanel);

            _displayBox.MouseDown += _displayBox_MouseDown;
            _displayBox.MouseUp += _displayBox_MouseUp;
            _displayBox.MouseMove += _displayBox_MouseMove;
        }

        private void LoadImage(Image image)
        {
            // The previous image is disposed before it is replaced, and the new one opens on page
            // 0. This also lifts the CurrentPage guard.
            if (_image != null)
                _image.Dispose();
            _image = image;
            SetCurrentPage(0, _image);
        }

        protected override void Dispose(bool disposing)
        {
            // _disposed keeps repeated Dispose calls from disposing the same members twice.
            if (disposing && !_disposed)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
                if (_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }
                if (_displayBox != null)
                {
                    _displayBox.Dispose();
                    _displayBox = null;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private bool _disposed;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
