namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// The toolbar items, each named "toolStripButton" followed by its member name.
    /// </summary>
    public enum ButtonId
    {
        Save,
        Print,
        Separator1,
        Previous,
        Next,
        PageLabel,
        PageSelectorCombo,
        Separator2,
        ZoomOut,
        ZoomIn,
        ZoomFactorCombo,
        Separator3,
        ZoomToFit,
        ZoomToWidth,
        FullScreen,
        CloseFullScreen,
        Separator4,
        FlipClockwise,
        FlipCounterClockwise,
        FlipClockwiseBy180
    }
}
