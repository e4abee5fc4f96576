/*
 * Registers a made-up document type in the registry's class root, with a description, an icon and
 * an open command that points at the test assembly, and binds three extensions to it. The
 * constructor sets this up and Dispose removes these keys and the ones the tests add, so each test
 * starts from the same registry. Loads of unsupported paths are checked through the message label
 * and the single open button found among the viewer's descendants. The last test calls
 * AssociationManager directly to bind extensions and list those not bound.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lannetra.Components.MultiImageViewer181;
using Lannetra.Components.MultiImageViewer181.FileAssociation;
using Microsoft.Win32;
using Xunit;

namespace MultiImageViewer.Tests
{
    /// <summary>
    /// Registers made-up file types in the registry (Mono keeps it in files) and removes them again.
    /// </summary>
    public class UnsupportedFileTests : IDisposable
    {
        /// <summary>
        /// The type's name is the registry key that the extensions point to.
        /// </summary>
        private const string ProgId = "MultiImageViewerTests.Document";
        private static readonly string Program = typeof(UnsupportedFileTests).Assembly.Location;
        private readonly ViewerHost _host = new ViewerHost();

        public UnsupportedFileTests()
        {
            using (var key = Registry.ClassesRoot.CreateSubKey(ProgId))
                key.SetValue(string.Empty, "Testdokument");
            using (var key = Registry.ClassesRoot.CreateSubKey(ProgId + @"\DefaultIcon"))
                key.SetValue(string.Empty, "\"" + Program + "\",0");
            using (var key = Registry.ClassesRoot.CreateSubKey(ProgId + @"\shell\open\command"))
                key.SetValue(string.Empty, "\"" + Program + "\" \"%1\"");
            // The executable extensions .bat and .vbs are bound as well, so a test can show they
            // get no open button despite being registered.
            new FileAssociationInfo(".mivtest").Create(ProgId);
            new FileAssociationInfo(".bat").Create(ProgId);
            new FileAssociationInfo(".vbs").Create(ProgId);
        }

        public void Dispose()
        {
            // Passing false lets deletion skip keys a test never created.
            foreach (var key in new[] { ProgId, ".mivtest", ".bat", ".vbs", ".mivone", ".mivtwo", "MultiImageViewerTests.Other" })
                Registry.ClassesRoot.DeleteSubKeyTree(key, false);
        }

        private string Message()
        {
            return ViewerHost.Descendants(_host.Viewer).OfType<Label>().Single().Text;
        }

        private Button OpenButton()
        {
            return ViewerHost.Descendants(_host.Viewer).OfType<Button>().Single();
        }

        [Fact]
        public void ARegisteredTypeOffersItsProgramAndReportsAMissingFile()
        {
            _host.Run(viewer =>
            {
                ExternalProgramStartedEventArgs started = null;
                viewer.ExternalProgramStarted += (sender, e) => started = e;
                // The file need not exist for the type message; the message takes the registered
                // description and the button names the program from the open command.
                viewer.Load("/nowhere/letter.mivtest");

                Assert.Equal("Dateien vom Typ Testdokument können hier nicht angezeigt werden.", Message());
                Assert.True(OpenButton().Visible);
                Assert.Equal("In MultiImageViewer.Tests öffnen", OpenButton().Text);
                // The toolbar is disabled while the unsupported message is shown.
                Assert.False(viewer.Controls.OfType<ToolStrip>().First().Enabled);

                OpenButton().PerformClick();
                // The missing file makes the start fail, with process id −1 and the open-error
                // box.
                Assert.False(started.Success);
                Assert.Equal("/nowhere/letter.mivtest", started.PathToFile);
                Assert.Equal(-1, started.ProcessId);
                Assert.Equal(new[] { "Fehler beim Öffnen" }, _host.Boxes);

                // {0} in UnsupportedMessage is replaced by the type description.
                viewer.UnsupportedMessage = "Kein Viewer für {0}";
                viewer.Load("/nowhere/letter.mivtest");
                Assert.Equal("Kein Viewer für Testdokument", Message());

                // An unquoted program followed by a quoted argument names the program too.
                using (var key = Registry.ClassesRoot.CreateSubKey(ProgId + @"\shell\open\command"))
                    key.SetValue(string.Empty, Program + " \"%1\"");
                viewer.Load("/nowhere/letter.mivtest");
                Assert.Equal("In MultiImageViewer.Tests öffnen", OpenButton().Text);
            });
        }

        [Fact]
        public void AFileThatCannotBeMadeReadOnlyIsReportedAsNotStarted()
        {
            // The file lies next to the program, and the immutable flag set with chattr must
            // succeed or the test is meaningless.
            var path = Path.Combine(Path.GetDirectoryName(Program), "immutable.mivtest");
            File.WriteAllText(path, "text");
            Assert.Equal(0, Chattr("+i", path));
            try
            {
                _host.Run(viewer =>
                {
                    ExternalProgramStartedEventArgs started = null;
                    viewer.ExternalProgramStarted += (sender, e) => started = e;
                    viewer.Load(path);

                    OpenButton().PerformClick();
                    Assert.False(started.Success);
                    Assert.Equal(-1, started.ProcessId);
                    // The failed start comes with a reason.
                    Assert.NotNull(started.Reason);
                });
            }
            finally
            {
                Chattr("-i", path);
                File.Delete(path);
            }
        }

        /// <summary>
        /// Runs chattr with the given flag and returns its exit code, 0 on success.
        /// </summary>
        private static int Chattr(string flag, string path)
        {
            using (var chattr = Process.Start("chattr", flag + " " + path))
            {
                chattr.WaitForExit();
                return chattr.ExitCode;
            }
        }

        [Fact]
        public void UnknownForbiddenOrRefusedTypesShowThePlainMessage()
        {
            _host.Run(viewer =>
            {
                // An unregistered extension puts the extension itself in the message, with no open
                // button.
                viewer.Load("/nowhere/data.mivnone");
                Assert.Equal("Dateien vom Typ .mivnone können nicht angezeigt werden.", Message());
                Assert.False(OpenButton().Visible);

                // .bat and .vbs are registered yet get the plain message without a button.
                viewer.Load("/nowhere/run.bat");
                Assert.Equal("Dateien vom Typ .bat können nicht angezeigt werden.", Message());
                Assert.False(OpenButton().Visible);
                viewer.Load("/nowhere/run.vbs");
                Assert.Equal("Dateien vom Typ .vbs können nicht angezeigt werden.", Message());
                Assert.False(OpenButton().Visible);

                // With opening turned off the registered description still shows, but the button
                // is hidden.
                viewer.OpenInExternalAppUnsupportedFile = false;
                viewer.Load("/nowhere/letter.mivtest");
                Assert.Equal("Dateien vom Typ Testdokument können hier nicht angezeigt werden.", Message());
                Assert.False(OpenButton().Visible);
            });
        }

        [Fact]
        public void AssociateRegistersWhatCheckAssociationThenFindsBound()
        {
            var manager = new AssociationManager();
            // Associate binds both extensions and registers Program as the open command, so
            // CheckAssociation then lists none.
            manager.Associate("MultiImageViewerTests.Other", Program, ".mivone", ".mivtwo");
            Assert.Empty(manager.CheckAssociation("MultiImageViewerTests.Other", ".mivone", ".mivtwo"));
            Assert.Equal(Program, new ProgramAssociationInfo("MultiImageViewerTests.Other").Verbs.Single(verb => verb.Name == "open").Command);

            // Binding .mivtwo to the other type makes CheckAssociation list it as no longer bound.
            new FileAssociationInfo(".mivtwo").ProgID = ProgId;
            Assert.Equal(new[] { ".mivtwo" }, manager.CheckAssociation("MultiImageViewerTests.Other", ".mivone", ".mivtwo"));
            // An extension with no registration at all is listed as not bound.
            Assert.Equal(new[] { ".mivnone" }, manager.CheckAssociation(ProgId, ".mivtwo", ".mivnone"));

            // The array overload binds .mivtwo back to the named type.
            manager.Associate("MultiImageViewerTests.Other", new[] { ".mivtwo" });
            Assert.Empty(manager.CheckAssociation("MultiImageViewerTests.Other", ".mivtwo"));
        }
    }
}
