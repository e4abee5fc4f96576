// Stand-in for the PdfiumViewer library, which no package registry here serves: prints a
// document's pages, rendered by PDFium, each fitted into the page margins.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace PdfiumViewer
{
    internal class PdfPrintDocument : PrintDocument
    {
        private readonly PdfDocument _document;
        private int _page;
        private int _lastPage;

        public PdfPrintDocument(PdfDocument document)
        {
            _document = document;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            // A chosen range is 1-based and inclusive; otherwise every page is printed.
            var settings = PrinterSettings;
            var somePages = settings.PrintRange == PrintRange.SomePages;
            _page = somePages ? Math.Max(settings.FromPage - 1, 0) : 0;
            _lastPage = somePages ? Math.Min(settings.ToPage, _document.PageCount) - 1 : _document.PageCount - 1;
            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (_page <= _lastPage)
            {
                var pageSize = _document.PageSizes[_page];
                var bounds = e.MarginBounds;
                var scale = Math.Min(bounds.Width / pageSize.Width, bounds.Height / pageSize.Height);
                var size = new Size((int)(pageSize.Width * scale), (int)(pageSize.Height * scale));
                // Rendered at the printer's resolution; the bounds are in hundredths of an inch.
                var dpi = e.Graphics.DpiX / 100f;
                using (var image = _document.Render(_page, (int)(size.Width * dpi), (int)(size.Height * dpi), 0, NativeMethods.FPDF_ANNOT | NativeMethods.FPDF_PRINTING))
                    e.Graphics.DrawImage(image, new Rectangle(bounds.Location, size));
                _page++;
            }
            e.HasMorePages = _page <= _lastPage;
        }
    }
}
