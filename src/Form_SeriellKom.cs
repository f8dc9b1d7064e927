/*
 * Drives a plant controller over a serial port through Baseclass_Komm: initialise, set the clock,
 * read device info and load firmware. Every action first calls OpenComPort, which copies the
 * chosen port and baud rate into Comm and opens the port unless it is already open. Initialisation
 * and firmware update are gated by bits of UserRights; the clock and info actions are not. Comm's
 * actions return 1 for success and -1 for a timeout, and ShowResult turns that code into a
 * message.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Dallefen
{
    /// <summary>
    /// Serial link to the plant controller: Form_Dallefen fills Comm with the plant shown, BetreiberNr,
    /// Fir_File and UserRights, and takes back Comm.ComPort and Fir_File.
    /// </summary>
    public partial class Form_SeriellKom : Form
    {
        public Baseclass_Komm Comm = new Baseclass_Komm();
        public uint BetreiberNr;
        public String Fir_File;
        public uint UserRights;

        /// <summary>
        /// Bit 5 of UserRights allows initialisation and bit 6 the firmware update: rights of 0x60
        /// allow both, while 0x20 allows only initialisation.
        /// </summary>
        const uint USER_RIGHT_SER_INIT = 0x00000020;
        const uint USER_RIGHT_SER_UPDATE = 0x00000040;

        public Form_SeriellKom()
        {
            InitializeComponent();
        }

        private void Form_SeriellKom_Load(object sender, EventArgs e)
        {
            // The caller's ComPort appears as the current text even if it is not in the list;
            // setting it already fires TextChanged, which closes the port.
            comboBox_Port.Items.AddRange(Comm.GetAvailablePorts());
            comboBox_Port.Text = Comm.ComPort;
            // Index 0 is 9600 baud, the first of the designer's rates.
            comboBox_Baudrate.SelectedIndex = 0;
        }

        private void Form_SeriellKom_FormClosed(object sender, FormClosedEventArgs e)
        {
            Comm.CloseComPort();
        }

        private void comboBox_Port_TextChanged(object sender, EventArgs e)
        {
            // Closing here makes OpenComPort's IsOpen check fail after a port change, so the next
            // action opens the port under the new name.
            Comm.CloseComPort();
        }

        private bool OpenComPort()
        {
            Comm.ComPort = comboBox_Port.Text;
            // The baud box is a fixed drop-down list preset in Load, so its text is always one of
            // the five rates and converts.
            Comm.Baudrate = Convert.ToInt32(comboBox_Baudrate.Text);
            if (Comm.IsOpen())
            {
                return true;
            }
            String message = "";
            if (!Comm.InitComPort(ref message))
            {
                MessageBox.Show("Die Schnittstelle '" + Comm.ComPort + "' konnte nicht geöffnet werden.\r\n" + message, "Serielle Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any result other than 1 or -1 counts as a refusal; FirmwareUpdate passes -2 to get that
        /// message.
        /// </summary>
        private void ShowResult(int result, String Aktion)
        {
            if (result == 1)
            {
                MessageBox.Show(Aktion + " wurde erfolgreich ausgeführt.", "Serielle Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (result == -1)
            {
                MessageBox.Show(Aktion + ": Die Anlage antwortet nicht (Zeitüberschreitung).", "Serielle Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(Aktion + ": Die Anlage hat den Befehl abgelehnt.", "Serielle Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btn_Init_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_SER_INIT) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!OpenComPort())
            {
                return;
            }
            // BetreiberNr is copied into Comm before initialisation, clock and update; the info
            // query does not set it and shows whatever RWBetreiberNr holds afterwards.
            Comm.RWBetreiberNr = BetreiberNr;
            ShowResult(Comm.InitAnlage(), "Die Initialisierung der Anlage " + Comm.AnlagenNr);
        }

        private void btn_Uhr_Click(object sender, EventArgs e)
        {
            if (!OpenComPort())
            {
                return;
            }
            Comm.RWBetreiberNr = BetreiberNr;
            ShowResult(Comm.UhrStellen(), "Das Stellen der Uhr");
        }

        private void btn_Info_Click(object sender, EventArgs e)
        {
            if (!OpenComPort())
            {
                return;
            }
            int result = Comm.AnlagenInfo();
            if (result != 1)
            {
                ShowResult(result, "Die Geräteabfrage");
                return;
            }
            // F2 gives two decimals, so a firmware version of 1.5 shows as 1.50.
            txtAnlagenInfo.Text = "Gerätetyp:\t" + Comm.RWDeviceType.ToString() + "\r\n" +
                "Firmware:\t" + Comm.RWFirmwareVer.ToString("F2") + "\r\n" +
                "Kernel:\t\t" + Comm.RWKernelVer.ToString("F2") + "\r\n" +
                "BetreiberNr:\t" + Comm.RWBetreiberNr.ToString() + "\r\n";
        }

        private void btn_Update_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_SER_UPDATE) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The dialog opens on the last firmware file, and the chosen file is kept in Fir_File.
            openFileDialog1.FileName = Fir_File;
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            Fir_File = openFileDialog1.FileName;
            FirmwareUpdate();
        }

        private void FirmwareUpdate()
        {
            if (!OpenComPort())
            {
                return;
            }
            Comm.RWBetreiberNr = BetreiberNr;
            // The controller must accept update mode before any firmware bytes are sent; a refusal
            // or timeout stops here with its own message.
            int result = Comm.SetUpdateModus();
            if (result != 1)
            {
                ShowResult(result, "Das Firmware-Update");
                return;
            }
            BinaryReader binReader = new BinaryReader(File.OpenRead(Fir_File));
            result = Comm.UpdatePMSFirmware(binReader.BaseStream.Length, ref binReader, ref progressBar1, ref listBox1);
            binReader.Close();
            if (result != 1)
            {
                // Any failed transfer, whatever code it returned, shows the refusal message.
                ShowResult(-2, "Das Firmware-Update");
            }
        }
    }
}
