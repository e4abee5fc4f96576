/*
 * Shows a modal save dialog built from a SaveDialogConfiguration and returns the chosen path. It
 * returns an empty string when the user does not confirm with OK. The filter string uses the
 * standard SaveFileDialog filter format.
 */
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181.Properties;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    public struct SaveDialogConfiguration
    {
        public string Filters { get; set; }
        public string DefaultExtension { get; set; }
        public string DefaultName { get; set; }
    }

    public class SaveFileDialogWrapper
    {
        public static string GetLocation(SaveDialogConfiguration dialogConfiguration)
        {
            var path = string.Empty;

            // The title always comes from the resources, not from the configuration.
            var saveFileDialog = new SaveFileDialog
            {
                FileName = dialogConfiguration.DefaultName,
                DefaultExt = dialogConfiguration.DefaultExtension,
                Filter = dialogConfiguration.Filters,
                Title = Resources.SaveDialogTitle
            };


            if (saveFileDialog.ShowDialog() == DialogResult.OK)
                path = saveFileDialog.FileName;

            return path;
        }
    }
}
