/*
 * Draws the system tool strip border for derived strip types only; a plain ToolStrip gets no
 * border.
 */
using System.Windows.Forms;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    internal class ToolStripRendererWithBorder : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip.GetType() != typeof(ToolStrip))
                base.OnRenderToolStripBorder(e);
        }
    }
}
