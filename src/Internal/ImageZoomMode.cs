/*
 * Picks a uniform scale factor for drawing an image inside a control: ToFit keeps the whole image
 * visible, and ToWidth matches the control's width. Each factor is the panel length divided by the
 * image length, so 0.5 halves the image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    internal abstract class ImageZoomMode
    {
        public abstract float GetZoomFactor(Control panel, Image image);

        protected float CalculateZoomFactor(int panelLength, int imageLength)
        {
            return (float)(Convert.ToDouble(panelLength) / Convert.ToDouble(imageLength));
        }
    }

    internal class ToFit : ImageZoomMode
    {
        public override float GetZoomFactor(Control panel, Image image)
        {
            var panelWidthHeightRatio = (float)(Convert.ToDouble(panel.Width) / Convert.ToDouble(panel.Height));
            var imageWidthHeightRatio = (float)(Convert.ToDouble(image.Width) / Convert.ToDouble(image.Height));
            // Panel 800x400 (ratio 2) and image 1000x1000 (ratio 1): 2 > 1, so height decides,
            // giving 400/1000 = 0.4.
            return panelWidthHeightRatio > imageWidthHeightRatio ? CalculateZoomFactor(panel.Height, image.Height) : CalculateZoomFactor(panel.Width, image.Width);
        }
    }

    internal class ToWidth : ImageZoomMode
    {
        public override float GetZoomFactor(Control panel, Image image)
        {
            return CalculateZoomFactor(panel.Width, image.Width);
        }
    }
}
