/*
 * Reads and writes the default value of the HKEY_CLASSES_ROOT subkey named by the extension given
 * at construction. Each member opens that key afresh and disposes it, so no registry handle is
 * held between calls and each read sees the registry as it is then.
 */
using Microsoft.Win32;

namespace Lannetra.Components.MultiImageViewer181.FileAssociation
{
    /// <summary>
    /// The registry's file class of one extension: HKEY_CLASSES_ROOT\extension, whose default
    /// value is the ProgID the extension is bound to.
    /// </summary>
    class FileAssociationInfo
    {
        private readonly string _extension;

        public FileAssociationInfo(string extension)
        {
            _extension = extension;
        }

        public bool Exists
        {
            get
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(_extension))
                    return key != null;
            }
        }

        public string ProgID
        {
            get
            {
                // Null both when the key is missing and when its default value is absent or not a
                // string.
                using (var key = Registry.ClassesRoot.OpenSubKey(_extension))
                    return key == null ? null : key.GetValue(string.Empty) as string;
            }
            set
            {
                // CreateSubKey opens the key or makes it when missing, so setting works whether or
                // not Exists is true.
                using (var key = Registry.ClassesRoot.CreateSubKey(_extension))
                    key.SetValue(string.Empty, value);
            }
        }

        public void Create(string progId)
        {
            ProgID = progId;
        }
    }
}
