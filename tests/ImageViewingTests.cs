/*
 * Loads single images and a three-page TIFF into the viewer and drives its top toolbar, checking
 * events, paging, zoom, rotation, saving and printing. Expected zoom values come from FitZoom,
 * which recomputes the fit from the inner panel's size. Buttons and combo boxes are reached
 * through the host by item name. Save and print run without real dialogs or printers: the host
 * answers the save dialog with a chosen path, and a PreviewPrinter counts the printed pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Internal;
using Xunit;

namespace MultiImageViewer.Tests
{
    public class ImageViewingTests
    {
        private readonly ViewerHost _host = new ViewerHost();

        /// <summary>
        /// Fitting the whole page takes the smaller of the width and height ratios; a 400×450 panel
        /// and an 800×600 image give min(0.5, 0.75) = 0.5. Fitting to width takes the width ratio
        /// alone, and rounding to two places matches the precision of the zoom checks.
        /// </summary>
        private double FitZoom(Size image, bool toWidth = false)
        {
            var panel = _host.ViewerOf<DefaultImageViewer>().Controls.OfType<Panel>().Single();
            var width = (double)panel.Width / image.Width;
            return Math.Round(toWidth ? width : Math.Min(width, (double)panel.Height / image.Height), 2);
        }

        private ScalablePictureBox DisplayBox()
        {
            return _host.ViewerOf<DefaultImageViewer>().Controls.OfType<Panel>().Single().Controls.OfType<ScalablePictureBox>().Single();
        }

        [Fact]
        public void LoadShowsTheImageFittedAndRaisesItsEvents()
        {
            _host.Run(viewer =>
            {
                var events = new List<string>();
                viewer.FileLoaded += (sender, e) => events.Add("FileLoaded");
                viewer.ViewerCreated += (sender, e) => events.Add("ViewerCreated");
                viewer.Load(ViewerHost.DataFile("image.png"));

                // FileLoaded must come before ViewerCreated.
                Assert.Equal(new[] { "FileLoaded", "ViewerCreated" }, events);
                Assert.Equal(FitZoom(new Size(800, 600)), _host.ViewerOf<DefaultImageViewer>().Zoom, 3);
                Assert.Equal("Ganze Seite", _host.Item<ToolStripComboBox>("ZoomFactorCombo").Text);
                // A one-page image leaves the page selector disabled.
                Assert.False(_host.Item<ToolStripComboBox>("PageSelectorCombo").Enabled);
                Assert.Empty(_host.Boxes);
            });
        }

        [Fact]
        public void APathWithoutExtensionIsRefused()
        {
            _host.Run(viewer =>
            {
                // Without an extension the file type cannot be chosen; the call throws and one
                // message box is shown as well.
                Assert.Throws<NotSupportedException>(() => viewer.Load(Path.Combine(ViewerHost.Data, "image")));
                Assert.Single(_host.Boxes);
            });
        }

        [Fact]
        public void PagesOfATiffAreBrowsedWithTheComboAndTheButtons()
        {
            // The stream stays open while the viewer shows its image.
            using (var stream = File.OpenRead(ViewerHost.DataFile("three-pages.tif")))
            _host.Run(viewer =>
            {
                var pageChanges = 0;
                viewer.SelectedPageChange += (sender, e) => pageChanges++;
                {
                    viewer.Load(stream);
                    var image = _host.ViewerOf<DefaultImageViewer>();
                    var combo = _host.Item<ToolStripComboBox>("PageSelectorCombo");
                    // The combo lists one-based page numbers, while CurrentPage counts from zero.
                    Assert.Equal(new[] { "1", "2", "3" }, combo.Items.Cast<object>().Select(item => item.ToString()));

                    _host.Click("Next");
                    Assert.Equal(1, image.CurrentPage);
                    Assert.Equal("2", combo.Text);
                    _host.Type("PageSelectorCombo", "3");
                    Assert.Equal(2, image.CurrentPage);
                    // On the last page Next is disabled, and on the first page Previous is.
                    Assert.False(_host.Item<ToolStripButton>("Next").Enabled);
                    _host.Click("Previous");
                    Assert.Equal(1, image.CurrentPage);
                    combo.SelectedIndex = 0;
                    Assert.Equal(0, image.CurrentPage);
                    Assert.False(_host.Item<ToolStripButton>("Previous").Enabled);
                    // Next, typed "3", Previous and the combo selection are four changes at least.
                    Assert.True(pageChanges >= 4);

                    // Text that is no number brings a message box and keeps the current page.
                    _host.Type("PageSelectorCombo", "x");
                    Assert.Contains("Ungültige Seitenzahl", _host.Boxes);
                    Assert.Equal(0, image.CurrentPage);
                }
            });
        }

        [Fact]
        public void ZoomButtonsComboAndFitModesChangeTheZoom()
        {
            _host.Run(viewer =>
            {
                var zooms = 0;
                viewer.ZoomApplied += (sender, e) => zooms++;
                viewer.Load(ViewerHost.DataFile("image.png"));
                var image = _host.ViewerOf<DefaultImageViewer>();
                var combo = _host.Item<ToolStripComboBox>("ZoomFactorCombo");
                var fit = image.Zoom;

                _host.Click("ZoomIn");
                // Each zoom button step is 0.1, and the combo shows the zoom as a rounded
                // percentage.
                Assert.Equal(fit + 0.1, image.Zoom, 2);
                Assert.Equal(Math.Round((fit + 0.1) * 100) + "%", combo.Text);
                _host.Click("ZoomOut");
                Assert.Equal(fit, image.Zoom, 2);
                // Entry 6 of the combo is 150%, so the 800×600 image is shown at 1200×900.
                combo.SelectedIndex = 6;
                Assert.Equal(1.5, image.Zoom, 2);
                Assert.Equal(new Size(1200, 900), DisplayBox().Size);
                _host.Type("ZoomFactorCombo", "250%");
                Assert.Equal(2.5, image.Zoom, 2);
                _host.Click("ZoomToWidth");
                Assert.Equal(FitZoom(new Size(800, 600), true), image.Zoom, 3);
                Assert.Equal("Fensterbreite", combo.Text);
                _host.Click("ZoomToFit");
                Assert.Equal(fit, image.Zoom, 3);
                Assert.True(zooms >= 6);

                _host.Type("ZoomFactorCombo", "abc");
                Assert.Contains("Ungültiger Zoomfaktor", _host.Boxes);
                Assert.Equal(fit, image.Zoom, 3);
            });
        }

        [Fact]
        public void ZoomStaysWithinTheRangeOfTheCombo()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("image.png"));
                var image = _host.ViewerOf<DefaultImageViewer>();

                // From 395% one step in stops at the 400% limit rather than reaching 405%, and the
                // button is then disabled; 15% zoomed out likewise stops at 10%.
                _host.Type("ZoomFactorCombo", "395%");
                _host.Click("ZoomIn");
                Assert.Equal(4, image.Zoom, 2);
                Assert.False(_host.Item<ToolStripButton>("ZoomIn").Enabled);
                _host.Type("ZoomFactorCombo", "15%");
                _host.Click("ZoomOut");
                Assert.Equal(0.1, image.Zoom, 2);
                Assert.False(_host.Item<ToolStripButton>("ZoomOut").Enabled);
                Assert.True(_host.Item<ToolStripButton>("ZoomIn").Enabled);
            });
        }

        [Fact]
        public void RotationButtonsTurnTheImageAndRaiseImageRotated()
        {
            _host.Run(viewer =>
            {
                var rotations = 0;
                viewer.ImageRotated += (sender, e) => rotations++;
                viewer.Load(ViewerHost.DataFile("image.png"));
                // A pixel of the top row is kept to follow it through the turns.
                var top = ((Bitmap)DisplayBox().Image).GetPixel(400, 2);

                _host.Click("FlipClockwise");
                Assert.Equal(new Size(600, 800), DisplayBox().Image.Size);
                // A clockwise turn makes the image 600×800 and moves row 2 to column 600 − 1 − 2 =
                // 597.
                Assert.Equal(top, ((Bitmap)DisplayBox().Image).GetPixel(597, 400));
                _host.Click("FlipCounterClockwise");
                Assert.Equal(new Size(800, 600), DisplayBox().Image.Size);
                _host.Click("FlipClockwiseBy180");
                // A half turn moves row 2 to row 600 − 1 − 2 = 597.
                Assert.Equal(top, ((Bitmap)DisplayBox().Image).GetPixel(400, 597));
                Assert.Equal(3, rotations);
            });
        }

        [Fact]
        public void SaveWritesTheImageToTheChosenPath()
        {
            // Only a single image: libgdiplus cannot write multi-page TIFFs (see README).
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            // The host answers the save dialog with this path, so no dialog waits for input.
            _host.AnswerDialog = ViewerHost.SaveAs(path);
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("image.png"));
                _host.Click("Save");

                using (var saved = Image.FromFile(path))
                    Assert.Equal(new Size(800, 600), saved.Size);
                // The save dialog's title shows up in Boxes, so this checks that the dialog was
                // asked for.
                Assert.Contains("Speichern unter", _host.Boxes);
            });
            File.Delete(path);
        }

        [Fact]
        public void PrintPrintsEveryPageOrTheChosenRange()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("three-pages.tif"));
                var printer = new PreviewPrinter();
                _host.ViewerOf<DefaultImageViewer>().Printer = printer;

                // Without a range all three TIFF pages print, and FromPage 2 to ToPage 3 prints
                // two.
                _host.Click("Print");
                Assert.True(printer.HasPages);
                Assert.Equal(3, printer.PagesPrinted);
                printer.FromPage = 2;
                printer.ToPage = 3;
                _host.Click("Print");
                Assert.Equal(2, printer.PagesPrinted);
                Assert.Empty(_host.Boxes);
            });
        }
    }
}
