/*
 * Drives the serial-communication dialog of the main form against a Python device script that
 * listens on one end of a socat pseudo-terminal pair, while the dialog's port box gets the other
 * end. The constructor starts socat. StartDevice starts the device script and waits for its
 * readiness line. Run collects every output line of both processes in printed, which Printed polls
 * from the test thread. Each test sets Workplace.OnDialog before clicking the menu item, so the
 * dialog is driven by that handler once it shows. Dispose kills any process still running and then
 * removes the workplace.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>
    /// Extras > Serielle Kommunikation against the plant controller stand-in (stubs/PmsDevice) on
    /// one end of a socat pseudo-terminal pair; the form opens the other end.
    /// </summary>
    public sealed class SerialTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder for the pty
        /// links, the firmware image and the database.
        /// </summary>
        private readonly Workplace place = new Workplace();
        private readonly List<Process> processes = new List<Process>();
        /// <summary>
        /// Lines are added from the processes' output threads and read by Printed, so every access
        /// locks the list.
        /// </summary>
        private readonly List<string> printed = new List<string>();
        private readonly string port;
        private readonly string image;

        public SerialTests()
        {
            port = Path.Combine(place.Folder, "ttyPMS");
            image = Path.Combine(place.Folder, "firmware-geraet.bin");
            string device = Path.Combine(place.Folder, "geraet");
            // The two links name the ends of one pseudo-terminal pair: the device script opens
            // geraet and the dialog opens ttyPMS.
            Run("socat", "pty,raw,echo=0,link=" + device + " pty,raw,echo=0,link=" + port);
            // Waits at most 100 × 50 ms = 5 s for socat to create both links; if they never
            // appear, the constructor returns anyway.
            for (int i = 0; i < 100 && !(File.Exists(device) && File.Exists(port)); i++)
            {
                Thread.Sleep(50);
            }
        }

        private void Run(string program, string arguments)
        {
            // Standard output is redirected so that socat's and the device script's lines can be
            // checked, and the handler is attached before reading starts so early lines reach
            // printed.
            Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (printed) printed.Add(e.Data); };
            process.BeginOutputReadLine();
            // Kept so that Dispose can kill the process.
            processes.Add(process);
        }

        private void StartDevice(string disturbance = "")
        {
            // The device script gets the device end of the pair, the image path that the asserts
            // read the written firmware from, and an optional disturbance such as "--falsche-crc
            // 3".
            Run("python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pms_device.py") + " " + Path.Combine(place.Folder, "geraet") + " " + image + " " + disturbance);
            // Waits for the readiness line; each Printed call already polls for up to about 2 s,
            // and the loop ends as soon as the line has appeared.
            for (int i = 0; i < 100 && !Printed("Anlage bereit"); i++)
            {
                Thread.Sleep(50);
            }
        }

        private bool Printed(string part)
        {
            // Tries 40 times with 50 ms between tries, about 2 s in all, and returns true at the
            // first collected line that contains part; the lock is released between tries so the
            // output handlers can add lines.
            for (int i = 0; i < 40; i++)
            {
                lock (printed)
                {
                    if (printed.Any(line => line.Contains(part)))
                    {
                        return true;
                    }
                }
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>Opens the dialog as the menu does, on the plant A-1, and runs the handlers given.</summary>
        private void Serial(uint rights, params string[] handlers)
        {
            Form_Dallefen form = CardTests.Cards(place);
            Set(form, "UserRights", rights);
            // Installed before the menu click because the dialog runs modally, and Workplace's
            // timer hands it to this handler, which first selects the pseudo-terminal port.
            place.OnDialog = dialog =>
            {
                Type(dialog, "comboBox_Port", port);
                foreach (string handler in handlers)
                {
                    // FirmwareUpdate takes no parameters, so it is called with no arguments,
                    // whereas the click handlers get a null sender and EventArgs.Empty from Click.
                    if (handler == "FirmwareUpdate")
                    {
                        Call(dialog, handler);
                    }
                    else
                    {
                        Click(dialog, handler);
                    }
                }
            };
            Click(form, "serielleKommunikationToolStripMenuItem_Click");
        }

        [Fact]
        public void APlantIsInitialisedAndItsClockSet()
        {
            StartDevice();
            // 0xFF sets all eight low rights bits, and both commands go to the device script
            // started just before.
            Serial(0xFF, "btn_Init_Click", "btn_Uhr_Click");
            Assert.True(place.Said("Die Initialisierung der Anlage A-1 wurde erfolgreich ausgeführt."));
            Assert.True(place.Said("Das Stellen der Uhr wurde erfolgreich ausgeführt."));
            // Only today's date in dd.MM.yyyy form is matched, because Printed checks containment
            // and the rest of the sent time is not known in advance.
            Assert.True(Printed("Befehl 0x21 Initialisierung BetreiberNr=1234567 AnlagenNr=A-1 ID=1 Impulse=500 Zaehlerstand=1234.00 Tarif=0.2500 Zeit=" + DateTime.Now.ToString("dd.MM.yyyy")));
            Assert.True(Printed("Befehl 0x23 Uhr stellen BetreiberNr=1234567 Zeit=" + DateTime.Now.ToString("dd.MM.yyyy")));
        }

        [Fact]
        public void TheDeviceInfoShowsTypeVersionsAndOperator()
        {
            StartDevice();
            Form_Dallefen form = CardTests.Cards(place);
            string info = null;
            place.OnDialog = dialog =>
            {
                Type(dialog, "comboBox_Port", port);
                Click(dialog, "btn_Info_Click");
                info = Text(dialog, "txtAnlagenInfo");
            };
            Click(form, "serielleKommunikationToolStripMenuItem_Click");
            // The failure message joins the dialog messages and the device output, so a missing
            // type line can be traced.
            Assert.True(info.Contains("Gerätetyp:\t410"), string.Join("|", place.Messages) + string.Join("|", printed));
            Assert.Contains("Firmware:\t3,20", info);
            Assert.Contains("Kernel:\t\t1,50", info);
            Assert.Contains("BetreiberNr:\t1234567", info);
        }

        /// <summary>Sends the firmware file with these bytes to the device started with the disturbance given.</summary>
        private void Update(byte[] data, string disturbance = "")
        {
            StartDevice(disturbance);
            string firmware = Path.Combine(place.Folder, "pms.bin");
            File.WriteAllBytes(firmware, data);
            Form_Dallefen form = CardTests.Cards(place);
            // The firmware update reads the path from strFir_File, so it is set before the dialog
            // opens.
            form.strFir_File = firmware;
            place.OnDialog = dialog =>
            {
                Type(dialog, "comboBox_Port", port);
                Call(dialog, "FirmwareUpdate");
            };
            Click(form, "serielleKommunikationToolStripMenuItem_Click");
        }

        [Fact]
        public void AFirmwareUpdateLeavesTheFilePaddedToWholeBlocksInTheDevice()
        {
            // Each byte is i × 7 cut to a byte, e.g. i = 40 gives 280 & 0xFF = 24, so a block
            // written in the wrong place shows up in the comparison.
            byte[] data = Enumerable.Range(0, 1000).Select(i => (byte)(i * 7)).ToArray();
            Update(data);
            Assert.True(place.Said("Firmware-Update war erfolgreich."));
            Assert.True(Printed("Block 8 bestaetigt"));
            // The 1000 data bytes plus 24 bytes of 0xFF make 1024 bytes, which is what the image
            // must hold after block 8 is confirmed.
            Assert.Equal(data.Concat(Enumerable.Repeat((byte)0xFF, 24)), File.ReadAllBytes(image));
        }

        [Theory]
        [InlineData("--falsche-crc 3")]
        [InlineData("--falsche-bestaetigung 3")]
        public void ABlockFailedThreeTimesEndsTheUpdateWhenNoRestartIsWanted(string disturbance)
        {
            // The first Yes/No message box is answered Yes and the second No; any later one would
            // get Workplace's default Yes.
            place.Answers.Enqueue(DialogResult.Yes);
            place.Answers.Enqueue(DialogResult.No);
            Update(new byte[1000], disturbance);
            Assert.True(place.Said("Firmware-Update wurde nach drei Fehlversuchen abgebrochen."));
            Assert.False(place.Said("Firmware-Update war erfolgreich."));
            // The image file exists but holds no bytes.
            Assert.Empty(File.ReadAllBytes(image));
        }

        [Fact]
        public void WithoutADeviceTheTimeoutIsSaidAndWithoutRightsNothingIsSent()
        {
            // 0xFF & ~0x60 is 0x9F, which clears bits 0x20 and 0x40; no device script runs, and
            // each of the two handlers must show the missing-rights message.
            Serial(0xFF & ~0x60u, "btn_Init_Click", "btn_Update_Click");
            Assert.Equal(2, place.Messages.Count(m => m.Contains("Sie verfügen nicht über die notwendigen Rechte")));
            // Nothing listens on the device end, so the clock command runs until its timeout.
            Serial(0xFF, "btn_Uhr_Click");
            Assert.True(place.Said("Das Stellen der Uhr: Die Anlage antwortet nicht (Zeitüberschreitung)."));
        }

        public void Dispose()
        {
            // socat and the device script run until they are killed, so any process still alive is
            // killed before the workplace deletes its folder.
            foreach (Process process in processes)
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            place.Dispose();
        }
    }
}
