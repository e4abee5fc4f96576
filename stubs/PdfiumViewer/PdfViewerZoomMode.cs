// Stand-in for the PdfiumViewer library, which no package registry here serves.
namespace PdfiumViewer
{
    /// <summary>
    /// What PdfRenderer fits a page to before its Zoom is applied.
    /// </summary>
    public enum PdfViewerZoomMode
    {
        FitHeight,
        FitWidth
    }
}
