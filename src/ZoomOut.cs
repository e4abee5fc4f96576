using System;

namespace Lannetra.Components.MultiImageViewer181 {

    public class ZoomOut : ValueZoomFactor {
        public ZoomOut() : base(0)
        {
        }

        public override bool ApplyZoom(Internal.ImageViewerControl imageViewerControl)
        {
            // Steps down from the viewer's zoom, no further than the smallest zoom.
            Factor = imageViewerControl.CanZoomOut
                ? Math.Max(imageViewerControl.Zoom - ZoomIn.Step, Internal.ImageViewerControl.MinimumZoom)
                : imageViewerControl.Zoom;
            return base.ApplyZoom(imageViewerControl);
        }
    }
}
