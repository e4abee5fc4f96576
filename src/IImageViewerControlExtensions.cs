namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// The MEF metadata of an exported viewer.
    /// </summary>
    public interface IImageViewerControlExtensions
    {
        /// <summary>
        /// The extensions the viewer shows, '|'-separated with their dots, e.g. ".png|.bmp".
        /// </summary>
        string Extensions { get; }
    }
}
