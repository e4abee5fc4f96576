/*
 * A PictureBox that draws its image scaled by Zoom through a transform matrix and resizes itself
 * to the scaled image size. ZoomToFit and ZoomToWidth obtain a factor from an ImageZoomMode given
 * the parent and the image. Save writes every frame as a TIFF when the image has more than one
 * page, and otherwise saves the image directly.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    public class ScalablePictureBox : PictureBox
    {
        private Matrix _transformMatrix;
        private float _zoom;

        public ScalablePictureBox()
        {
            Zoom = 1;
        }

        public float Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                // The previous matrix is disposed before being replaced, because every zoom change
                // creates a new one.
                if (_transformMatrix != null)
                    _transformMatrix.Dispose();
                _transformMatrix = new Matrix(value, 0, 0, value, 0, 0);
                if (Image != null)
                {
                    // Adding 0.5 before truncating rounds to the nearest pixel. For example, a
                    // 1001×500 image at 0.5 gives 500.5+0.5, which is 501, and 250+0.5, which
                    // truncates to 250.
                    Size = new Size((int) (Image.Size.Width*_zoom + 0.5), (int) (Image.Size.Height*_zoom + 0.5));
                }
                Invalidate();
            }
        }

        public int NumPages
        {
            get { return Image.GetFrameCount(FrameDimension.Page); }
        }

        public virtual void ZoomToFit()
        {
            SetZoomMode(new ToFit());
        }

        public virtual void ZoomToWidth()
        {
            SetZoomMode(new ToWidth());
        }

        private void SetZoomMode(ImageZoomMode mode)
        {
            // With no image there is nothing to measure, so the zoom stays as it is.
            if (Image == null)
            {
                return;
            }
            var zoomFactor = mode.GetZoomFactor(Parent, Image);
            Zoom = zoomFactor;
        }

        public void Save(string newImagePath)
        {
            if (NumPages > 1)
            {
                var encoderParameter = Encoder.SaveFlag;
                var encoderCodecInfo = ImageCodecInfo.GetImageEncoders().Where(ie => ie.MimeType == "image/tiff").FirstOrDefault();
                
                var encoderParameters = new EncoderParameters(1);
                
                // The first frame starts a multi-frame TIFF. Each following frame is appended with
                // FrameDimensionPage, and Flush closes the file.
                encoderParameters.Param[0] = new EncoderParameter(encoderParameter, (long) EncoderValue.MultiFrame);
                
                Image.SelectActiveFrame(FrameDimension.Page, 0);

                // If no TIFF encoder is found, no file is written for a multi-page image.
                if (encoderCodecInfo != null)
                {
                    Image.Save(newImagePath, encoderCodecInfo, encoderParameters);

                    encoderParameters.Param[0] = new EncoderParameter(encoderParameter, (long) EncoderValue.FrameDimensionPage);
                    
                    for (var i = 1; i < NumPages; i++)
                    {
                        // Each extra frame is selected on a clone, so the image being saved stays
                        // on frame 0 while the loop runs.
                        var frame = Image.Clone() as Image;
                        if (frame != null)
                        {
                            frame.SelectActiveFrame(FrameDimension.Page, i);

                            Image.SaveAdd(frame, encoderParameters);
                            frame.Dispose();
                        }
                    }
                    
                    encoderParameters.Param[0] = new EncoderParameter(encoderParameter, (long) EncoderValue.Flush);
                    
                    Image.SaveAdd(encoderParameters);
                }
            }
            else
            {
                // A single-page image is saved in its own format, whatever extension the path has.
                Image.Save(newImagePath);
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The zoom matrix scales everything the base PictureBox draws. Any exception from base
            // painting is discarded here.
            pe.Graphics.Transform = _transformMatrix;

            try
            {
                base.OnPaint(pe);
            }
            catch (Exception)
            { }
        }
    }
}
