/*
 * Runs the viewer's multi-file browsing through a ViewerHost, which hosts a live viewer and
 * records shown message boxes in Boxes. One test walks an image, a three-page TIFF and a two-page
 * PDF with the bottom strip. The other checks when the strip is shown or enabled and what
 * ResetViewer leaves behind.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;
using Lannetra.Components.MultiImageViewer181.Internal;
using Xunit;

namespace MultiImageViewer.Tests
{
    public class FileListTests
    {
        /// <summary>
        /// The three sample files have one, three and two pages, so each index can be told apart by
        /// the inner viewer it creates or its page count.
        /// </summary>
        private static readonly string Image = ViewerHost.DataFile("image.png");
        private static readonly string Tiff = ViewerHost.DataFile("three-pages.tif");
        private static readonly string Pdf = ViewerHost.DataFile("two-pages.pdf");
        private readonly ViewerHost _host = new ViewerHost();

        private ToolStrip BrowsingStrip()
        {
            // The strip is found by name because the viewer holds more than one ToolStrip.
            return _host.Viewer.Controls.OfType<ToolStrip>().Single(strip => strip.Name == "_multiFileViewerControlStrip");
        }

        [Fact]
        public void TheBottomStripBrowsesTheList()
        {
            _host.Run(viewer =>
            {
                var indexChanges = 0;
                viewer.FileToOpenIndexhChanged += (sender, e) => indexChanges++;
                // A single string with "|" between the paths loads the same list as an array
                // would.
                viewer.LoadFileList(Image + "|" + Tiff + "|" + Pdf, 0);
                Assert.Equal(3, viewer.FileCount);
                Assert.True(BrowsingStrip().Visible);
                Assert.Equal("3", _host.Item<ToolStripTextBox>("BottomPageNo").Text);

                // Index 1 is the TIFF, so a DefaultImageViewer with three pages should appear, and
                // the page box shows the one-based number "2".
                _host.Click("BottomNext");
                Assert.Equal(1, viewer.FileToOpenIndex);
                Assert.Equal(3, _host.ViewerOf<DefaultImageViewer>().NumPages);
                Assert.Equal("2", _host.Item<ToolStripTextBox>("BottomPage").Text);
                // Typing the one-based "3" selects index 2, the PDF, which swaps in a
                // PdfImageViewer.
                _host.Type("BottomPage", "3");
                Assert.Equal(2, viewer.FileToOpenIndex);
                Assert.Single(viewer.Controls.OfType<PdfImageViewer>());
                _host.Click("BottomPrevious");
                Assert.Equal(1, viewer.FileToOpenIndex);
                // Next, the typed number and Previous each raised the event once, which gives
                // three.
                Assert.Equal(3, indexChanges);

                // Only three files are loaded, so "4" brings the range message and leaves the
                // index at 1.
                _host.Type("BottomPage", "4");
                Assert.Equal(new[] { "Dateinummer außerhalb des Bereichs" }, _host.Boxes);
                Assert.Equal(1, viewer.FileToOpenIndex);

                // Setting the index in code loads the file just as the strip does and updates the
                // page box.
                viewer.FileToOpenIndex = 0;
                Assert.Equal(1, _host.ViewerOf<DefaultImageViewer>().NumPages);
                Assert.Equal("1", _host.Item<ToolStripTextBox>("BottomPage").Text);
            });
        }

        [Fact]
        public void TheStripFollowsTheVisibilityModeAndResetEmptiesTheList()
        {
            _host.Run(viewer =>
            {
                viewer.LoadFileList(new[] { Image }, 0);
                // With one file the strip stays hidden under the default mode, and Always shows it
                // only disabled, since there is nothing to browse.
                Assert.False(BrowsingStrip().Visible);
                viewer.BrowsingControlVisibilityMode = BrowsingControlsVisibility.Always;
                Assert.True(BrowsingStrip().Visible);
                Assert.False(BrowsingStrip().Enabled);

                viewer.LoadFileList(new[] { Image, Tiff }, 1);
                Assert.True(BrowsingStrip().Enabled);
                viewer.BrowsingControlVisibilityMode = BrowsingControlsVisibility.Never;
                Assert.False(BrowsingStrip().Visible);
                viewer.BrowsingControlVisibilityMode = BrowsingControlsVisibility.MoreThanOneFile;
                Assert.True(BrowsingStrip().Visible);

                // After a reset the list is empty, so start index 1 is out of range even for a
                // one-file list.
                viewer.ResetViewer();
                Assert.Equal(0, viewer.FileCount);
                Assert.False(BrowsingStrip().Visible);
                Assert.Empty(viewer.Controls.OfType<ImageViewerControl>());
                Assert.Throws<ArgumentOutOfRangeException>(() => viewer.LoadFileList(new[] { Image }, 1));
            });
        }
    }
}
