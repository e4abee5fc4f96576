using System;
using System.Drawing;
using PdfiumViewer;

namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// PdfRenderer whose pages can be turned.
    /// </summary>
    internal class CustomPdfRenderer : PdfRenderer
    {
        public void RotateLeft()
        {
            Rotation = (Rotation + 3) % 4;
        }

        public void RotateRight()
        {
            Rotation = (Rotation + 1) % 4;
        }

        public void Flip()
        {
            Rotation = (Rotation + 2) % 4;
        }

        /// <summary>
        /// The size a page of pageSize takes at its largest inside the control, turned as the
        /// pages are turned now.
        /// </summary>
        public Size GetMaximumPageSize(Size pageSize)
        {
            var turned = Rotation % 2 == 0 ? pageSize : new Size(pageSize.Height, pageSize.Width);
            var scale = Math.Min((double)ClientSize.Width / turned.Width, (double)ClientSize.Height / turned.Height);
            return new Size((int)(turned.Width * scale), (int)(turned.Height * scale));
        }
    }
}
