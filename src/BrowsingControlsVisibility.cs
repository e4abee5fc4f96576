namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// When the bottom strip for browsing the file list is shown.
    /// </summary>
    public enum BrowsingControlsVisibility
    {
        Always,
        MoreThanOneFile,
        Never
    }
}
