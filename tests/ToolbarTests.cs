/*
 * Checks how the top toolbar reacts to its owner: hiding buttons with ShowToolbarElement, letting
 * ToolStripButtonClickEventFired take over clicks, and swapping the full-screen buttons.
 * Separators are found by name and only their visibility is checked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;
using Lannetra.Components.MultiImageViewer181.Internal;
using Xunit;

namespace MultiImageViewer.Tests
{
    public class ToolbarTests
    {
        private readonly ViewerHost _host = new ViewerHost();

        [Fact]
        public void HiddenButtonsTakeTheirSeparatorsAlong()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("image.png"));
                // With Save and Print both hidden, Separator1 has no group left to set apart and
                // hides too; one button shown again brings it back.
                viewer.ShowToolbarElement(ButtonId.Save, ButtonVisibility.No);
                viewer.ShowToolbarElement(ButtonId.Print, ButtonVisibility.No);
                Assert.False(_host.Item<ToolStripItem>("Separator1").Visible);
                viewer.ShowToolbarElement(ButtonId.Print, ButtonVisibility.Yes);
                Assert.True(_host.Item<ToolStripItem>("Separator1").Visible);

                // Hiding both fit buttons hides Separator4, while Separator3 stays to keep the
                // zoom buttons apart from rotation.
                viewer.ShowToolbarElement(ButtonId.ZoomToFit, ButtonVisibility.No);
                viewer.ShowToolbarElement(ButtonId.ZoomToWidth, ButtonVisibility.No);
                Assert.False(_host.Item<ToolStripItem>("Separator4").Visible);
                // Separator3 now sets the zoom group apart from the rotation buttons.
                Assert.True(_host.Item<ToolStripItem>("Separator3").Visible);

                // With automatic separators off, hiding Print no longer touches Separator1.
                viewer.AutoShowHideSeparators = false;
                viewer.ShowToolbarElement(ButtonId.Print, ButtonVisibility.No);
                Assert.True(_host.Item<ToolStripItem>("Separator1").Visible);
            });
        }

        [Fact]
        public void TheOwnerCanHandleAToolbarClickInstead()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("three-pages.tif"));
                var image = _host.ViewerOf<DefaultImageViewer>();
                var clicked = new List<ButtonId>();
                viewer.ToolStripButtonClickEventFired += (sender, e) =>
                {
                    clicked.Add(e.ItemButtonId);
                    // Every click but ZoomIn is marked handled, so the viewer skips its own action
                    // for Next and FlipClockwise.
                    e.Handled = e.ItemButtonId != ButtonId.ZoomIn;
                };
                var zoom = image.Zoom;

                _host.Click("Next");
                _host.Click("FlipClockwise");
                // Next was handled by the owner, so the page stays at 0.
                Assert.Equal(0, image.CurrentPage);
                Assert.Equal(new Size(600, 800), image.Controls[0].Controls.OfType<ScalablePictureBox>().Single().Image.Size);
                _host.Click("ZoomIn");
                // ZoomIn was left unhandled and zooms by the usual 0.1 step.
                Assert.Equal(zoom + 0.1, image.Zoom, 2);
                // Only the first three recorded ids are compared, the ones of the three clicks.
                Assert.Equal(new[] { ButtonId.Next, ButtonId.FlipClockwise, ButtonId.ZoomIn }, clicked.Take(3).ToArray());
            });
        }

        [Fact]
        public void FullScreenButtonsSwapWithEachOther()
        {
            _host.Run(viewer =>
            {
                viewer.Load(ViewerHost.DataFile("image.png"));
                viewer.ShowToolbarElement(ButtonId.FullScreen, ButtonVisibility.Yes);

                // Full screen hides its own button and shows the close button, and closing swaps
                // them back.
                _host.Click("FullScreen");
                Assert.False(_host.Item<ToolStripItem>("FullScreen").Visible);
                Assert.True(_host.Item<ToolStripItem>("CloseFullScreen").Visible);
                _host.Click("CloseFullScreen");
                Assert.True(_host.Item<ToolStripItem>("FullScreen").Visible);
                Assert.False(_host.Item<ToolStripItem>("CloseFullScreen").Visible);
            });
        }
    }
}
