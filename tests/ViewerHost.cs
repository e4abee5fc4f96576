using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiImageViewer.Tests
{
    /// <summary>
    /// Runs a test on a MultiImageViewerControl docked in a shown form, inside a Windows Forms
    /// message loop as a program runs it. Every box or dialog that opens meanwhile is recorded
    /// by its title and closed, or handed to AnswerDialog.
    /// </summary>
    internal class ViewerHost
    {
        public static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(ViewerHost).Assembly.Location), "data");

        public readonly List<string> Boxes = new List<string>();

        public Action<Form> AnswerDialog;

        public MultiImageViewerControl Viewer { get; private set; }

        public static string DataFile(string name)
        {
            return Path.Combine(Data, name);
        }

        public void Run(Action<MultiImageViewerControl> test)
        {
            var form = new Form { Width = 800, Height = 600 };
            Viewer = new MultiImageViewerControl { Dock = DockStyle.Fill };
            form.Controls.Add(Viewer);
            var dialogCloser = new Timer { Interval = 100 };
            dialogCloser.Tick += (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                {
                    Boxes.Add(box.Text);
                    if (AnswerDialog != null && box.GetType().Name == "DialogForm")
                        AnswerDialog(box);
                    else
                        box.Close();
                }
            };
            Exception failure = null;
            // The test starts once the control's visibility monitor has ticked inside the main
            // loop and stopped; Mono's nested modal loops would not let it see a message loop.
            var start = new Timer { Interval = 1100 };
            form.Shown += (sender, e) => start.Start();
            start.Tick += (sender, e) =>
            {
                start.Stop();
                dialogCloser.Start();
                try
                {
                    test(Viewer);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                dialogCloser.Stop();
                form.Close();
            };
            Application.Run(form);
            form.Dispose();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        public T Item<T>(string name) where T : ToolStripItem
        {
            return Viewer.Controls.OfType<ToolStrip>().Select(strip => strip.Items["toolStripButton" + name]).OfType<T>().Single();
        }

        public static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        public T ViewerOf<T>() where T : Control
        {
            return Viewer.Controls.OfType<T>().Single();
        }

        /// <summary>
        /// Clicks a toolbar item as the mouse does, so the strip raises ItemClicked before the
        /// item's Click.
        /// </summary>
        public void Click(string name)
        {
            var item = Item<ToolStripItem>(name);
            var center = new System.Drawing.Point(item.Bounds.X + item.Bounds.Width / 2, item.Bounds.Y + item.Bounds.Height / 2);
            foreach (var handler in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                Invoke(item.Owner, handler, new MouseEventArgs(MouseButtons.Left, 1, center.X, center.Y, 0));
            Application.DoEvents();
        }

        /// <summary>
        /// Types the text into a toolbar combo or text box and presses Enter.
        /// </summary>
        public void Type(string name, string text)
        {
            var box = ((ToolStripControlHost)Item<ToolStripItem>(name)).Control;
            // Typing into a combo clears its selection.
            var combo = box as ComboBox;
            if (combo != null)
                combo.SelectedIndex = -1;
            box.Text = text;
            Invoke(box, "OnKeyPress", new KeyPressEventArgs((char)Keys.Enter));
            Application.DoEvents();
        }

        /// <summary>
        /// Answers a save dialog with the path, as a person types it and presses Save.
        /// </summary>
        public static Action<Form> SaveAs(string path)
        {
            return dialog =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            };
        }

        private static void Invoke(object target, string method, EventArgs args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(target, new object[] { args });
        }
    }
}
