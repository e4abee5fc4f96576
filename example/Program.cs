using System;
using System.Drawing;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;

namespace Example
{
    /// <summary>
    /// A window with the viewer docked in it, browsing the files named on the command line.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var form = new Form { Text = "MultiImageViewerControl", Size = new Size(900, 700) };
            var viewer = new MultiImageViewerControl { Dock = DockStyle.Fill };
            form.Controls.Add(viewer);
            if (args.Length > 0)
                form.Shown += (sender, e) => viewer.LoadFileList(args, 0);
            Application.Run(form);
        }
    }
}
