/*
 * Reads and writes the HKEY_CLASSES_ROOT key of one ProgID and its subkeys DefaultIcon and
 * shell\verb\command. Every member opens the keys it needs afresh, through GetDefaultValue or its
 * own using block, so nothing is cached and each read reflects the registry at that moment.
 */
using System.Linq;
using Microsoft.Win32;

namespace Lannetra.Components.MultiImageViewer181.FileAssociation
{
    /// <summary>
    /// The registry's entry of one ProgID: HKEY_CLASSES_ROOT\progId, whose default value
    /// describes the file type, with its DefaultIcon subkey and its verbs under shell.
    /// </summary>
    class ProgramAssociationInfo
    {
        public ProgramAssociationInfo(string progId)
        {
            ProgId = progId;
        }

        public string ProgId { get; private set; }

        public bool Exists
        {
            get
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(ProgId))
                    return key != null;
            }
        }

        public string Description
        {
            get { return GetDefaultValue(ProgId); }
        }

        public ProgramIcon DefaultIcon
        {
            // A missing DefaultIcon key or value becomes an empty string, because ProgramIcon
            // calls LastIndexOf on its argument and would throw on null.
            get { return new ProgramIcon(GetDefaultValue(ProgId + @"\DefaultIcon") ?? string.Empty); }
        }

        /// <summary>
        /// Each verb under shell with the command of its command subkey.
        /// </summary>
        public ProgramVerb[] Verbs
        {
            get
            {
                using (var shell = Registry.ClassesRoot.OpenSubKey(ProgId + @"\shell"))
                {
                    if (shell == null)
                        return new ProgramVerb[0];
                    // A verb with no command subkey still appears, with an empty command.
                    return shell.GetSubKeyNames()
                        .Select(name => new ProgramVerb(name, GetDefaultValue(ProgId + @"\shell\" + name + @"\command") ?? string.Empty))
                        .ToArray();
                }
            }
        }

        public void Create()
        {
            Registry.ClassesRoot.CreateSubKey(ProgId).Close();
        }

        public void AddVerb(ProgramVerb verb)
        {
            // CreateSubKey makes every missing key along the path, so this works even before
            // Create, and an existing verb's command is overwritten.
            using (var key = Registry.ClassesRoot.CreateSubKey(ProgId + @"\shell\" + verb.Name + @"\command"))
                key.SetValue(string.Empty, verb.Command);
        }

        private static string GetDefaultValue(string keyName)
        {
            using (var key = Registry.ClassesRoot.OpenSubKey(keyName))
                return key == null ? null : key.GetValue(string.Empty) as string;
        }
    }
}
