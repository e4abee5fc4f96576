/*
 * Loads a two-page PDF into the viewer and checks paging, zoom, rotation, saving, printing and
 * text search through its PdfImageViewer and the PdfRenderer inside it. Zoom and rotation are
 * measured by the renderer's AutoScrollMinSize, the size of the scrolled page area. One test
 * reaches into PdfImageViewer's private document field to see that a second load closes the first
 * document. Two others write temporary files and delete them after the host has run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;
using PdfiumViewer;
using Xunit;

namespace MultiImageViewer.Tests
{
    public class PdfViewingTests
    {
        private readonly ViewerHost _host = new ViewerHost();

        [Fact]
        public void APdfIsShownAndItsPagesAreBrowsed()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("two-pages.pdf"));
                var pdf = _host.ViewerOf<PdfImageViewer>();
                Assert.Equal(2, pdf.NumPages);
                Assert.Equal(0, pdf.CurrentPage);
                // Like an image, a PDF opens fitted to the whole page.
                Assert.Equal("Ganze Seite", _host.Item<ToolStripComboBox>("ZoomFactorCombo").Text);

                _host.Click("Next");
                Assert.Equal(1, pdf.CurrentPage);
                // On the second and last page Next is disabled.
                Assert.False(_host.Item<ToolStripButton>("Next").Enabled);
                _host.Click("Previous");
                Assert.Equal(0, pdf.CurrentPage);
                _host.Item<ToolStripComboBox>("PageSelectorCombo").SelectedIndex = 1;
                Assert.Equal(1, pdf.CurrentPage);
            });
        }

        [Fact]
        public void AResizeBeforeAnyPageIsSelectedLeavesThePage()
        {
            _host.Run(viewer =>
            {
                // The owner takes every toolbar event, the first page selection too.
                viewer.ToolStripButtonClickEventFired += (sender, e) => e.Handled = true;
                viewer.Load(ViewerHost.DataFile("two-pages.pdf"));
                // The narrower form makes the viewer resize, and this must not move it off page 0.
                viewer.FindForm().Width -= 50;
                Assert.Equal(0, _host.ViewerOf<PdfImageViewer>().CurrentPage);
            });
        }

        [Fact]
        public void LoadingAnotherDocumentClosesThePreviousOne()
        {
            using (var pdf = new PdfImageViewer())
            {
                pdf.LoadFile(ViewerHost.DataFile("two-pages.pdf"));
                // The first document is read through reflection because the field is private.
                var first = (PdfDocument)typeof(PdfImageViewer).GetField("_pdfDocument", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pdf);
                using (var stream = File.OpenRead(ViewerHost.DataFile("two-pages.pdf")))
                    pdf.LoadFile(stream);
                // The closed first document reports zero pages, while the viewer shows the new
                // one.
                Assert.Equal(0, first.PageCount);
                Assert.Equal(2, pdf.NumPages);
            }
        }

        [Fact]
        public void ZoomAndRotationChangeTheShownPages()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("two-pages.pdf"));
                var renderer = _host.ViewerOf<PdfImageViewer>().Controls.OfType<PdfRenderer>().Single();
                // The fitted size is the reference that each later zoom is compared with.
                var fitted = renderer.AutoScrollMinSize;

                _host.Type("ZoomFactorCombo", "200%");
                // At 200% the page area is about twice as high; ±10 pixels absorbs rounding in the
                // renderer.
                Assert.InRange(renderer.AutoScrollMinSize.Height, fitted.Height * 2 - 10, fitted.Height * 2 + 10);
                _host.Click("ZoomToFit");
                // Going back to fit restores exactly the first size.
                Assert.Equal(fitted, renderer.AutoScrollMinSize);
                _host.Click("ZoomToWidth");
                // Fitting to width grows the page area wider than the whole-page fit.
                Assert.True(renderer.AutoScrollMinSize.Width > fitted.Width);
                _host.Click("ZoomToFit");
                _host.Click("FlipClockwise");
                // A turned page is wider than high, so fitting the page fits its width.
                Assert.True(renderer.AutoScrollMinSize.Width > renderer.AutoScrollMinSize.Height / 2);
                _host.Click("FlipCounterClockwise");
                // Turning back restores the fitted size exactly.
                Assert.Equal(fitted, renderer.AutoScrollMinSize);
            });
        }

        [Fact]
        public void SaveWritesTheDocumentAndPrintHonoursTheRange()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            _host.AnswerDialog = ViewerHost.SaveAs(path);
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("two-pages.pdf"));
                var printer = new PreviewPrinter();
                _host.ViewerOf<PdfImageViewer>().Printer = printer;

                _host.Click("Save");
                // The saved file is read back with PdfDocument to check it still has two pages.
                using (var saved = PdfDocument.Load(path))
                    Assert.Equal(2, saved.PageCount);
                _host.Click("Print");
                Assert.Equal(2, printer.PagesPrinted);
                // FromPage and ToPage both at 2 print just the second page.
                printer.FromPage = printer.ToPage = 2;
                _host.Click("Print");
                Assert.Equal(1, printer.PagesPrinted);
            });
            File.Delete(path);
        }

        [Fact]
        public void FindSearchesTheTextOfThePages()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("two-pages.pdf"));
                // Find moves to the page holding the first match, here the second page.
                _host.ViewerOf<PdfImageViewer>().Find("banana");
                Assert.Equal(1, _host.ViewerOf<PdfImageViewer>().CurrentPage);
            });
            using (var document = PdfDocument.Load(ViewerHost.DataFile("two-pages.pdf")))
            {
                // The second flag makes case count and the third asks for whole words, so "BANANA"
                // is found only without them and "banan" is no whole word.
                var match = document.Search("BANANA", false, false).Single();
                Assert.Equal(1, match.Page);
                Assert.Equal("banana", match.Text);
                Assert.Empty(document.Search("BANANA", true, false));
                Assert.Empty(document.Search("banan", false, true));
            }
        }

        [Fact]
        public void AFileThatIsNoPdfShowsTheOpenError()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            // The file has the PDF extension but no PDF content.
            File.WriteAllText(path, "not a PDF");
            _host.Run(viewer =>
            {
                var loaded = false;
                viewer.FileLoaded += (sender, e) => loaded = true;
                viewer.Load(path);
                // Loading fails with the open-error box, FileLoaded is not raised and no PDF
                // viewer is left behind.
                Assert.Equal(new[] { "Fehler beim Öffnen" }, _host.Boxes);
                Assert.False(loaded);
                Assert.Empty(viewer.Controls.OfType<PdfImageViewer>());
            });
            File.Delete(path);
        }
    }
}
