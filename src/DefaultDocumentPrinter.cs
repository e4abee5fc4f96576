using System.Drawing.Printing;
using System.Windows.Forms;

namespace Lannetra.Components.MultiImageViewer181
{
    public class DefaultDocumentPrinter : IDocumentPrinter
    {
        /// <summary>
        /// Asks for the printer, and for a page range where the document has pages, and prints on
        /// OK. Without a chosen range FromPage and ToPage stay 0.
        /// </summary>
        public void Print(PrintDocument document, bool hasPages)
        {
            using (var printDialog = new PrintDialog { Document = document, AllowSomePages = hasPages, UseEXDialog = true })
            {
                if (printDialog.ShowDialog() == DialogResult.OK)
                    document.Print();
            }
        }
    }
}
