/*
 * Covers the program start in three ways: as a separate mono process in a copy of the build
 * folder, directly through IniFile on a written ini, and through Workplace.Start on a first and a
 * later start in the same folder. The process test waits for the program's start message and
 * confirms it from a second process with xdotool, so it needs a graphical display.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    public class StartTests
    {
        /// <summary>The program as a user starts it, in a folder of its own; xdotool confirms the message.</summary>
        [Theory]
        [InlineData(null)]
        [InlineData("[Einstellungen]\nFirma=Test GmbH\nSeriennummer=12-ABC\n")]
        public void WithoutIniOrWithAMalformedNumberTheProgramShowsItsMessageAndEnds(string ini)
        {
            using (Workplace place = new Workplace())
            {
                string program = AppDomain.CurrentDomain.BaseDirectory;
                // Copies every file of the build output so the program starts with its libraries
                // but with this folder's ini and no option.dat.
                foreach (string file in Directory.GetFiles(program))
                {
                    File.Copy(file, Path.Combine(place.Folder, Path.GetFileName(file)));
                }
                // null leaves the ini out; the other case has a Seriennummer that is malformed.
                if (ini != null)
                {
                    File.WriteAllText(Path.Combine(place.Folder, "Dallefen3.ini"), ini);
                }
                Process start = Process.Start(new ProcessStartInfo("mono", "Dallefen.exe") { WorkingDirectory = place.Folder, UseShellExecute = false });
                // With --sync, xdotool waits for a window whose name matches Registierungsnummer
                // in exactly this spelling, focuses it and presses Return.
                Process confirm = Process.Start(new ProcessStartInfo("sh", "-c \"xdotool windowfocus --sync $(xdotool search --sync --name Registierungsnummer | head -1) key Return\"") { UseShellExecute = false });
                // The confirming process is awaited first because the program ends only after its
                // message is closed; each wait is limited to 60 s.
                bool confirmed = confirm.WaitForExit(60000) && confirm.ExitCode == 0;
                bool ended = start.WaitForExit(60000);
                if (!ended)
                {
                    // A program still running after a minute is killed so that the folder can be
                    // deleted.
                    start.Kill();
                }
                Assert.True(confirmed);
                Assert.True(ended);
                // The program must end without having written option.dat.
                Assert.False(File.Exists(Path.Combine(place.Folder, "option.dat")));
            }
        }

        [Fact]
        public void TheStartReadsCompanyAndNumberFromTheIniFile()
        {
            using (Workplace place = new Workplace())
            {
                string ini = Path.Combine(place.Folder, "Dallefen3.ini");
                // The first section holds a Firma key that must not be read, and the wanted
                // section and key are written in a different case, so lookups must ignore case and
                // stay inside their section.
                File.WriteAllText(ini, "[Andere]\nFirma=Falsch\n[einstellungen]\nFIRMA=Hafen GmbH\nSeriennummer=0-1234567-089\n");
                // IniFile gets the path in backslash form, as the program builds it.
                Form_Dallefen.IniFile INI = new Form_Dallefen.IniFile(place.Folder.Replace('/', '\\') + "\\Dallefen3.ini");
                Assert.Equal("Hafen GmbH", INI.IniReadValue("Einstellungen", "Firma"));
                Assert.Equal("0-1234567-089", INI.IniReadValue("Einstellungen", "Seriennummer"));
                // A missing key reads as an empty string.
                Assert.Equal("", INI.IniReadValue("Einstellungen", "Fehlt"));
            }
        }

        [Fact]
        public void FirstStartOpensTheSettingsOnTheDatabaseBesideTheProgramAndLaterStartsOpenIt()
        {
            using (Workplace place = new Workplace())
            {
                // With no option.dat yet, Start takes the first-start path and confirms the
                // settings on this folder's database.
                Form_Dallefen first = place.Start();
                Assert.Equal(place.Folder + "\\Dallefen3.mdb", first.strAccessDatenbank);
                Assert.Equal(3, Field<Control>(first, "c1NavBar1").Controls.OfType<C1.Win.C1Command.C1NavBarPanel>().Count());
                first.Close();
                // The file exists once the first form is closed, and its presence sends the next
                // Start into opening the database.
                Assert.True(File.Exists(Path.Combine(place.Folder, "option.dat")));

                // MWSt and SK_Eingabe are changed so the later start shows that they were read
                // from the database, and the plant reaches txtAnlagenNr through the bindings that
                // Start adds.
                place.Sql("INSERT INTO PM_Anlagen (AnlagenNr, Typ, Impulswertigkeit) VALUES ('A-17', 'Strom', 500); UPDATE PM_Einstellungen SET MWSt = 7, SK_Eingabe = 1");
                Form_Dallefen later = place.Start();
                Assert.Equal("Access", later.strDBType);
                Assert.Equal(7f, Field<float>(later, "fMWSt"));
                Assert.True(Field<bool>(later, "bIsSchiffsKennzeichen"));
                Assert.Equal("A-17", Text(later, "txtAnlagenNr"));
                Assert.Empty(place.Messages);
            }
        }
    }
}
