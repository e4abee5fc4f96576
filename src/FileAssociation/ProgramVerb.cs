namespace Lannetra.Components.MultiImageViewer181.FileAssociation
{
    /// <summary>
    /// A verb of a ProgID, such as "open", with the command line it runs.
    /// </summary>
    class ProgramVerb
    {
        public ProgramVerb(string name, string command)
        {
            Name = name;
            Command = command;
        }

        public string Name { get; private set; }

        public string Command { get; private set; }
    }
}
