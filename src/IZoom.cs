namespace Lannetra.Components.MultiImageViewer181 {

    /// <summary>
    /// A zoom the toolbar applies to a viewer. Its ToString is the text the zoom combo shows.
    /// </summary>
    public interface IZoom {
        bool ApplyZoom(Internal.ImageViewerControl imageViewerControl);
    }
}
