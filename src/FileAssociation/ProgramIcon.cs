namespace Lannetra.Components.MultiImageViewer181.FileAssociation
{
    /// <summary>
    /// The icon a ProgID's DefaultIcon subkey names, as "path" or "path,index".
    /// </summary>
    class ProgramIcon
    {
        public ProgramIcon(string value)
        {
            // The index of the icon inside the file is dropped; Path is the file alone.
            var comma = value.LastIndexOf(',');
            int index;
            if (comma >= 0 && int.TryParse(value.Substring(comma + 1), out index))
                value = value.Substring(0, comma);
            Path = value.Trim().Trim('"');
        }

        public string Path { get; private set; }
    }
}
