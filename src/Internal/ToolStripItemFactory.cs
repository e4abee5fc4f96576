/*
 * Builds toolbar items for an ImageViewerControl; RotationButtonsFactory supplies a separator and
 * the rotate-right, rotate-left and 180-degree flip buttons, in that order. Each button's click
 * first checks the control's ClickEventHandledByOwner flag. If the flag is set, the click is
 * consumed by clearing it, so the owner can cancel exactly one click. Otherwise the control is
 * turned and its ImageRotated callback is invoked with the factory as sender and null arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Properties;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    public abstract class ToolStripItemFactory
    {
        /// <summary>
        /// The viewer the created buttons act on; the handlers read and reset its flag and call its
        /// rotation methods.
        /// </summary>
        protected readonly ImageViewerControl Control;

        protected ToolStripItemFactory(ImageViewerControl control)
        {
            Control = control;
        }

        public abstract ToolStripItem[] Create();

        /// <summary>
        /// Creates an image-only button of fixed size 23x22 whose magenta pixels are drawn
        /// transparent; the Name lets the item be looked up by key in the tool strip's item
        /// collection.
        /// </summary>
        protected static ToolStripButton CreateToolStripButton(string text, EventHandler handler, Image image, string name)
        {
            var toolStripButton = new ToolStripButton
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = image,
                ImageTransparentColor = Color.Magenta,
                Size = new Size(23, 22),
                Text = text
            };

            toolStripButton.Click += handler;
            toolStripButton.Name = name;
            return toolStripButton;
        }
    }

    internal class RotationButtonsFactory : ToolStripItemFactory
    {
        public RotationButtonsFactory(ImageViewerControl control) : base(control)
        {
        }

        public override ToolStripItem[] Create()
        {
            var toolStripButtonFlip = CreateToolStripButton(Resources.FlipButtonText, ToolStripButtonClockWiseBy180OnClick, Resources.flip, "toolStripButtonFlipClockwiseBy180");
            var toolStripButtonFlipClockwise = CreateToolStripButton(Resources.RotateClockwiseButtonText, toolStripButtonClockWise_Click, Resources.clockwise, "toolStripButtonFlipClockwise");
            var toolStripButtonFlipCounterClockwise = CreateToolStripButton(Resources.RotateCounterclockwiseButtonText, toolStripButtonCounterClockwise_Click, Resources.counterClockwise, "toolStripButtonFlipCounterClockwise");
            var separator = new ToolStripSeparator { Name = "toolStripButtonSeparator4" };
            // The separator comes first, so these buttons are set off from whatever precedes them
            // on the strip.
            return new ToolStripItem[] { separator, toolStripButtonFlipClockwise, toolStripButtonFlipCounterClockwise, toolStripButtonFlip};
        }

        private void ToolStripButtonClockWiseBy180OnClick(object sender, EventArgs eventArgs)
        {
            if (Control.ClickEventHandledByOwner)
            {
                // The flag is reset here so only this one click is skipped; the next click rotates
                // again.
                Control.ClickEventHandledByOwner = false;
            }
            else
            {
                Control.Flip();
                if (Control.ImageRotated != null)
                {
                    Control.ImageRotated(this, null);
                }
            }
        }

        private void toolStripButtonCounterClockwise_Click(object sender, EventArgs e)
        {
            if (Control.ClickEventHandledByOwner)
            {
                Control.ClickEventHandledByOwner = false;
            }
            else
            {
                Control.RotateLeft();
                if (Control.ImageRotated != null)
                {
                    Control.ImageRotated(this, null);
                }
            }
        }

        private void toolStripButtonClockWise_Click(object sender, EventArgs e)
        {
            if (Control.ClickEventHandledByOwner)
            {
                Control.ClickEventHandledByOwner = false;
            }
            else
            {
                Control.RotateRight();
                if (Control.ImageRotated != null)
                {
                    Control.ImageRotated(this, null);
                }
            }
        }
    }
}
