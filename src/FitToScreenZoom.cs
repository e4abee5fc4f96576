/*
 * Zoom mode that calls the viewer's ZoomToFit and always reports success; ToString gives its
 * display label.
 */
namespace Lannetra.Components.MultiImageViewer181 {
    
    public class FitToScreenZoom : IZoom {
        public bool ApplyZoom(Internal.ImageViewerControl imageViewerControl)
        {
            imageViewerControl.ZoomToFit();
            return true;
        }

        public override string ToString() => "Ganze Seite";
    }
}
