/*
 * Reports and sets which ProgID the given file extensions are bound to. It does this through one
 * FileAssociationInfo per extension and, in one overload, a ProgramAssociationInfo for the ProgID
 * itself. CheckAssociation lists what Associate would have to change, and the two Associate
 * overloads differ only in whether an "open" verb is registered.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lannetra.Components.MultiImageViewer181.FileAssociation
{
    class AssociationManager
    {
        /// <summary>
        /// Collects each extension whose entry is missing or names a different ProgID. An empty
        /// result means every given extension already maps to progId; passing no extensions also
        /// yields an empty array.
        /// </summary>
        public string[] CheckAssociation(string progId, params string[] extensions)
        {
            var unboundExtensions = new List<string>();
            foreach (var extension in extensions)
            {
                var info = new FileAssociationInfo(extension);
                if (!info.Exists || info.ProgID != progId)
                {
                    unboundExtensions.Add(extension);
                }
            }
            return unboundExtensions.ToArray();
        }

        public void Associate(string progId, string executablePath, params string[] extensions)
        {
            foreach (var extension in extensions)
            {
                var info = new FileAssociationInfo(extension);
                if(!info.Exists)
                {
                    // The ProgID is assigned right after Create in every case, so new and existing
                    // entries both end up pointing at progId.
                    info.Create(progId);
                }
                info.ProgID = progId;
            }

            // The program entry is handled once after the loop, even when no extensions were
            // passed, and receives an "open" verb bound to executablePath.
            var progInfo = new ProgramAssociationInfo(progId);
            if(!progInfo.Exists)
            {
                progInfo.Create();
            }

            progInfo.AddVerb(new ProgramVerb("open", executablePath));
        }

        public void Associate(string progId, params string[] extensions)
        {
            foreach (var extension in extensions)
            {
                var info = new FileAssociationInfo(extension);
                if (!info.Exists)
                {
                    info.Create(progId);
                }
                info.ProgID = progId;
            }
        }
    }
}
