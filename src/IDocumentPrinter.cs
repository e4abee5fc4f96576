using System.Drawing.Printing;

namespace Lannetra.Components.MultiImageViewer181
{
    /// <summary>
    /// Prints a viewer's document; hasPages tells whether a page range can be chosen.
    /// </summary>
    public interface IDocumentPrinter
    {
        void Print(PrintDocument document, bool hasPages);
    }
}
