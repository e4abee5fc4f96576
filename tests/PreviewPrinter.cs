using System.Drawing.Printing;
using Lannetra.Components.MultiImageViewer181;

namespace MultiImageViewer.Tests
{
    /// <summary>
    /// Prints a viewer's document to a print preview, with a page range when FromPage is set.
    /// </summary>
    internal class PreviewPrinter : IDocumentPrinter
    {
        public int FromPage;
        public int ToPage;
        public int PagesPrinted;
        public bool HasPages;

        public void Print(PrintDocument document, bool hasPages)
        {
            HasPages = hasPages;
            var controller = new PreviewPrintController();
            document.PrintController = controller;
            document.PrinterSettings.PrintRange = FromPage > 0 ? PrintRange.SomePages : PrintRange.AllPages;
            document.PrinterSettings.FromPage = FromPage;
            document.PrinterSettings.ToPage = ToPage;
            document.Print();
            PagesPrinted = controller.GetPreviewPageInfo().Length;
        }
    }
}
