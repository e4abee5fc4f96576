using Lannetra.Components.MultiImageViewer181.Internal;

namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// Hands a file, by path or by stream, to the viewer chosen for it.
    /// </summary>
    internal interface IFileLoader
    {
        void LoadTo(ImageViewerControl imageViewerControl);
    }
}
