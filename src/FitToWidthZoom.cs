/*
 * Zoom mode that calls the viewer's ZoomToWidth and always reports success; ToString gives its
 * display label.
 */
namespace Lannetra.Components.MultiImageViewer181 {
    
    public class FitToWidthZoom : IZoom {
        public bool ApplyZoom(Internal.ImageViewerControl imageViewerControl)
        {
            imageViewerControl.ZoomToWidth();
            return true;
        }

        public override string ToString() => "Fensterbreite";
    }
}
