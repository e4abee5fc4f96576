using System;

namespace Lannetra.Components.MultiImageViewer181 {

    public class ZoomIn : ValueZoomFactor {
        /// <summary>
        /// One zoom step, in and out: 10 percentage points.
        /// </summary>
        internal const float Step = 0.1f;

        public ZoomIn() : base(0)
        {
        }

        public override bool ApplyZoom(Internal.ImageViewerControl imageViewerControl)
        {
            // Steps up from the viewer's zoom, no further than the largest zoom.
            Factor = imageViewerControl.CanZoomIn
                ? Math.Min(imageViewerControl.Zoom + Step, Internal.ImageViewerControl.MaximumZoom)
                : imageViewerControl.Zoom;
            return base.ApplyZoom(imageViewerControl);
        }
    }
}
