/*
 * Main window of a prepaid card metering tool. It loads connection settings from option.dat and
 * the operator number from the INI serial, opens an Access (OleDb) or SQL Server database in
 * SetDatabase, logs the user in and turns the user's role into the UserRights bitmask that gates
 * most handlers. Meter installations (PM_Anlagen) are edited through dataSet,
 * bindingSource_Anlagen and the adapter commands built by SetTableCommands, and saved by
 * SaveAnlageData. Customer and service cards are read and written through MifareCardRW or, when
 * CardReaderTyp54 is set, the formOmnikey reader, using helper objects that are handed the shared
 * connections. A top-up flows from btn_Read_Click through the amount fields into btn_Write_Click,
 * which writes the card, inserts a PM_Kundenkarten row, fills strStornoData for a later storno and
 * prints a receipt; FormClosed writes the settings back with SerializeConnect.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Drawing;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Shared;
using Dallefen;
using MifareCardInterface;

namespace Dallefen
{
    /// <summary>
    /// Single form that owns every connection, adapter and card reader object. Dialogs opened from
    /// here are handed con and sqlcon by assignment, so they see whatever connection SetDatabase
    /// opened last.
    /// </summary>
    public class Form_Dallefen : Form
    {
        #region DallefenDefinitions
        /// <summary>
        /// Shared reader instance handed to every MifareKarte_Lesen and MifareKarte_Schreiben
        /// created in the handlers. The field has the same name as its type, so inside this class
        /// MifareCardRW.InitCardReader and MifareCardRW.MifareConnectToCard go to this instance.
        /// </summary>
        MifareCardRW MifareCardRW = new MifareCardRW();
        /// <summary>
        /// Second reader path. Load probes it with Is_5x22_Present only when InitCardReader fails,
        /// and timer1_Tick polls its CardStatus only while CardReaderTyp54 is true.
        /// </summary>
        Form_Omnikey formOmnikey = new Form_Omnikey();

        /// <summary>
        /// Folder of the receipt report files; empty selects the Formulare subfolder beside the
        /// executable. It is stored in slot 0 of option.dat and edited through the settings dialog
        /// as strFormulare.
        /// </summary>
        String strDokFolder = "";
        /// <summary>
        /// Reserve amount as text, stored in slot 1 of option.dat. Load parses it into txtReserve,
        /// and txtReserve_TextChanged rewrites it in {0:F} form whenever the box changes, so the
        /// value saved on close is the last one typed.
        /// </summary>
        String strReserve = "0,00";
        /// <summary>
        /// Country code. SetDatabase overwrites it from the Land column of PM_Einstellungen for
        /// both database types.
        /// </summary>
        String strLand = "D";
        /// <summary>
        /// Currency code written into the Waehrung column of every PM_Kundenkarten row that
        /// btn_Write_Click inserts.
        /// </summary>
        String strWaehrung = "EUR";
        /// <summary>
        /// VAT rate. The 19 holds only until SetDatabase reads PM_Einstellungen.MWSt or the
        /// settings dialog returns a new value; the rate goes into each top-up row and each printed
        /// receipt.
        /// </summary>
        float fMWSt = 19;

        /// <summary>
        /// Every database branch in this class compares this against exactly "Access" or
        /// "SQLServer". An empty value marks a first start in Load; any other value matches no
        /// branch, so no connection is opened or used.
        /// </summary>
        public String strDBType;
        public String strAccessServer;
        /// <summary>
        /// Path of the .mdb file, used as the Data Source in the Jet connection string.
        /// </summary>
        public String strAccessDatenbank;
        /// <summary>
        /// Path of the workgroup system database. It goes into the Access connection string only
        /// when strUseSysDB is "YES".
        /// </summary>
        public String strSystemDB;
        /// <summary>
        /// SQL Server name and database, used only when strDBType is "SQLServer".
        /// </summary>
        public String strSqlServer;
        public String strSqlDatenbank;
        /// <summary>
        /// "trusted" makes SetDatabase add Windows authentication to the SQL Server connection; any
        /// other value makes it prompt for a user and password.
        /// </summary>
        public String strSqlConnectionTyp;
        /// <summary>
        /// Last login name. It is prefilled into each login dialog, replaced by what the user types
        /// there, and persisted in slot 8.
        /// </summary>
        public String strBenutzerName;
        /// <summary>
        /// "YES" makes the Access connection use the workgroup database with a prompted user and
        /// password. After an unreadable option.dat it defaults to "NO".
        /// </summary>
        public String strUseSysDB;
        public String strCompanyName;
        public String strRegistrierungsNr;
        /// <summary>
        /// COM port and firmware file for the serial dialog. They are slots 11 and 12 of option.dat
        /// and are taken back after Form_SeriellKom closes.
        /// </summary>
        public String strComPort;
        public String strFir_File;
        /// <summary>
        /// Compared with "ReadOnly" in Load and with "Limitiert" in txtGuthabenNeu_TextChanged;
        /// null or any other value matches neither.
        /// </summary>
        public String ProgrammUsage;
        /// <summary>
        /// Operator number decoded from the INI serial. It is passed to the card writer and
        /// inserted as BetreiberNr in every PM_Kundenkarten row written here.
        /// </summary>
        uint BetreiberNr;
        /// <summary>
        /// When true, btn_Write_Click refuses to write a customer card with an empty
        /// Schiffskennzeichen. SetDatabase sets it from SK_Eingabe = 1 on Access, and the settings
        /// dialog can change it.
        /// </summary>
        private bool bIsSchiffsKennzeichen = false;

        /// <summary>
        /// Node indices that the report and card panels' GotFocus handlers reselect in treeView1
        /// and treeView2; 0 and 1 are the first and second node.
        /// </summary>
        ushort uSelectedTreeReport = 0;
        ushort uSelectedTreeKarten = 1;

        /// <summary>
        /// One OleDb and one SQL Server connection/adapter pair live as long as the form, and
        /// SetDatabase closes and reopens them. Several handlers (list fills, top-up inserts,
        /// receipt IDs, the settings update) build their OleDbCommand on con directly.
        /// </summary>
        OleDbConnection con = new OleDbConnection();
        OleDbDataAdapter adapter = new OleDbDataAdapter();
        SqlConnection sqlcon = new SqlConnection();
        SqlDataAdapter sqladapter = new SqlDataAdapter();
        /// <summary>
        /// Holds the single PM_Anlagen table that SetTableCommands fills. Tables[0] is the
        /// DataSource of bindingSource_Anlagen, and every adapter Update writes its pending
        /// changes.
        /// </summary>
        DataSet dataSet = new DataSet();

        /// <summary>
        /// Dirty flag for the Anlage panel. Field change handlers set it, the save handlers clear
        /// it, and leaving the panel asks to save while it is true.
        /// </summary>
        bool SaveDataset = false;
        /// <summary>
        /// True after reading a card whose KartenStatus is 2 or 16. btn_Write_Click then asks for
        /// confirmation before topping up, and resets the flag once the user agrees.
        /// </summary>
        bool StatusKarteVerbucht = false;
        /// <summary>
        /// Storno hand-off between a customer card write and StornierenToolStripMenuItem_Click.
        /// KundenKarteWrite receives the array, btn_Write_Click stores the previous balance in slot
        /// 1 and the new PM_KundenKarten ID in slot 2, and a successful storno empties all three.
        /// </summary>
        String[] strStornoData=new String[3];

        /// <summary>
        /// All bits are set until SetDatabase replaces the value, either with USER_RIGHTS from
        /// PM_Rolle after a login or with 0xFF when no login is required.
        /// </summary>
        uint UserRights = 0xFFFFFFFF;

        /// <summary>
        /// Bit flags tested as (UserRights &amp; flag) == 0 to refuse an action. With 0xFF every
        /// flag from 0x01 to 0x80 passes and USER_RIGHT_CUSTCARD_ZERO (0x100) is clear; a role
        /// value of 0x1FF would add it.
        /// </summary>
        const uint USER_RIGHT_OPTIONS = 0x00000001;
        const uint USER_RIGHT_ANLAGE_CHG = 0x00000002;
        const uint USER_RIGHT_ANLAGE_DEL = 0x00000004;
        const uint USER_RIGHT_SERVICE_WR = 0x00000008;
        const uint USER_RIGHT_CUSTOMER_WR = 0x00000010;
        const uint USER_RIGHT_SER_INIT = 0x00000020;
        const uint USER_RIGHT_SER_UPDATE = 0x00000040;
        const uint USER_RIGHT_USER_MAN = 0x00000080;
        /// <summary>
        /// Unlike the other flags, this one restricts. When it is set, btn_Read_Click disables the
        /// amount fields and preset buttons and enables writing at once, so such a user rewrites a
        /// customer card only with the amounts already shown.
        /// </summary>
        const uint USER_RIGHT_CUSTCARD_ZERO = 0x00000100;

        /// <summary>
        /// True when only the fallback reader was detected in Load. It is copied into every card
        /// helper and dialog so they address that reader.
        /// </summary>
        bool CardReaderTyp54 = false;
        #endregion

        #region Init and Deinit
        public Form_Dallefen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Startup order matters here. The INI serial comes first (the program exits on a malformed
        /// one), then option.dat, then either the first-run settings dialog or SetDatabase, and
        /// only after a database is open come the control bindings and reader detection. A failed
        /// SetDatabase returns before the reader is detected and the start state is set.
        /// </summary>
        private void Form_Dallefen_Load(object sender, EventArgs e)
        {
            // Directory of the running executable. The INI file, the default database and the
            // default report folder are all resolved against it.
            System.IO.FileInfo factoryfile = new System.IO.FileInfo(Assembly.GetEntryAssembly().Location);
            strCultureInfo = Thread.CurrentThread.CurrentCulture.Name;
            panel_RepUmsatzZaehler.Visible = true;

            // Start of the current year: adding 1 − DayOfYear days lands on day 1. For example, on
            // day 45 it adds −44 days.
            dateTimePicker1.Value = DateTime.Today.AddDays(DateTime.Today.DayOfYear * -1 + 1);
            dateTimePicker2.Value = DateTime.Today;
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
            radio_Datum.Enabled = false;
            radioGesamt.Enabled = false;
            label2.Enabled = false;

            panel_Kundenkarten.Visible = true;
            panel_Servicekarten.Visible = false;
            // Selecting the node raises treeView2_AfterSelect, whose AnlagenNr query runs before
            // any connection is open; its empty catch absorbs that failure here.
            treeView2.SelectedNode = treeView2.Nodes[0];
            treeView2.Select();
            treeView2.Focus();

            // Reads Firma and Seriennummer from section Einstellungen. A missing file or key
            // yields an empty string, and an empty serial makes DecBetreiberNr throw.
            Form_Dallefen.IniFile INI = new Form_Dallefen.IniFile(factoryfile.DirectoryName + "\\Dallefen3.ini");
            strCompanyName = INI.IniReadValue("Einstellungen", "Firma");
            strRegistrierungsNr = INI.IniReadValue("Einstellungen", "Seriennummer");
            // Only exceptions reach this catch, such as a serial too short for the fixed offsets
            // or a non-digit character. A serial whose checksum does not match returns 0, and
            // startup continues with BetreiberNr 0.
            try
            {
                BetreiberNr = DecBetreiberNr(strRegistrierungsNr);
            }
            catch
            {
                MessageBox.Show("Die Registrierungsnummer ist nicht korrekt!\r\nBitte installieren das Programm neu.", "Registierungsnummer",MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Exit closes the application's forms, and the return keeps the rest of Load from
                // running against an unconfigured form.
                Application.Exit();
                return;
            }

            // Fills the 13 settings fields from option.dat. On a first run or with an unreadable
            // file they come back as defaults, with strDBType empty.
            DeserializeConnect(ref strDokFolder,ref strReserve, ref strDBType, ref strAccessServer, ref strAccessDatenbank, ref strSqlServer, ref strSqlDatenbank, ref strSqlConnectionTyp, ref strBenutzerName, ref strSystemDB, ref strUseSysDB, ref strComPort, ref strFir_File);

            // First start: default to an Access database beside the executable and open the
            // settings dialog with SetupChanged true. When the dialog still reports SetupChanges,
            // it opens the database and adds the control bindings itself.
            if (0 == strDBType.Length)
            {
                strAccessServer = "-";
                strAccessDatenbank = factoryfile.DirectoryName + "\\Dallefen3.mdb";
                strDBType = "Access";
                // OpenDialogEinstellungen returns false only when its final SetDatabase fails. A
                // cancelled dialog returns true and leaves the nav bar enabled without a database.
                if (!OpenDialogEinstellungen(true))
                {
                    c1NavBar1.Enabled = false;
                }
            }
            else
            {
                // Opens the configured database, runs the login and fills dataSet. On failure the
                // nav bar stays disabled and the rest of Load, including card reader detection, is
                // skipped.
                if (!SetDatabase())
                {
                    c1NavBar1.Enabled = false;
                    return;
                }
                // Binding happens after SetDatabase has set bindingSource_Anlagen.DataSource, with
                // formatting enabled so numbers are shown and parsed in the current culture.
                // OpenDialogEinstellungen clears and re-adds the same list, so both places must
                // name the same columns.
                txtAnlagenID.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ID", true));
                txtAnlagenNr.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "AnlagenNr", true));
                txtStandort.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Standort", true));
                txtTyp.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Typ", true));
                checkBox_ZweiTarif.DataBindings.Add(new Binding("Checked", bindingSource_Anlagen, "ZweiTarif", true));
                txtImpulse.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Impulswertigkeit", true));
                txtZStand1.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ZStand1", true));
                txtZStand2.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ZStand2", true));
                txtTarif1.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Tarif1", true));
                txtTarif2.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Tarif2", true));
                txtGrundkosten.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Grundkosten", true));
            }

            // InitCardReader is tried first, and the fallback reader is probed only if it fails;
            // CardReaderTyp54 records which one answered. If neither is found, CardReaderTyp54
            // stays false and the info box says so.
            if (MifareCardRW.InitCardReader())
            {
                txtKartenleserInfo.Text = MifareCardRW.strKartenleser;
                CardReaderTyp54 = false;
            }
            else
            {
                if (formOmnikey.Is_5x22_Present() > 0)
                {
                    txtKartenleserInfo.Text = "Omnikey 5422";
                    CardReaderTyp54 = true;
                }
                else
                {
                    txtKartenleserInfo.Text = "Kartenleser nicht erkannt";
                }
            }


            // Initial card panel state: storno waits for a successful write, save waits for an
            // edit, and the amount fields wait for a card read.
            stornierenToolStripMenuItem.Enabled = false;
            speichernToolStripMenuItem.Enabled = false;
            toolStripSave.Enabled = false;
            checkBox_KarteNeu.Enabled = false;
            txtReserve.Enabled = false;
            btn_Write.Enabled = false;
            txtGuthabenNeu.Enabled = false;
            radioGesamt.Checked = true;
            checkBox_Service_Init.Checked = true;
            checkBox_ZweiTarif.Checked = false;
            // Setting these texts raises their TextChanged handlers, which recompute txtGesamt
            // from both boxes.
            txtGuthabenNeu.Text = String.Format("{0:F}", 0);
            txtGuthaben.Text = String.Format("{0:F}", 0);
            try
            {
                // strReserve may hold text the current culture cannot parse; the fallback shows 0.
                txtReserve.Text = String.Format("{0:F}", System.Convert.ToSingle(strReserve));
            }
            catch
            {
                txtReserve.Text = String.Format("{0:F}", 0);
            }
            // txtTyp holds the Typ of the current bound row. Checking a radio button runs its
            // CheckedChanged handler, which sets the unit labels and the impulse default.
            if (txtTyp.Text == "Wasser")
            {
                radio_Wasser.Checked = true;
            }
            else
            {
                radio_Strom.Checked = true;
            }
            txtGrundkosten.Text = String.Format("{0:F}", 0.00);
            anlagenToolStripMenuItem.Enabled = true;
            kartenToolStripMenuItem.Enabled = false;
            txtAnlagenNr.Focus();

            // ShowDialog is modal: this form is hidden, and the handler waits here until the
            // read-only dialog closes.
            if (ProgrammUsage == "ReadOnly")
            {
                Form_ReadOnly ReadOnlyDlg = new Form_ReadOnly();
                ReadOnlyDlg.CardReaderTyp54 = CardReaderTyp54;
                this.Hide();
                ReadOnlyDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Writes all 13 settings back to option.dat. SerializeConnect opens the file with
        /// FileMode.Open, so a missing file appears here as an error message and does not end the
        /// program with an exception.
        /// </summary>
        private void Form_Dallefen_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                SerializeConnect(strDokFolder,strReserve, strDBType, strAccessServer, strAccessDatenbank, strSqlServer, strSqlDatenbank, strSqlConnectionTyp, strBenutzerName,strSystemDB, strUseSysDB, strComPort, strFir_File);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Allgemeiner Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Treeview Events
        /// <summary>
        /// Report tree. The Anlagen report has no date filter, so the date controls are disabled;
        /// the Umsatz report enables them. The chosen index is kept in uSelectedTreeReport for
        /// GotFocus and for after a report is shown.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeView1.Nodes["TreeAnlagen"].IsSelected)
            {
                panel_RepUmsatzZaehler.Visible = true;
                uSelectedTreeReport = 0;
                bnt_ShowReport.Visible = true;
                bnt_ShowReport.Enabled = true;

                radio_Datum.Enabled = false;
                radioGesamt.Enabled = false;
                label2.Enabled = false;
                return;
            }

            if (treeView1.Nodes["TreeUmsatz"].IsSelected)
            {
                panel_RepUmsatzZaehler.Visible = true;
                uSelectedTreeReport = 1;
                bnt_ShowReport.Visible = true;
                bnt_ShowReport.Enabled = true;

                radio_Datum.Enabled = true;
                radioGesamt.Enabled = true;
                label2.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// Switches between the customer and service panels and refills comboBox_AnlagenNr from
        /// PM_Anlagen. TreeNodeCollection looks keys up without regard to case, so
        /// "Tab_Servicekarten" finds the node named "Tab_ServiceKarten".
        /// </summary>
        private void treeView2_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeView2.Nodes["Tab_Kundenkarten"].IsSelected)
            {
                txtInfo.Clear();
                panel_Kundenkarten.Visible = true;
                panel_Servicekarten.Visible = false;
                // On the customer panel, writing stays disabled until an amount is entered after a
                // read; the service panel allows writing at once.
                btn_Write.Enabled = false;
                uSelectedTreeReport = 0;

                radioButton10.Enabled = false;
                radioButton25.Enabled = false;
                radioButton50.Enabled = false;
            }
            else if (treeView2.Nodes["Tab_Servicekarten"].IsSelected)
            {
                txtInfo.Clear();
                panel_Kundenkarten.Visible = false;
                panel_Servicekarten.Visible = true;
                btn_Write.Enabled = true;
                uSelectedTreeReport = 1;
            }

            // The list is cleared before the query, so a failing query leaves it empty. The empty
            // catch hides that failure here, while treeView2_NodeMouseClick reports it.
            comboBox_AnlagenNr.Items.Clear();
            try
            {
                // Uses the OleDb connection; the reader is closed before any other command runs on
                // con.
                OleDbCommand command = new OleDbCommand("Select AnlagenNr from PM_Anlagen", con);
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    comboBox_AnlagenNr.Items.Add(reader[0].ToString());
                }
                reader.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mouse-click counterpart of AfterSelect. It shows the panel for whichever node IsSelected
        /// reports and, for the service node, reloads the list and reports a missing PM_Anlagen
        /// table.
        /// </summary>
        private void treeView2_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (treeView2.Nodes["Tab_Kundenkarten"].IsSelected)
            {
                txtInfo.Clear();
                panel_Kundenkarten.Visible = true;
                panel_Servicekarten.Visible = false;
                btn_Write.Enabled = false;
                return;
            }
            if (treeView2.Nodes["Tab_Servicekarten"].IsSelected)
            {
                txtInfo.Clear();
                panel_Kundenkarten.Visible = false;
                panel_Servicekarten.Visible = true;
                btn_Write.Enabled = true;
                comboBox_AnlagenNr.Items.Clear();

                try
                {
                    OleDbCommand command = new OleDbCommand("Select AnlagenNr from PM_Anlagen", con);
                    OleDbDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        comboBox_AnlagenNr.Items.Add(reader[0].ToString());
                    }
                    reader.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Anlagen konnte nicht gefunden werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
        }
        #endregion

        #region Panel Events
        /// <summary>
        /// Restores the stored report node. Assigning SelectedNode can raise treeView1_AfterSelect,
        /// which sets the date controls for that node.
        /// </summary>
        private void c1NavBarPanel_Report_GotFocus(object sender, EventArgs e)
        {
            treeView1.SelectedNode = treeView1.Nodes[uSelectedTreeReport];
            treeView1.Select();
            treeView1.Focus();
        }

        /// <summary>
        /// Restores the stored card node. Assigning SelectedNode can raise treeView2_AfterSelect,
        /// which switches panels and reloads the AnlagenNr list.
        /// </summary>
        private void c1NavBarPanel_Karten_GotFocus(object sender, EventArgs e)
        {
            treeView2.SelectedNode = treeView2.Nodes[uSelectedTreeKarten];
            treeView2.Select();
            treeView2.Focus();
        }
        #endregion

        #region Menu Karte
        /// <summary>
        /// Card return. It reads the card, refuses service cards, shows balance, ring data and
        /// status, and after confirmation erases the card, books the total as a negative
        /// PM_KundenKarten row and prints a return receipt. The booking and receipt run even when
        /// erasing reports failure; only a warning is shown first.
        /// </summary>
        private void KundenkarteRückgabeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MifareKarte_Lesen cardreader = new MifareKarte_Lesen();
            cardreader.MifareCardRW = MifareCardRW;
            cardreader.CardReaderTyp54 = CardReaderTyp54;
            cardreader.strDBType = strDBType;
            cardreader.con = con;
            cardreader.sqlcon = sqlcon;


            // Karte_Lesen fills the helper's properties. A false result ends the handler with
            // nothing changed.
            if (cardreader.Karte_Lesen(ref progressBarKarten))
            {
                // Betriebsart 0 shows no date, but the balance and reserve below are still taken
                // from the card; btn_Read_Click shows zeros in that case.
                if (cardreader.Betriebsart == 0)
                {
                    txtDatum.Text = "";
                }
                else
                {
                    txtDatum.Text = cardreader.Datum;
                }
                txtGuthaben.Text = String.Format("{0:N}", cardreader.Guthaben);
                txtReserve.Text = String.Format("{0:N}", cardreader.Reserve);
                txtInfo.Clear();
                // Bit 0x01 of KartenTyp marks a service card; the same bit selects the service
                // panel in btn_Read_Click.
                if ((cardreader.KartenTyp & 0x01) == 0x01)
                {
                    MessageBox.Show("Rückgabe Funktion bei Servicekarten nicht möglich.", "Servicekarte", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                panel_Kundenkarten.Visible = true;
                panel_Servicekarten.Visible = false;
                btn_Write.Enabled = false;
                treeView2.SelectedNode = treeView2.Nodes[0];
                treeView2.Select();
                treeView2.Focus();

                // Ringdaten_Lesen fills up to 14 lines. The loop stops at the first null entry, so
                // fewer lines are shown when the card holds fewer.
                String[] RingdatenInfo = new String[14];
                cardreader.Ringdaten_Lesen(ref progressBarKarten, ref RingdatenInfo);
                txtInfo.Clear();
                txtInfo.ForeColor = Color.Black;
                for (int k = 0; k < 14; k++)
                {
                    if (RingdatenInfo[k] == null)
                    {
                        break;
                    }
                    txtInfo.Text += RingdatenInfo[k] + "\r\n";
                }
                // Status codes are 0 new, 2 booked in, and 16 booking-out not finished. Other
                // values leave the status box unchanged.
                switch (cardreader.KartenStatus)
                {
                    case 0:
                        txtStatusKarte.Text = "Neu";
                        txtStatusKarte.ForeColor = Color.Green;
                        break;
                    case 2:
                        txtStatusKarte.Text = "Eingebucht";
                        txtStatusKarte.ForeColor = Color.Red;
                        break;
                    case 16:
                        txtStatusKarte.Text = "Ausbuchung nicht abgeschlossen";
                        txtStatusKarte.ForeColor = Color.Red;
                        break;
                    default:
                        break;
                }
                txtGuthabenNeu.Enabled = true;
                txtReserve.Enabled = true;
                checkBox_KarteNeu.Enabled = true;
                progressBarKarten.Value = 0;

                if (MessageBox.Show("Sollen alle Daten auf der Kundenkarte gelöscht\r\nund der Guthabenbetrag ausgezahlt werden?", "Karten Rückgabe", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    MifareKarte_Schreiben cardprogrammer = new MifareKarte_Schreiben();
                    cardprogrammer.MifareCardRW = MifareCardRW;
                    cardprogrammer.CardReaderTyp54 = CardReaderTyp54;
                    // Erasing is attempted before the booking. A false result only warns, and the
                    // return is still booked and printed.
                    if (!cardprogrammer.KarteLoeschen(ref progressBarKarten))
                    {
                        MessageBox.Show("Karte konnte nicht gelöscht werden!", "Karte löschen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    progressBarKarten.Value = 0;

                    // The amount is txtGesamt negated and formatted with {1:F} in the current
                    // culture; for example, 23,50 under a German culture becomes '-23,50'.
                    // BetreiberNr goes in as digits and the Windows user name as a parameter.
                    OleDbCommand KundenCommand = new OleDbCommand(String.Format("Insert into PM_Kundenkarten (BetreiberNr,Guthaben,Benutzer,Memorandum) Values ({0:D},'{1:F}',@Benutzer,'Karten-Rückgabe');", BetreiberNr, System.Convert.ToSingle(txtGesamt.Text) * -1), con);
                    KundenCommand.Parameters.AddWithValue("@Benutzer", Environment.UserName);
                    KundenCommand.ExecuteNonQuery();
                    KundenCommand.Parameters.Clear();
                    Drucken Print = new Drucken();
                    // Last() picks the KundenKartenID of the last row Access returns, which is
                    // expected to be the one just inserted. ToUInt16 throws for an ID above 65535.
                    KundenCommand.CommandText = "SELECT Last(PM_KundenKarten.KundenKartenID) AS LastKKID FROM PM_KundenKarten;";
                    OleDbDataReader reader = KundenCommand.ExecuteReader();
                    reader.Read();
                    Print.BelegNr = System.Convert.ToUInt16(reader[0].ToString());
                    reader.Close();
                    Print.Guthaben = System.Convert.ToSingle(txtGesamt.Text);
                    Print.MWSt = fMWSt;
                    Print.SchiffsKennzeichen = txtSchiffskennzeichen.Text;

                    String Report;
                    // An empty strDokFolder selects Formulare beside the executable. Otherwise the
                    // file name is appended, and a doubled backslash from a folder ending in one
                    // is reduced to one.
                    if (strDokFolder.Length == 0)
                    {
                        System.IO.FileInfo factoryfile = new System.IO.FileInfo(Assembly.GetEntryAssembly().Location);
                        Report = factoryfile.DirectoryName + "\\Formulare\\Quittung_Rueckgabe.rpt";
                    }
                    else
                    {
                        Report = strDokFolder + "\\Quittung_Rueckgabe.rpt";
                        Report = Report.Replace("\\\\", "\\");
                    }
                    Print.PrintReceipt(Report);
                }
            }
        }

        /// <summary>
        /// Erases all card data after confirmation. The read and write buttons are disabled during
        /// the erase, and the write button gets its earlier state back; amounts, status and
        /// StatusKarteVerbucht are reset whether or not the erase succeeded.
        /// </summary>
        private void KartenLöschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MifareKarte_Schreiben cardprogrammer = new MifareKarte_Schreiben();
            cardprogrammer.MifareCardRW = MifareCardRW;
            cardprogrammer.CardReaderTyp54 = CardReaderTyp54;

            txtInfo.Clear();
            if (MessageBox.Show("Alle Daten auf der Karte endgültig löschen?","Karte schreiben",MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
            {
                bool ButtonState = btn_Write.Enabled;
                btn_Write.Enabled = false;
                btn_Read.Enabled = false;

                if (cardprogrammer.KarteLoeschen(ref progressBarKarten))
                {
                    MessageBox.Show("Karte wurde erfolgreich gelöscht.", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                progressBarKarten.Value = 0;
                btn_Read.Enabled = true;
                btn_Write.Enabled = ButtonState;
                txtGuthaben.Text = "0,00";
                txtGuthabenNeu.Text = "0,00";
                txtGesamt.Text = "0,00";
                txtStatusKarte.Text = "";
                StatusKarteVerbucht = false;
                radioButton10.Checked = false;
                radioButton25.Checked = false;
                radioButton50.Checked = false;
            }
        }

        /// <summary>
        /// Undoes the last customer card write through KarteStornieren using strStornoData. On
        /// success the card balance box shows slot 1, the slots are emptied, and the menu item is
        /// disabled until the next successful write.
        /// </summary>
        private void StornierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MifareKarte_Schreiben cardprogrammer = new MifareKarte_Schreiben();
            cardprogrammer.con = con;
            cardprogrammer.sqlcon = sqlcon;
            cardprogrammer.MifareCardRW = MifareCardRW;
            cardprogrammer.CardReaderTyp54 = CardReaderTyp54;

            if (cardprogrammer.KarteStornieren(ref strStornoData))
            {
                stornierenToolStripMenuItem.Enabled = false;
                txtGuthaben.Text = strStornoData[1];
                txtGuthabenNeu.Text = "0,00";
                strStornoData[0] = "";
                strStornoData[1] = "";
                strStornoData[2] = "";
                StatusKarteVerbucht = false;
            }
        }
        #endregion

        #region Menu Extras
        /// <summary>
        /// Requires USER_RIGHT_OPTIONS. A false result from the dialog means the database could not
        /// be reopened, so the nav bar is disabled; any other outcome re-enables it.
        /// </summary>
        private void einstellungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_OPTIONS) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!OpenDialogEinstellungen(false))
            {
                c1NavBar1.Enabled = false;
                return;
            }
            c1NavBar1.Enabled = true;
        }

        /// <summary>
        /// Starts the help file beside the executable through its shell association; any start
        /// failure shows a message.
        /// </summary>
        private void hilfeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process hilfedatei = new System.Diagnostics.Process();
            String strHilfe;
            System.IO.FileInfo factoryfile = new System.IO.FileInfo(Assembly.GetEntryAssembly().Location);
            strHilfe = factoryfile.DirectoryName + "\\dallefen3.chm";
            try
            {
                hilfedatei.EnableRaisingEvents = false;
                hilfedatei.StartInfo.FileName = strHilfe;
                hilfedatei.Start();
            }
            catch
            {
                MessageBox.Show("Die Hilfedatei konnte nicht geladen werden!", "Dallefen Hilfe", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_About AboutDialog = new Form_About();

            // Shows the company name and registration number read from the INI in Load.
            AboutDialog.strCompanyName = strCompanyName;
            AboutDialog.strRegistrierungsNr = strRegistrierungsNr;
            AboutDialog.ShowDialog();
        }
            
        /// <summary>
        /// Runs every 500 ms (timer1 in InitializeComponent). A card counts as present if
        /// MifareConnectToCard succeeds or, with CardReaderTyp54, the fallback reader reports
        /// CardStatus 0x01. When no card is present the card panel is cleared and writing disabled,
        /// so removing the card discards any amount typed but not yet written.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            bool CardInSlot = false;
            if (MifareCardRW.MifareConnectToCard())
            {
                CardInSlot = true;
            }
            if (CardReaderTyp54)
            {
                formOmnikey.IsCardInSlot();
                if (formOmnikey.CardStatus == 0x01)
                {
                    CardInSlot = true;
                }
            }

            if (CardInSlot)
            {
                pictureBox1.Visible = true;
                btn_Read.Enabled = true;
            }
            else
            {
                pictureBox1.Visible = false;
                btn_Read.Enabled = false;
                btn_Write.Enabled = false;
                txtGuthabenNeu.Enabled = false;
                txtGuthaben.Text = "0,00";
                txtGuthabenNeu.Text = "0,00";
                txtGesamt.Text = "0,00";
                txtStatusKarte.Text = "";
                txtInfo.Clear();
                radioButton10.Checked = false;
                radioButton25.Checked = false;
                radioButton50.Checked = false;
            }
        }

        /// <summary>
        /// Hands the current Anlage to the serial dialog. The row matching txtAnlagenNr supplies
        /// ID, type, impulses, counter and tariff, converted from their text form. A missing row
        /// makes the reader access throw, which leads to the table-not-found message and skips the
        /// dialog. After the dialog closes, its COM port and firmware file are kept so FormClosed
        /// persists them.
        /// </summary>
        private void serielleKommunikationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_SeriellKom dlgSeriellKommunikation = new Form_SeriellKom();
            
            dlgSeriellKommunikation.Comm.Impulse = 0;
            dlgSeriellKommunikation.Comm.Tarif = 0;
            dlgSeriellKommunikation.Comm.ZStand = 0;
            dlgSeriellKommunikation.BetreiberNr=BetreiberNr;
            dlgSeriellKommunikation.Comm.AnlagenNr = txtAnlagenNr.Text;
            dlgSeriellKommunikation.Comm.ComPort = strComPort;
            dlgSeriellKommunikation.Fir_File = strFir_File;
            dlgSeriellKommunikation.UserRights = UserRights;
            try
            {
                OleDbCommand commandAnlage =
                    new OleDbCommand("Select ID,Typ,Impulswertigkeit,ZStand1,Tarif1 from PM_Anlagen Where AnlagenNr Like @AnlagenNr", con);
                commandAnlage.Parameters.AddWithValue("@AnlagenNr", txtAnlagenNr.Text);
                OleDbDataReader readerAnlage = commandAnlage.ExecuteReader();
                readerAnlage.Read();
                dlgSeriellKommunikation.Comm.AnlagenID = Convert.ToUInt16(readerAnlage[0].ToString());
                dlgSeriellKommunikation.Comm.AnlagenTyp = readerAnlage[1].ToString();
                dlgSeriellKommunikation.Comm.Impulse = Convert.ToUInt16(readerAnlage[2].ToString());
                dlgSeriellKommunikation.Comm.ZStand = Convert.ToSingle(readerAnlage[3].ToString());
                dlgSeriellKommunikation.Comm.Tarif = Convert.ToSingle(readerAnlage[4].ToString());
                readerAnlage.Close();
            }
            catch
            {
                MessageBox.Show("Tabelle PM_Anlagen konnte nicht gefunden werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            dlgSeriellKommunikation.ShowDialog();
            strComPort = dlgSeriellKommunikation.Comm.ComPort;
            strFir_File = dlgSeriellKommunikation.Fir_File;
        }
        /// <summary>
        /// Opens the data card dialog with both connections; strDBType is passed as "Access"
        /// whatever the configured type.
        /// </summary>
        private void anlageDatenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_Datalogger AnlagenDatenDialog = new Form_Datalogger();
            AnlagenDatenDialog.strDBType = "Access";
            AnlagenDatenDialog.con = con;
            AnlagenDatenDialog.sqlcon = sqlcon;
            AnlagenDatenDialog.CardReaderTyp54 = CardReaderTyp54;
            AnlagenDatenDialog.ShowDialog();
        }
        private void benutzergruppenVerwaltenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Group and user management both require USER_RIGHT_USER_MAN.
            if ((UserRights & USER_RIGHT_USER_MAN) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Form_Gruppe GruppenDialog = new Form_Gruppe();
            GruppenDialog.con = con;
            GruppenDialog.sqlcon = sqlcon;
            GruppenDialog.ShowDialog();
        }
        private void benutzerVerwaltenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_USER_MAN) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            Form_Benutzer BenutzerDialog = new Form_Benutzer();
            BenutzerDialog.con = con;
            BenutzerDialog.sqlcon = sqlcon;
            BenutzerDialog.ShowDialog();
        }
        /// <summary>
        /// Password change for the logged-in name; no rights bit is checked.
        /// </summary>
        private void kennwortÄndernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form_Kennwort ChgPassword = new Form_Kennwort();
            ChgPassword.con = con;
            ChgPassword.sqlcon = sqlcon;
            ChgPassword.strBenutzer = strBenutzerName;
            ChgPassword.ShowDialog();
        }

        #endregion

        #region Anlagen Daten
        /// <summary>
        /// BindingNavigator's DeleteItem is toolStripButton2, and the navigator hooks that button
        /// before InitializeComponent attaches this handler, so the current row is already removed
        /// when this runs. Without USER_RIGHT_ANLAGE_DEL, RejectChanges brings the row back;
        /// otherwise the deletion is written through the adapter for strDBType and accepted.
        /// </summary>
        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_DEL) == 0x00000000)
            {
                dataSet.RejectChanges();
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            // Validate and EndEdit push any pending control edit into the row before Update, so
            // that edit is sent together with the deletion.
            this.Validate();
            bindingSource_Anlagen.EndEdit();
            if (strDBType == "Access")
            {
                adapter.Update(dataSet);
            }
            else if (strDBType == "SQLServer")
            {
                sqladapter.Update(dataSet);
            }
            dataSet.AcceptChanges();
            
        }

        /// <summary>
        /// Menu deletion. Unlike the navigator button, this handler removes the current row itself.
        /// On a failed Update, RejectChanges restores the row and every other pending change in
        /// dataSet.
        /// </summary>
        private void löschenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_DEL) == 0x00000000)
            {
                dataSet.RejectChanges();
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            try
            {
                bindingSource_Anlagen.RemoveCurrent();
                this.Validate();
                bindingSource_Anlagen.EndEdit();
                if (strDBType == "Access")
                {
                    adapter.Update(dataSet);
                }
                else if (strDBType == "SQLServer")
                {
                    sqladapter.Update(dataSet);
                }
                dataSet.AcceptChanges();
            }
            catch (Exception ex)
            {
                dataSet.RejectChanges();
                MessageBox.Show("Die Anlage konnte nicht gelöscht werden!\r\n" + ex.Message, "Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Both save entry points need USER_RIGHT_ANLAGE_CHG. After SaveAnlageData the dirty flag
        /// and save buttons are cleared, even when saving showed an error.
        /// </summary>
        private void bindingNavigatorSaveItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_CHG) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SaveAnlageData();
            SaveDataset = false;
            toolStripSave.Enabled = false;
            speichernToolStripMenuItem.Enabled = false;
        }
        private void speichernToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_CHG) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SaveAnlageData();
            SaveDataset = false;
            toolStripSave.Enabled = false;
            speichernToolStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// toolStripNew is the navigator's AddNewItem, and the navigator's own AddNew has already
        /// added the row when this runs. This handler only moves to the row and fills defaults: 500
        /// impulses, zero tariffs and counters, type Strom.
        /// </summary>
        private void bindingNavigatorNewItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_CHG) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            bindingSource_Anlagen.MoveLast();
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
            toolStripNew.Enabled = false;
            neuToolStripMenuItem.Enabled = false;
            txtImpulse.Text = "500";
            txtTarif1.Text = "0,00";
            txtTarif2.Text = "0,00";
            txtGrundkosten.Text = "0,00";
            txtZStand1.Text = "0000000,00";
            txtZStand2.Text = "0000000,00";
            txtTyp.Text = "Strom";
            checkBox_ZweiTarif.Checked = false;
            radio_Strom.Checked = true;
            radio_Wasser.Checked = false;
            txtAnlagenNr.Enabled = true;
            txtStandort.Enabled = true;
            txtTarif1.Enabled = true;
            txtZStand1.Enabled = true;
            txtAnlagenNr.Focus();
        }
        /// <summary>
        /// Menu variant of adding a record. It calls AddNew itself, then sets the same defaults as
        /// the navigator button and also enables txtImpulse.
        /// </summary>
        private void neuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_CHG) == 0x00000000)
            {
                MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            bindingSource_Anlagen.AddNew();
            bindingSource_Anlagen.MoveLast();
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
            toolStripNew.Enabled = false;
            neuToolStripMenuItem.Enabled = false;
            txtImpulse.Text = "500";
            txtTarif1.Text = "0,00";
            txtTarif2.Text = "0,00";
            txtGrundkosten.Text = "0,00";
            txtZStand1.Text = "0000000,00";
            txtZStand2.Text = "0000000,00";
            txtTyp.Text = "Strom";
            checkBox_ZweiTarif.Checked = false;
            radio_Strom.Checked = true;
            radio_Wasser.Checked = false;
            txtAnlagenNr.Enabled = true;
            txtStandort.Enabled = true;
            txtTarif1.Enabled = true;
            txtZStand1.Enabled = true;
            txtImpulse.Enabled = true;
            txtAnlagenNr.Focus();
        }

        /// <summary>
        /// Entering the panel starts clean: earlier edits, including TextChanged noise from binding
        /// updates, are no longer tracked.
        /// </summary>
        private void c1NavBarPanel_Anlage_Enter(object sender, EventArgs e)
        {
            SaveDataset = false;
            toolStripSave.Enabled = false;
            speichernToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Leaving the panel offers to save unsaved edits, but only for users with
        /// USER_RIGHT_ANLAGE_CHG. The flag is cleared before the question, so the prompt appears
        /// once per set of edits.
        /// </summary>
        private void c1NavBarPanel_Anlage_Leave(object sender, EventArgs e)
        {
            if ((UserRights & USER_RIGHT_ANLAGE_CHG) == 0x00000000)
            {
                return;
            }
            if (SaveDataset)
            {
                SaveDataset = false;
                if (MessageBox.Show("Änderungen speichern?", "Anlage speichern", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveAnlageData();
                }
            }
            toolStripSave.Enabled = false;
            speichernToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Panel IDs come from InitializeComponent: 1 Karten, 2 Berichte, 3 Anlagen. Only the
        /// matching top menu stays enabled, and the Berichte panel disables both.
        /// </summary>
        private void c1NavBar1_SelectedPanelChanged(object sender, EventArgs e)
        {
            if (c1NavBar1.SelectedButton.ID == 3)
            {
                anlagenToolStripMenuItem.Enabled = true;
                kartenToolStripMenuItem.Enabled = false;
            }
            if (c1NavBar1.SelectedButton.ID == 2)
            {
                anlagenToolStripMenuItem.Enabled = false;
                kartenToolStripMenuItem.Enabled = false;
            }
            if (c1NavBar1.SelectedButton.ID == 1)
            {
                anlagenToolStripMenuItem.Enabled = false;
                kartenToolStripMenuItem.Enabled = true;
            }
        }

        /// <summary>
        /// Runs when the current row changes. Wasser fixes impulses at 100 and disables the reserve
        /// box; Strom fixes them at 500 and enables it; any other Typ changes nothing. The impulse
        /// box is bound, so this text can reach the row on the next save.
        /// </summary>
        private void bindingSource_Anlagen_CurrentChanged(object sender, EventArgs e)
        {
            if (txtTyp.Text == "Wasser")
            {
                
                radio_Wasser.Checked = true;
                txtReserve.Enabled = false;
                txtImpulse.Text = "100";
                txtImpulse.Enabled = false;
            }
            else if (txtTyp.Text == "Strom")
            {
                radio_Strom.Checked = true;
                txtReserve.Enabled = true;
                txtImpulse.Enabled = false;
                txtImpulse.Text = "500";
            }
        }

        /// <summary>
        /// Switching type sets Typ and the unit labels. Both radio handlers run on a switch, one
        /// for the checked button and one for the unchecked button, and each marks the record
        /// dirty.
        /// </summary>
        private void radio_Strom_CheckedChanged(object sender, EventArgs e)
        {
            if (radio_Strom.Checked)
            {
                txtTyp.Text = "Strom";
                label12.Text = "Impulse / kWh";
                txtImpulse.Text = "500";
                lbl_EinhZStand2.Text = "kWh";
                label35.Text = "kWh";
                label16.Text = "€ / kWh";
                lbl_EinhTarif2.Text = "€ / kWh";
            }
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void radio_Wasser_CheckedChanged(object sender, EventArgs e)
        {
            if (radio_Wasser.Checked)
            {
                txtTyp.Text = "Wasser";
                label12.Text = "Impulse / m³";
                txtImpulse.Text = "100";
                lbl_EinhZStand2.Text = "m³";
                label35.Text = "m³";
                label16.Text = "€ / m³";
                lbl_EinhTarif2.Text = "€ / m³";
            }
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Each bound field's change marks the record dirty and enables saving. Binding updates
        /// during navigation set the text too and so also raise these handlers.
        /// </summary>
        private void txtAnlagenNr_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtStandort_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void comboBox_Impulse_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtZStand1_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtZStand2_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtTarif1_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtTarif2_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        private void txtGrundkosten_TextChanged(object sender, EventArgs e)
        {
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;
        }
        #endregion

        /// <summary>
        /// Reads the presented card and fills the card panel. The card type comes from KartenTyp
        /// bits: 0x01 marks a service card, whose bits 0x02 init, 0x20 tariff change and 0x80
        /// firmware update set the checkboxes; otherwise it is a customer card. CardSelect 6 offers
        /// the data card dialog instead. KartenStatus sets the status box and StatusKarteVerbucht
        /// for btn_Write_Click.
        /// </summary>
        private void btn_Read_Click(object sender, EventArgs e)
        {
            MifareKarte_Lesen cardreader = new MifareKarte_Lesen();
            cardreader.strDBType = strDBType;
            cardreader.con = con;
            cardreader.sqlcon = sqlcon;

            cardreader.MifareCardRW = MifareCardRW;
            cardreader.CardReaderTyp54 = CardReaderTyp54;

            // Fields are cleared first, so a failed read leaves zeros rather than the previous
            // card's values.
            txtGuthaben.Text = "0,00";
            txtGuthabenNeu.Text = "0,00";
            txtGesamt.Text = "0,00";
            txtStatusKarte.Text = "";
            radioButton10.Checked = false;
            radioButton25.Checked = false;
            radioButton50.Checked = false;
            txtSchiffskennzeichen.Enabled = false;

            if (cardreader.Karte_Lesen(ref progressBarKarten))
            {
                // Betriebsart 0 shows zero balance and reserve and no date.
                if (cardreader.Betriebsart == 0)
                {
                    txtDatum.Text = "";
                    txtGuthaben.Text = String.Format("{0:N}", 0);
                    txtReserve.Text = String.Format("{0:N}", 0);
                }
                else
                {
                    txtDatum.Text = cardreader.Datum;
                    txtGuthaben.Text = String.Format("{0:N}", cardreader.Guthaben);
                    txtReserve.Text = String.Format("{0:N}", cardreader.Reserve);
                }
                txtInfo.Clear();
                txtInfo.ForeColor = Color.Black;

                // CardSelect 6 is handled as a data card. Accepting opens the data card dialog and
                // returns before any panel or status update; declining continues as a normal card.
                if (cardreader.CardSelect == 6)
                {
                    if (DialogResult.Yes == MessageBox.Show("Diese Karte ist eine Datenkarte.\r\nDaten der Karte auslesen?", "Karte lesen", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                    {
                        Form_Datalogger AnlagenDatenDialog = new Form_Datalogger();
                        AnlagenDatenDialog.strDBType = "Access";
                        AnlagenDatenDialog.con = con;
                        AnlagenDatenDialog.sqlcon = sqlcon;
                        AnlagenDatenDialog.CardReaderTyp54 = CardReaderTyp54;
                        AnlagenDatenDialog.ShowDialog();
                        return;
                    }
                }

                // Service card: the checkboxes mirror the card's flag bits. For example, KartenTyp
                // 0x23 has 0x01, 0x02 and 0x20 set, so Initialisieren and Tarifänderung are
                // checked and Firmware Update is not.
                if ((cardreader.KartenTyp & 0x01) == 0x01)
                {
                    panel_Kundenkarten.Visible = false;
                    panel_Servicekarten.Visible = true;
                    btn_Write.Enabled = true;
                    if ((cardreader.KartenTyp & 0x02) == 0x02)
                    {
                        checkBox_Service_Init.Checked = true;
                    }
                    else
                    {
                        checkBox_Service_Init.Checked = false;
                    }
                    if ((cardreader.KartenTyp & 0x20) == 0x20)
                    {
                        checkBox_TarifAnderung.Checked = true;
                    }
                    else
                    {
                        checkBox_TarifAnderung.Checked = false;
                    }
                    if ((cardreader.KartenTyp & 0x80) == 0x80)
                    {
                        checkBox_Service_Upd.Checked = true;
                    }
                    else
                    {
                        checkBox_Service_Upd.Checked = false;
                    }

                    treeView2.SelectedNode = treeView2.Nodes[1];
                    treeView2.Select();
                    treeView2.Focus();

                    
                    try
                    {
                        // Looks up the type of the AnlagenNr stored on the card to pick the unit;
                        // a null number is sent as an empty string.
                        OleDbCommand commandAnlage = new OleDbCommand("Select Typ from PM_Anlagen where AnlagenNr Like @AnlagenNr", con);
                        commandAnlage.Parameters.AddWithValue("@AnlagenNr", cardreader.AnlagenNr ?? "");
                        OleDbDataReader readerAnlage = commandAnlage.ExecuteReader();
                        if (readerAnlage.Read())
                        {
                            String EinheitString = "kWh";
                            if (readerAnlage[0].ToString() == "Wasser")
                            {
                                EinheitString = "m³";
                                // For water, the card counters are divided by 10 before display;
                                // for example, 12340 becomes 1234, shown as 1234,00 in a German UI
                                // culture.
                                cardreader.ZStand1 /= 10;
                                cardreader.ZStand2 /= 10;
                            }
                            comboBox_AnlagenNr.Text = cardreader.AnlagenNr;
                            txtInfo.Text = "Impulse:\t" + cardreader.Impulse.ToString() + " Imp/" + EinheitString + "\r\n";
                            // F2 and F4 use InstalledUICulture, not the thread culture, so the
                            // decimal separator follows the installed UI language.
                            txtInfo.Text += "ZStand:\t\t" + cardreader.ZStand1.ToString("F2",System.Globalization.CultureInfo.InstalledUICulture) + " " + EinheitString + "\r\n";
                            txtInfo.Text += "Tarif:\t\t" + cardreader.Tarif1.ToString("F4", System.Globalization.CultureInfo.InstalledUICulture) + " €/" + EinheitString + "\r\n";
                        }
                        else
                        {
                            // An unknown number matters only for cards that will initialise or
                            // change tariffs, so the warning is shown only then.
                            if (((cardreader.KartenTyp & 0x02) == 0x02)||((cardreader.KartenTyp & 0x20) == 0x20))
                            {
                                MessageBox.Show("Die AnlagenNummer ist nicht in der Datenbank.", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        readerAnlage.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Tabelle PM_Anlagen konnte nicht gefunden werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        progressBarKarten.Value = 0;
                        return;
                    }
                }
                else
                {
                    panel_Kundenkarten.Visible = true;
                    panel_Servicekarten.Visible = false;
                    txtSchiffskennzeichen.Enabled = true;
                    txtSchiffskennzeichen.Text = cardreader.Schiffskennzeichen;
                    // With USER_RIGHT_CUSTCARD_ZERO the presets are locked and writing is enabled
                    // at once; otherwise writing waits until an amount is entered.
                    if ((UserRights & USER_RIGHT_CUSTCARD_ZERO) == USER_RIGHT_CUSTCARD_ZERO)
                    {
                        radioButton10.Enabled = false;
                        radioButton25.Enabled = false;
                        radioButton50.Enabled = false;
                        btn_Write.Enabled = true;
                    }
                    else
                    {
                        btn_Write.Enabled = false;
                        radioButton10.Enabled = true;
                        radioButton25.Enabled = true;
                        radioButton50.Enabled = true;
                        // The presets were unchecked at the start of this handler, so these
                        // branches set no amount after a fresh read.
                        if (radioButton10.Checked)
                        {
                            txtGuthabenNeu.Text = "10,00";
                        }
                        if (radioButton25.Checked)
                        {
                            txtGuthabenNeu.Text = "25,00";
                        }
                        if (radioButton50.Checked)
                        {
                            txtGuthabenNeu.Text = "50,00";
                        }
                    }
                    treeView2.SelectedNode = treeView2.Nodes[0];
                    treeView2.Select();
                    treeView2.Focus();

                    String[] RingdatenInfo = new String[14];
                    cardreader.Ringdaten_Lesen(ref progressBarKarten, ref RingdatenInfo);
                    txtInfo.Clear();
                    for (int k = 0; k < 14; k++)
                    {
                        if (RingdatenInfo[k] == null)
                        {
                            break;
                        }
                        txtInfo.Text += RingdatenInfo[k] + "\r\n";
                    }
                }
                // Status 2 and 16 both mark the card as booked. Values other than 0, 2 and 16
                // leave StatusKarteVerbucht as it was before this read.
                switch (cardreader.KartenStatus)
                {
                    case 0:
                        txtStatusKarte.Text = "Neu";
                        txtStatusKarte.ForeColor = Color.Green;
                        StatusKarteVerbucht = false;
                        break;
                    case 2:
                        txtStatusKarte.Text = "Eingebucht";
                        txtStatusKarte.ForeColor = Color.Red;
                        StatusKarteVerbucht = true;
                        break;
                    case 16:
                        txtStatusKarte.Text = "Ausbuchung nicht abgeschlossen";
                        txtStatusKarte.ForeColor = Color.Red;
                        StatusKarteVerbucht = true;
                        break;
                    default:
                        break;
                }
            }

            // Runs even after a failed read: the amount fields follow the CUSTCARD_ZERO right, and
            // the history checkbox is enabled.
            if ((UserRights & USER_RIGHT_CUSTCARD_ZERO) == USER_RIGHT_CUSTCARD_ZERO)
            {
                txtReserve.Enabled = false;
                txtGuthabenNeu.Enabled = false;
            }
            else
            {
                txtReserve.Enabled = true;
                txtGuthabenNeu.Enabled = true;
            }
            checkBox_KarteNeu.Enabled = true;
            progressBarKarten.Value = 0;
        }

        /// <summary>
        /// Writes the presented card according to the visible panel. The service branch needs
        /// USER_RIGHT_SERVICE_WR and, for init or tariff change, a selected Anlage. The customer
        /// branch needs USER_RIGHT_CUSTOMER_WR and applies the 100 limit, the booked-card question,
        /// and the reserve and Schiffskennzeichen rules. It then writes the card, books the amount,
        /// stores storno data and prints.
        /// </summary>
        private void btn_Write_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled during the write. Early returns that leave them disabled
            // rely on timer1_Tick to re-enable Read while a card is present.
            btn_Write.Enabled = false;
            btn_Read.Enabled = false;
            radioButton10.Checked = false;
            radioButton25.Checked = false;
            radioButton50.Checked = false;

            MifareKarte_Schreiben cardprogrammer = new MifareKarte_Schreiben();
            cardprogrammer.con = con;
            cardprogrammer.sqlcon = sqlcon;

            cardprogrammer.MifareCardRW = MifareCardRW;
            cardprogrammer.CardReaderTyp54 = CardReaderTyp54;
            cardprogrammer.BetreiberNr = BetreiberNr;
            txtInfo.Clear();
            String TypString="Strom";
            // The Anlage type defaults to Strom when GetAnlagenTyp finds no row or fails.
            if (!GetAnlagenTyp(comboBox_AnlagenNr.Text, ref TypString))
            {
                TypString = "Strom";
            }

            if (panel_Servicekarten.Visible)
            {
                if ((UserRights & USER_RIGHT_SERVICE_WR) == 0x00000000)
                {
                    MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (checkBox_Service_Init.Checked || checkBox_TarifAnderung.Checked)
                {
                    if (comboBox_AnlagenNr.Text.Length == 0)
                    {
                        MessageBox.Show("Bei den Funktionen 'Initialisieren' und 'Tarifänderung'\r\nmuss eine Anlage ausgewählt sein!", "Anlage wählen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        btn_Write.Enabled = true;
                        btn_Read.Enabled = true;
                        return;
                    }
                }

                if (cardprogrammer.ServiceKarteWrite(checkBox_Service_Init.Checked,checkBox_TarifAnderung.Checked, checkBox_Service_Upd.Checked, comboBox_AnlagenNr.Text,TypString, ref progressBarKarten))
                {
                    // After a successful service write the card history is also erased, regardless
                    // of the history checkbox.
                    cardprogrammer.HistorieLoeschen(ref progressBarKarten);
                    MessageBox.Show("Die Karte wurde erfolgreich beschrieben.", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else if (panel_Kundenkarten.Visible)
            {
                if ((UserRights & USER_RIGHT_CUSTOMER_WR) == 0x00000000)
                {
                    MessageBox.Show("Sie verfügen nicht über die notwendigen Rechte für diese Aktion!\n\rBitte wenden Sie sich an den System-Administrator.", "Benutzer Rechte", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Hard limit on the card total: txtGesamt above 100 is refused here, while
                // txtGuthabenNeu_TextChanged only warns.
                if (Convert.ToSingle(txtGesamt.Text) > 100)
                {
                    MessageBox.Show("Die Gesamtsumme der Aufladung darf 100,- EURO\r\nnicht überschreiten !", "Firmware-Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btn_Read.Enabled = true;
                    return;
                }
                // A booked card can be recharged only after confirmation. Answering No to the
                // second question zeroes txtGuthaben, whose TextChanged handler then recomputes
                // txtGesamt as the new amount alone; for example, 12,00 + 20,00 becomes 20,00.
                if (StatusKarteVerbucht)
                {
                    if (MessageBox.Show("Der Kunde hat die Ausbuchung nicht abgeschlossen.\r\nDie Anlage wurde automatisch zurückgesetzt.\r\n\r\nMöchten Sie die Karte trotzdem aufladen?", "Verbuchte Karte", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (MessageBox.Show("Soll das noch vorhandene Kartenguthaben übertragen werden?", "Verbuchte Karte", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            txtGuthaben.Text = "0,00";
                        }
                        StatusKarteVerbucht = false;
                        txtStatusKarte.Text = "Neu";
                        txtStatusKarte.ForeColor = Color.Green;
                    }
                    else
                    {
                        btn_Read.Enabled = true;
                        return;
                    }
                }
                // A positive total must exceed the reserve. For example, a total of 5,00 with a
                // reserve of 5,00 is refused and 5,01 passes; a total of 0 or below skips the
                // check.
                if (Convert.ToSingle(txtGesamt.Text) > 0)
                {
                    if (Convert.ToSingle(txtGesamt.Text) <= Convert.ToSingle(txtReserve.Text))
                    {
                        MessageBox.Show("Das Gesamtguthaben muss größer als der Reservebetrag sein!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        btn_Read.Enabled = true;
                        return;
                    }
                }

                if (txtSchiffskennzeichen.Text.Length == 0 && bIsSchiffsKennzeichen)
                {
                    MessageBox.Show("Bitte geben Sie das Schiffskennzeichen ein!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btn_Read.Enabled = true;
                    return;
                }

                // The card receives the total and the reserve. The history is erased afterwards
                // only when the checkbox is ticked.
                if (cardprogrammer.KundenKarteWrite(ref strStornoData,Convert.ToSingle(txtGesamt.Text), Convert.ToSingle(txtReserve.Text), checkBox_KarteNeu.Checked, TypString, txtSchiffskennzeichen.Text,ref progressBarKarten))
                {
                    if (checkBox_KarteNeu.Checked)
                    {
                        cardprogrammer.HistorieLoeschen(ref progressBarKarten);
                    }
                    MessageBox.Show("Die Karte wurde erfolgreich beschrieben.", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Slot 1 keeps the balance before this top-up, which is the total minus the
                    // new amount: 32,50 − 20,00 gives 12,50, the value storno shows again.
                    strStornoData[1] = string.Format("{0:N}", Convert.ToSingle(txtGesamt.Text) - Convert.ToSingle(txtGuthabenNeu.Text));

                    // The booked row carries only the new amount, not the total. Amounts and VAT
                    // are formatted in the current culture into quoted literals, while user and
                    // Schiffskennzeichen go in as parameters.
                    OleDbCommand KundenCommand =
                        new OleDbCommand(String.Format("Insert into PM_Kundenkarten (BetreiberNr,Guthaben,Reserve,MWSt,Waehrung,Benutzer, Schiffskennzeichen) Values ({0:D},'{1:F}','{2:F}','{3:N}','{4:s}',@Benutzer,@Schiffskennzeichen)", BetreiberNr, Convert.ToSingle(txtGuthabenNeu.Text), Convert.ToSingle(txtReserve.Text), fMWSt, strWaehrung), con);
                    KundenCommand.Parameters.AddWithValue("@Benutzer", Environment.UserName);
                    KundenCommand.Parameters.AddWithValue("@Schiffskennzeichen", txtSchiffskennzeichen.Text);
                    KundenCommand.ExecuteNonQuery();
                    KundenCommand.Parameters.Clear();
                    // txtGuthaben now shows the written total. Its TextChanged handler briefly
                    // adds the still-set new amount to it, until the new amount is cleared below.
                    txtGuthaben.Text = txtGesamt.Text;
                    Drucken Print = new Drucken();
                    // The highest KundenKartenID is taken as this row's ID, for storno and as the
                    // receipt number; ToUInt16 throws for IDs above 65535.
                    KundenCommand.CommandText = "SELECT max(PM_KundenKarten.KundenKartenID) AS MAXKKID FROM PM_KundenKarten;";
                    OleDbDataReader reader = KundenCommand.ExecuteReader();
                    reader.Read();
                    strStornoData[2] = reader[0].ToString();
                    stornierenToolStripMenuItem.Enabled = true;
                    Print.BelegNr = System.Convert.ToUInt16(reader[0].ToString());
                    reader.Close();
                    Print.Guthaben = System.Convert.ToSingle(txtGuthabenNeu.Text);
                    Print.MWSt = fMWSt;
                    Print.SchiffsKennzeichen = txtSchiffskennzeichen.Text;
                    // Clearing the new amount re-runs the sum, when the box is enabled, so
                    // txtGesamt again equals the written total.
                    txtGuthabenNeu.Text = "0,00";

                    String Report;
                    // Same report path rule as the return receipt, with Quittung_Kundenkarte.rpt.
                    if (strDokFolder.Length == 0)
                    {
                        System.IO.FileInfo factoryfile = new System.IO.FileInfo(Assembly.GetEntryAssembly().Location);
                        Report = factoryfile.DirectoryName + "\\Formulare\\Quittung_Kundenkarte.rpt";
                    }
                    else
                    {
                        Report = strDokFolder + "\\Quittung_Kundenkarte.rpt";
                        Report = Report.Replace("\\\\", "\\");
                    }
                    Print.PrintReceipt(Report);
                }
                txtGuthabenNeu.Text = "0,00";
            }
            // Read is re-enabled and Write disabled, so each write needs a new read or a new
            // amount entry.
            btn_Read.Enabled = true;
            btn_Write.Enabled = false;
            progressBarKarten.Value = 0;
        }

        /// <summary>
        /// Recomputes the total as card balance plus new amount; for example, 12,50 + 20,00 gives
        /// 32,50, formatted with {0:N}. Text that does not parse is replaced by 0,00, which raises
        /// this handler again before the outer call finishes. A total over 100 only warns here;
        /// btn_Write_Click refuses it. Typing also unchecks the presets.
        /// </summary>
        private void txtGuthabenNeu_TextChanged(object sender, EventArgs e)
        {
            if (txtGuthabenNeu.Enabled)
            {
                float fGesamt = Convert.ToSingle(txtGuthaben.Text);
                try
                {
                    fGesamt += Convert.ToSingle(txtGuthabenNeu.Text);
                }
                catch
                {
                    txtGuthabenNeu.Text = "0,00";
                    fGesamt += Convert.ToSingle(txtGuthabenNeu.Text);
                }
                if (fGesamt > 100)
                {
                    MessageBox.Show("Die Gesamtsumme der Aufladung darf 100,- EURO\r\nnicht überschreiten !", "Firmware-Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                txtGesamt.Text = String.Format("{0:N}", fGesamt);
                // "Limitiert" keeps writing disabled even after an amount is entered.
                if (ProgrammUsage != "Limitiert")
                {
                    btn_Write.Enabled = true;
                }
                radioButton10.Checked = false;
                radioButton25.Checked = false;
                radioButton50.Checked = false;
            }
        }
        /// <summary>
        /// Same sum when the card balance changes, but without the enabled check, so a read or a
        /// zeroed balance updates txtGesamt even while the new-amount box is locked.
        /// </summary>
        private void txtGuthaben_TextChanged(object sender, EventArgs e)
        {
            float fGesamt = Convert.ToSingle(txtGuthaben.Text);
            try
            {
                fGesamt += Convert.ToSingle(txtGuthabenNeu.Text);
            }
            catch
            {
                txtGuthabenNeu.Text = "0,00";
                fGesamt += Convert.ToSingle(txtGuthabenNeu.Text);
            }
            txtGesamt.Text = String.Format("{0:N}", fGesamt);
        }

        
        /// <summary>
        /// Keeps strReserve in {0:F} form for option.dat; text that does not parse resets both to
        /// zero.
        /// </summary>
        private void txtReserve_TextChanged(object sender, EventArgs e)
        {
            try
            {
                strReserve = String.Format("{0:F}", Convert.ToSingle(txtReserve.Text));
            }
            catch
            {
                strReserve = String.Format("{0:F}", 0);
                txtReserve.Text = "0,00";
            }
        }
		/// <summary>
		/// txtAnlagenID changes when the bound record changes, so the second tariff and counter
		/// fields are shown or hidden according to the new record's ZweiTarif value.
		/// </summary>
		private void txtAnlagenID_TextChanged(object sender, EventArgs e)
		{
			if (checkBox_ZweiTarif.Checked)
			{
				txtTarif2.Visible = true;
                    txtZStand2.Visible = true;
                    lbl_Tarif2.Visible = true;
                    lbl_ZStand2.Visible = true;
                    lbl_EinhTarif2.Visible = true;
                    lbl_EinhZStand2.Visible = true;

			}
			else
			{
				txtTarif2.Visible = false;
				txtZStand2.Visible = false;
				lbl_Tarif2.Visible = false;
				lbl_ZStand2.Visible = false;
                lbl_EinhTarif2.Visible = false;
                lbl_EinhZStand2.Visible = false;
            }
		}

        /// <summary>
        /// The Anlage list is usable only when init or tariff change is ticked, the two functions
        /// for which btn_Write_Click requires a selection.
        /// </summary>
        private void checkBox_Service_Init_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_Service_Init.Checked || checkBox_TarifAnderung.Checked)
            {
                comboBox_AnlagenNr.Enabled = true;
            }
            else
            {
                comboBox_AnlagenNr.Enabled = false;
            }
        }

        private void checkBox_TarifAnderung_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_Service_Init.Checked || checkBox_TarifAnderung.Checked)
            {
                comboBox_AnlagenNr.Enabled = true;
            }
            else
            {
                comboBox_AnlagenNr.Enabled = false;
            }
        }

		/// <summary>
		/// Shows or hides the second tariff controls and marks the record dirty.
		/// </summary>
		private void checkBox_ZweiTarif_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBox_ZweiTarif.Checked)
			{
				txtTarif2.Visible = true;
				txtZStand2.Visible = true;
				lbl_Tarif2.Visible = true;
				lbl_ZStand2.Visible = true;
                lbl_EinhTarif2.Visible = true;
                lbl_EinhZStand2.Visible = true;
			}
			else
			{
				txtTarif2.Visible = false;
				txtZStand2.Visible = false;
				lbl_Tarif2.Visible = false;
				lbl_ZStand2.Visible = false;
                lbl_EinhTarif2.Visible = false;
                lbl_EinhZStand2.Visible = false;
            }
            SaveDataset = true;
            toolStripSave.Enabled = true;
            speichernToolStripMenuItem.Enabled = true;

		}

		/// <summary>
		/// Warns when the impulse text is 0 or does not convert to a UInt16 (empty, negative, above
		/// 65535). e.Cancel is left false, so focus still moves on.
		/// </summary>
		private void comboBox_Impulse_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
                if (Convert.ToUInt16(txtImpulse.Text) < 1)
				{
					MessageBox.Show("Impulswertigkeit muss einen Wert größer 0 haben!", 
						"Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch
			{
				MessageBox.Show("Impulswertigkeit muss einen Wert größer 0 haben!", 
					"Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

        /// <summary>
        /// Preset amount. When the amount box is enabled it receives 10,00, and the button then
        /// unchecks itself so it can be clicked again; unchecking re-enters this handler, which
        /// writes the same amount again.
        /// </summary>
        private void radioButton10_CheckedChanged(object sender, EventArgs e)
        {
            if (txtGuthabenNeu.Enabled)
            {
                txtGuthabenNeu.Text = "10,00";
            }
            if (radioButton10.Checked)
            {
                radioButton10.Checked = false;
            }
        }

        /// <summary>
        /// Same momentary-button pattern with 25,00.
        /// </summary>
        private void radioButton25_CheckedChanged(object sender, EventArgs e)
        {
            if (txtGuthabenNeu.Enabled)
            {
                txtGuthabenNeu.Text = "25,00";
            }
            if (radioButton25.Checked)
            {
                radioButton25.Checked = false;
            }
        }

        /// <summary>
        /// Same momentary-button pattern with 50,00.
        /// </summary>
        private void radioButton50_CheckedChanged(object sender, EventArgs e)
        {
            if (txtGuthabenNeu.Enabled)
            {

                txtGuthabenNeu.Text = "50,00";
            }
            if (radioButton50.Checked)
            {
                radioButton50.Checked = false;
            }
        }

        /// <summary>
        /// Shows impulses, counter 1 and tariff 1 of the selected Anlage from the database. The
        /// counter is not divided by 10 for water here, since it comes from the table rather than
        /// the card. A failed query or a missing row returns silently and leaves txtInfo unchanged.
        /// </summary>
        private void comboBox_AnlagenNr_TextChanged(object sender, EventArgs e)
        {
            String Typ;
            ushort Impulse = 0;
            float Tarif1 = 0;
			float Zstand1 = 0;
			
			try
			{
                OleDbCommand commandAnlage = new OleDbCommand("Select Typ,Impulswertigkeit,ZStand1,ZStand2,Tarif1,Tarif2 from PM_Anlagen Where AnlagenNr Like @AnlagenNr", con);
                commandAnlage.Parameters.AddWithValue("@AnlagenNr", comboBox_AnlagenNr.Text);
				OleDbDataReader readerAnlage = commandAnlage.ExecuteReader();
				readerAnlage.Read();
                Typ = readerAnlage[0].ToString();
                Impulse = System.Convert.ToUInt16(readerAnlage[1].ToString());
				Zstand1 = System.Convert.ToSingle(readerAnlage[2].ToString());
				Tarif1 = System.Convert.ToSingle(readerAnlage[4].ToString());
				readerAnlage.Close();
			}
			catch
			{
				return;
			}
			String EinheitString = "kWh";
            if (Typ == "Wasser")
			{
				EinheitString = "m³";
			}
			txtInfo.Text = "Impulse:\t" + Impulse.ToString() + " Imp/" + EinheitString + "\r\n";
            txtInfo.Text += "ZStand:\t\t" + Zstand1.ToString("F2", System.Globalization.CultureInfo.InstalledUICulture) + " " + EinheitString + "\r\n";
            txtInfo.Text += "Tarif:\t\t" + Tarif1.ToString("F4", System.Globalization.CultureInfo.InstalledUICulture) + " €/" + EinheitString + "\r\n";
        }
        #region Reports
        /// <summary>
        /// Fills the viewer's ds_Anlagen through the shared adapter for strDBType, replacing its
        /// SelectCommand; SetTableCommands sets it again before the next refill. When rows exist,
        /// the schema is written to Anlagen.xsd in the working directory and the viewer is shown.
        /// </summary>
        private void ReportAnlagen()
        {
            Form_Report ReportViewer = new Form_Report();
            String strReport = "SELECT * FROM PM_Anlagen ORDER BY ID asc";
            if (strDBType == "Access")
            {
                OleDbCommand commandReport = new OleDbCommand(strReport, con);
                adapter.SelectCommand = commandReport;
            }
            else if (strDBType == "SQLServer")
            {
                SqlCommand commandSqlReport = new SqlCommand(strReport, sqlcon);
                sqladapter.SelectCommand = commandSqlReport;
            }

            if (strDBType == "Access")
            {
                adapter.Fill(ReportViewer.ds_Anlagen);
            }
            else if (strDBType == "SQLServer")
            {
                sqladapter.Fill(ReportViewer.ds_Anlagen);
            }

            if (ReportViewer.ds_Anlagen.Tables[0].Rows.Count < 1)
            {
                MessageBox.Show("Keine Datensätze vorhanden!", "Auswertung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                ReportViewer.ds_Anlagen.WriteXmlSchema("Anlagen.xsd");
                ReportViewer.strReport = "Anlagen";
                ReportViewer.ShowDialog();
            }
        }

        /// <summary>
        /// Revenue report over PM_KundenKarten rows with Storno = 0, optionally limited to the
        /// picker range.
        /// </summary>
        private void ReportUmsatz()
        {
            Form_Report ReportViewer = new Form_Report();
            String strReport,strDateFrom,strDateTo;
            if (radio_Datum.Checked)
            {
                // Access date literals are written month/day/year between # signs. They are built
                // from the picker's date parts, so the order does not depend on the culture.
                strDateFrom = "(PM_KundenKarten.Datum>=#" + dateTimePicker1.Value.Date.Month.ToString() + "/" + dateTimePicker1.Value.Date.Day.ToString() + "/" + dateTimePicker1.Value.Date.Year.ToString() + "#)";
                strDateTo = "(PM_KundenKarten.Datum<=#" + dateTimePicker2.Value.Date.Month.ToString() + "/" + dateTimePicker2.Value.Date.Day.ToString() + "/" + dateTimePicker2.Value.Date.Year.ToString() + "#)";
                if (strDBType == "SQLServer")
                {
                    // SQL Server compares both sides as style 104 (dd.mm.yyyy). The picker text
                    // comes from ToShortDateString, so it matches style 104 only under a culture
                    // whose short date has that form.
                    strDateFrom = "convert(smalldatetime,convert(varchar(11),PM_KundenKarten.Datum),104) >= convert(smalldatetime,'" + dateTimePicker1.Value.ToShortDateString() + "',104)";
                    strDateTo = "convert(smalldatetime,convert(varchar(11),PM_KundenKarten.Datum),104) <= convert(smalldatetime,'" + dateTimePicker2.Value.ToShortDateString() + "',104)";
                }
                // Passed to the viewer for the period caption.
                ReportViewer.Datum1 = dateTimePicker1.Value.ToShortDateString();
                ReportViewer.Datum2 = dateTimePicker2.Value.ToShortDateString();
                ReportViewer.Zeitraum = true;
            }
            else
            {
                // Gesamt uses fixed bounds wide enough to cover all bookings, so the statement
                // keeps the same shape in both cases.
                strDateFrom = "(PM_KundenKarten.Datum>=#01/01/2000#)";
                strDateTo = "(PM_KundenKarten.Datum<=#01/01/2050#)";
                if (strDBType == "SQLServer")
                {
                    strDateFrom = "convert(smalldatetime,convert(varchar(11),PM_KundenKarten.Datum),104) >= convert(smalldatetime,'01.01.2000',104)";
                    strDateTo = "convert(smalldatetime,convert(varchar(11),PM_KundenKarten.Datum),104) <= convert(smalldatetime,'01.01.2050',104)";
                }
            }
            // The filter pieces are concatenated into the statement; only generated date text
            // enters it.
            strReport = "SELECT KundenKartenID, Guthaben, Reserve, MWST, Datum, Uhrzeit, Benutzer, Schiffskennzeichen FROM PM_KundenKarten WHERE (PM_KundenKarten.Storno=0) AND " + strDateFrom + " AND " + strDateTo + " ORDER BY KundenKartenID asc;";
            if (strDBType == "Access")
            {
                OleDbCommand commandReport = new OleDbCommand(strReport, con);
                adapter.SelectCommand = commandReport;
            }
            else if (strDBType == "SQLServer")
            {
                SqlCommand commandSqlReport = new SqlCommand(strReport, sqlcon);
                sqladapter.SelectCommand = commandSqlReport;
            }

            if (strDBType == "Access")
            {
                adapter.Fill(ReportViewer.ds_Umsatz);
            }
            else if (strDBType == "SQLServer")
            {
                sqladapter.Fill(ReportViewer.ds_Umsatz);
            }

            if (ReportViewer.ds_Umsatz.Tables[0].Rows.Count < 1)
            {
                MessageBox.Show("Keine Datensätze vorhanden!", "Auswertung", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // RepAlleKunden and the Umsatz.xsd schema are set only when rows exist.
                ReportViewer.RepAlleKunden = true;
                ReportViewer.ds_Umsatz.WriteXmlSchema("Umsatz.xsd");
                ReportViewer.strReport = "Umsatz";
                ReportViewer.ShowDialog();
            }
        }

        /// <summary>
        /// The date pickers follow the radio buttons; both handlers fire on a switch.
        /// </summary>
        private void radio_Datum_CheckedChanged(object sender, EventArgs e)
        {
            dateTimePicker1.Enabled = true;
            dateTimePicker2.Enabled = true;
        }

        private void radioGesamt_CheckedChanged(object sender, EventArgs e)
        {
            dateTimePicker1.Enabled = false;
            dateTimePicker2.Enabled = false;
        }
        /// <summary>
        /// Runs the report of the selected node, or the Anlagen report when none matches, then
        /// reselects the stored node.
        /// </summary>
        private void bnt_ShowReport_Click(object sender, EventArgs e)
        {
            if (treeView1.Nodes["TreeAnlagen"].IsSelected)
            {
                ReportAnlagen();
            }
            else if (treeView1.Nodes["TreeUmsatz"].IsSelected)
            {
                ReportUmsatz();
            }
            else
            {
                ReportAnlagen();
            }
            treeView1.SelectedNode = treeView1.Nodes[uSelectedTreeReport];
            treeView1.Select();
            treeView1.Focus();
        }
        #endregion


        /// <summary>
        /// Culture name captured in Load; SerializeConnect compares it with the thread culture.
        /// </summary>
        public String strCultureInfo;
        #region Datenbank
        // ********************************************************************
        //  Einstellungs-Dialog
        // ********************************************************************
        public bool OpenDialogEinstellungen(bool SetupChanged)
        {
            Form_Einstellungen EinstellungenDialog = new Form_Einstellungen();

            EinstellungenDialog.strDBType = strDBType;
            EinstellungenDialog.strAccessServer = strAccessServer;
            EinstellungenDialog.strAccessDatenbank = strAccessDatenbank;
            EinstellungenDialog.strSqlServer = strSqlServer;
            EinstellungenDialog.strSqlDatenbank = strSqlDatenbank;
            EinstellungenDialog.strSqlConnectionTyp = strSqlConnectionTyp;
            EinstellungenDialog.strSystemDB = strSystemDB;
            EinstellungenDialog.strUseSysDB = strUseSysDB;
            EinstellungenDialog.strMWSt = fMWSt.ToString();
            EinstellungenDialog.strFormulare = strDokFolder;
            EinstellungenDialog.bIsSchiffskennzeichen = bIsSchiffsKennzeichen;
            EinstellungenDialog.SetupChanges = SetupChanged;

            if (DialogResult.Cancel == EinstellungenDialog.ShowDialog())
            {
                return true;
            }
            strDBType = EinstellungenDialog.strDBType;
            strAccessServer = EinstellungenDialog.strAccessServer;
            strAccessDatenbank = EinstellungenDialog.strAccessDatenbank;
            strSqlServer = EinstellungenDialog.strSqlServer;
            strSqlDatenbank = EinstellungenDialog.strSqlDatenbank;
            strSqlConnectionTyp = EinstellungenDialog.strSqlConnectionTyp;
            strSystemDB = EinstellungenDialog.strSystemDB;
            strUseSysDB = EinstellungenDialog.strUseSysDB;
            fMWSt = Convert.ToSingle(EinstellungenDialog.strMWSt);
            strDokFolder = EinstellungenDialog.strFormulare;
            bIsSchiffsKennzeichen = EinstellungenDialog.bIsSchiffskennzeichen;

            if (EinstellungenDialog.SetupChanges)
            {

                // The update below needs an open connection, so a closed connection of the
                // selected type is opened first through SetDatabase.
                if ((strDBType == "Access") && (con.State == ConnectionState.Closed))
                {
                    SetDatabase();
                }
                else if ((strDBType == "SQLServer") && (sqlcon.State == ConnectionState.Closed))
                {
                    SetDatabase();
                }

                byte SKInput = 0;

                if (bIsSchiffsKennzeichen)
                {
                    SKInput = 1;
                }
                // Executed on con. {0:N} uses the current culture, so 19 becomes '19,00' under a
                // German culture, and SK_Eingabe is 1 or 0.
                OleDbCommand command = new OleDbCommand(String.Format("Update PM_Einstellungen SET MWSt = '{0:N}', SK_Eingabe = '{1:D}'",fMWSt,SKInput), con);
                command.ExecuteNonQuery();

                // SetDatabase closes and reopens the connection, refills dataSet and repeats the
                // login.
                if (!SetDatabase())
                {
                    return false;
                }
                // Bindings are cleared before being re-added, because adding a second binding to
                // the same property of a control throws.
                txtAnlagenID.DataBindings.Clear();
                txtAnlagenNr.DataBindings.Clear();
                txtStandort.DataBindings.Clear();
                txtTyp.DataBindings.Clear();
                checkBox_ZweiTarif.DataBindings.Clear();
                txtImpulse.DataBindings.Clear();
                txtZStand1.DataBindings.Clear();
                txtZStand2.DataBindings.Clear();
                txtTarif1.DataBindings.Clear();
                txtTarif2.DataBindings.Clear();
                txtGrundkosten.DataBindings.Clear();

                txtAnlagenID.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ID", true));
                txtAnlagenNr.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "AnlagenNr", true));
                txtStandort.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Standort", true));
                txtTyp.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Typ", true));
                checkBox_ZweiTarif.DataBindings.Add(new Binding("Checked", bindingSource_Anlagen, "ZweiTarif", true));
                txtImpulse.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Impulswertigkeit", true));
                txtZStand1.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ZStand1", true));
                txtZStand2.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "ZStand2", true));
                txtTarif1.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Tarif1", true));
                txtTarif2.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Tarif2", true));
                txtGrundkosten.DataBindings.Add(new Binding("Text", bindingSource_Anlagen, "Grundkosten", true));
            }

            return true;
        }

        // ********************************************************************
        //  Datenbank
        // ********************************************************************
        private void UpdateDatabase()
        {
            OleDbCommand command =
                new OleDbCommand("ALTER TABLE PM_KundenKarten ADD COLUMN Schiffskennzeichen Text(16)", con);
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {

            }
            command.CommandText = "ALTER TABLE PM_Einstellungen ADD COLUMN SK_Eingabe BYTE";
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                return;
            }
            command.CommandText = "Update PM_Einstellungen Set SK_Eingabe = 1";
            try
            {
                command.ExecuteNonQuery();
            }
            catch
            {
                
            }
            return;
        }
        private void SetTableCommands(String strTable)
        {
            // Clear empties the rows so Fill does not append to the previous contents.
            dataSet.Clear();
            if (strDBType == "Access")
            {
                OleDbCommand commandSelect = new OleDbCommand("Select * from " + strTable + " Order By ID asc", con);
                adapter.SelectCommand = commandSelect;
                adapter.Fill(dataSet);
                OleDbCommand commandUpdate = new OleDbCommand("UPDATE " + strTable +
                    " SET AnlagenNr = @AnlagenNr, Standort = @Standort, Typ = @Typ, " +
					"ZweiTarif= @ZweiTarif, Impulswertigkeit = @Impulswertigkeit, ZStand1 = @ZStand1, ZStand2 = @ZStand2, Tarif1 = @Tarif1, Tarif2 = @Tarif2, Grundkosten = @Grundkosten " +
					"WHERE ID = @ID", con);

                adapter.UpdateCommand = commandUpdate;
                commandUpdate.Parameters.Add("@AnlagenNr", OleDbType.Char, 16, "AnlagenNr");
                commandUpdate.Parameters.Add("@Standort", OleDbType.Char, 50, "Standort");
                commandUpdate.Parameters.Add("@Typ", OleDbType.Char, 6, "Typ");
                commandUpdate.Parameters.Add("@ZweiTarif", OleDbType.Boolean, 3, "ZweiTarif");
                commandUpdate.Parameters.Add("@Impulswertigkeit", OleDbType.SmallInt, 4, "Impulswertigkeit");
                commandUpdate.Parameters.Add("@ZStand1", OleDbType.Single, 4, "ZStand1");
                commandUpdate.Parameters.Add("@ZStand2", OleDbType.Single, 4, "ZStand2");
                commandUpdate.Parameters.Add("@Tarif1", OleDbType.Single, 4, "Tarif1");
				commandUpdate.Parameters.Add("@Tarif2", OleDbType.Single, 4, "Tarif2");
				commandUpdate.Parameters.Add("@Grundkosten", OleDbType.Single, 4, "Grundkosten");
                commandUpdate.Parameters.Add("@ID", OleDbType.Integer, 4, "ID");

                OleDbCommand commandDelete = new OleDbCommand("DELETE FROM " + strTable + " WHERE ID = @ID", con);
                commandDelete.Parameters.Add("@ID", OleDbType.Integer, 4, "ID");
                adapter.DeleteCommand = commandDelete;

                OleDbCommand commandInsert = new OleDbCommand("INSERT INTO " + strTable + " (AnlagenNr, Standort, Typ, ZweiTarif, Impulswertigkeit, ZStand1, ZStand2, Tarif1, Tarif2, Grundkosten) VALUES (@AnlagenNr, @Standort, @Typ, @ZweiTarif, @Impulswertigkeit, @ZStand1, @ZStand2, @Tarif1, @Tarif2, @Grundkosten)", con);
                commandInsert.Parameters.Add("@AnlagenNr", OleDbType.Char, 16, "AnlagenNr");
                commandInsert.Parameters.Add("@Standort", OleDbType.Char, 50, "Standort");
                commandInsert.Parameters.Add("@Typ", OleDbType.Char, 6, "Typ");
                commandInsert.Parameters.Add("@ZweiTarif", OleDbType.Boolean, 1, "ZweiTarif");
                commandInsert.Parameters.Add("@Impulswertigkeit", OleDbType.SmallInt, 4, "Impulswertigkeit");
                commandInsert.Parameters.Add("@ZStand1", OleDbType.Single, 4, "ZStand1");
                commandInsert.Parameters.Add("@ZStand2", OleDbType.Single, 4, "ZStand2");
                commandInsert.Parameters.Add("@Tarif1", OleDbType.Single, 4, "Tarif1");
				commandInsert.Parameters.Add("@Tarif2", OleDbType.Single, 4, "Tarif2");
				commandInsert.Parameters.Add("@Grundkosten", OleDbType.Single, 4, "Grundkosten");
                adapter.InsertCommand = commandInsert;
            }
            else if (strDBType == "SQLServer")
            {
                // SqlClient binds parameters by name, so their order does not matter in this
                // branch.
                SqlCommand commandSelect = new SqlCommand("Select * from " + strTable + " ORDER By ID;", sqlcon);
                sqladapter.SelectCommand = commandSelect;
                sqladapter.Fill(dataSet);


                SqlCommand commandUpdate = new SqlCommand("UPDATE " + strTable +
                    " SET AnlagenNr = @AnlagenNr, Standort = @Standort, Typ = @Typ, ZweiTarif=@ZweiTarif, Impulswertigkeit = @Impulswertigkeit, " +
                     "ZStand1 = @ZStand1, ZStand2 = @ZStand2, Tarif1 = @Tarif1, Tarif2 = @Tarif2, Grundkosten = @Grundkosten " +
					 "WHERE ID = @ID;", sqlcon);
                commandUpdate.Parameters.Add("@AnlagenNr", SqlDbType.NVarChar, 16, "AnlagenNr");
                commandUpdate.Parameters.Add("@Standort", SqlDbType.NVarChar, 50, "Standort");
                commandUpdate.Parameters.Add("@Typ", SqlDbType.NVarChar, 6, "Typ");
                commandUpdate.Parameters.Add("@ZweiTarif", SqlDbType.Char, 1, "ZweiTarif");
                commandUpdate.Parameters.Add("@Impulswertigkeit", SqlDbType.SmallInt, 4, "Impulswertigkeit");
                commandUpdate.Parameters.Add("@ZStand1", SqlDbType.Real, 4, "ZStand1");
                commandUpdate.Parameters.Add("@ZStand2", SqlDbType.Real, 4, "ZStand2");
                commandUpdate.Parameters.Add("@Tarif1", SqlDbType.Real, 4, "Tarif1");
				commandUpdate.Parameters.Add("@Tarif2", SqlDbType.Real, 4, "Tarif2");
				commandUpdate.Parameters.Add("@Grundkosten", SqlDbType.Real, 4, "Grundkosten");
                commandUpdate.Parameters.Add("@ID", SqlDbType.Int, 4, "ID");
                sqladapter.UpdateCommand = commandUpdate;

                SqlCommand commandDelete = new SqlCommand("DELETE FROM " + strTable + " WHERE Anlage = @ID;", sqlcon);
                commandDelete.Parameters.Add("@ID", SqlDbType.Int, 4, "ID");
                sqladapter.DeleteCommand = commandDelete;

                SqlCommand commandInsert = new SqlCommand("INSERT INTO " + strTable + " (AnlagenNr , Standort , Typ , ZweiTarif, Impulswertigkeit , ZStand1 , ZStand2 , Tarif1 , Tarif2 , Grundkosten) VALUES (@AnlagenNr, @Standort, @Typ, @ZweiTarif, @Impulswertigkeit, @ZStand1, @ZStand2, @Tarif1, @Tarif2, @Grundkosten)", sqlcon);
                commandInsert.Parameters.Add("@AnlagenNr", SqlDbType.NVarChar, 16, "AnlagenNr");
                commandInsert.Parameters.Add("@Standort", SqlDbType.NVarChar, 50, "Standort");
                commandInsert.Parameters.Add("@Typ", SqlDbType.NVarChar, 6, "Typ");
                commandInsert.Parameters.Add("@ZweiTarif", SqlDbType.Char, 1, "ZweiTarif");
                commandInsert.Parameters.Add("@Impulswertigkeit", SqlDbType.SmallInt, 2, "Impulswertigkeit");
                commandInsert.Parameters.Add("@ZStand1", SqlDbType.Real, 4, "ZStand1");
                commandInsert.Parameters.Add("@ZStand2", SqlDbType.Real, 4, "ZStand2");
                commandInsert.Parameters.Add("@Tarif1", SqlDbType.Real, 4, "Tarif1");
				commandInsert.Parameters.Add("@Tarif2", SqlDbType.Real, 4, "Tarif2");
				commandInsert.Parameters.Add("@Grundkosten", SqlDbType.Real, 4, "Grundkosten");
                sqladapter.InsertCommand = commandInsert;
            }
        }
        /// <summary>
        /// Opens the configured database, reads settings, prepares dataSet and logs the user in.
        /// requirelogin becomes true when PM_Benutzer has more than one row, so a single-user
        /// database skips the login and grants 0xFF. dboption marks that credentials were already
        /// entered for the connection, so the first login round uses them without another prompt.
        /// </summary>
        public bool SetDatabase()
        {
            if (con.State == System.Data.ConnectionState.Open)
            {
                con.Close();
            }
            if (sqlcon.State == System.Data.ConnectionState.Open)
            {
                sqlcon.Close();
            }
            bool requirelogin = false;
            bool dboption = false;
            String passwd="";
            bool passwdisok;
            if (strDBType == "Access")
            {
                // With a workgroup database, the user name and password from the prompt go into
                // the Jet connection string and are also reused for the PM_Benutzer check.
                if (strUseSysDB == "YES")
                {
                    Form_KennwortDialog InputDialog = new Form_KennwortDialog();

                    InputDialog.txt_User.Text = strBenutzerName;
                    InputDialog.ShowDialog();
                    strBenutzerName = InputDialog.txt_User.Text;
                    passwd = InputDialog.txt_Kennwort.Text;
                    con.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strAccessDatenbank + ";Jet OLEDB:System Database=" + strSystemDB + ";User ID=" + InputDialog.txt_User.Text + ";Password=" + InputDialog.txt_Kennwort.Text + ";";
                    dboption = true;
                }
                else
                {
                    con.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strAccessDatenbank;
                }
                try
                {
                    con.Open();
                }
                catch
                {
                    MessageBox.Show("Datenbank konnte nicht geöffnet werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Schema additions run before SK_Eingabe is read, so the query below finds the
                // column in older databases.
                UpdateDatabase();

                try
                {
                    OleDbCommand command = new OleDbCommand("Select MWSt, Land, SK_Eingabe from PM_Einstellungen", con);
                    OleDbDataReader reader = command.ExecuteReader();
                    reader.Read();
                    fMWSt = Convert.ToSingle(reader[0].ToString());
                    strLand = reader[1].ToString();
                    // SK_Eingabe 1 enables the Schiffskennzeichen requirement; any other number
                    // disables it.
                    if (Convert.ToByte(reader[2].ToString()) == 0x01)
                    {
                        bIsSchiffsKennzeichen = true;
                    }
                    else
                    {
                        bIsSchiffsKennzeichen = false;
                    }
                    reader.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Einstellungen konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return false;
                }
                try
                {
                    OleDbCommand command = new OleDbCommand("SELECT COUNT(UserId) FROM PM_Benutzer", con);
                    OleDbDataReader reader = command.ExecuteReader();
                    reader.Read();
                    // More than one user row requires a login.
                    if (Convert.ToUInt16(reader[0].ToString()) > 1)
                    {
                        requirelogin = true;
                    }
                    reader.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Benutzer konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return false;
                }
            }
            else if (strDBType == "SQLServer")
            {
                // SQL Server: either a trusted connection or a prompted user and password is
                // appended to the connection string.
                sqlcon.ConnectionString = "server=" + strSqlServer + ";database=" + strSqlDatenbank ;
                if (strSqlConnectionTyp == "trusted")
                {
                    sqlcon.ConnectionString += ";trusted_connection =yes";
                }
                else
                {
                    Form_KennwortDialog InputDialog = new Form_KennwortDialog();

                    InputDialog.txt_User.Text = strBenutzerName;
                    InputDialog.ShowDialog();
                    strBenutzerName = InputDialog.txt_User.Text;
                    passwd = InputDialog.txt_Kennwort.Text;
                    sqlcon.ConnectionString += ";User ID = " + InputDialog.txt_User.Text + "; Password = " + InputDialog.txt_Kennwort.Text + "; Trusted_Connection = False";
                    dboption = true;
                }

                try
                {
                    sqlcon.Open();
                }
                catch
                {
                    MessageBox.Show("Datenbank konnte nicht geöffnet werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                try
                {
                    SqlCommand commandSQL =
                        new SqlCommand("Select MWSt, Land from PM_Einstellungen;", sqlcon);
                    SqlDataReader readerSQL = commandSQL.ExecuteReader();
                    readerSQL.Read();
                    fMWSt = Convert.ToSingle(readerSQL[0].ToString());
                    strLand = readerSQL[1].ToString();
                    readerSQL.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Einstellungen konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return false;
                }
                // Only this branch fills comboBox_AnlagenNr here; the Access path relies on the
                // treeView2 handlers.
                try
                {
                    SqlCommand commandSQL =
                        new SqlCommand("Select AnlagenNr from PM_Anlagen", sqlcon);
                    SqlDataReader readerSQL = commandSQL.ExecuteReader();
                    while (readerSQL.Read())
                    {
                        comboBox_AnlagenNr.Items.Add(readerSQL[0].ToString());
                    }
                    readerSQL.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Anlagen konnte nicht gefunden werden!", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                try
                {
                    SqlCommand commandSQL =
                        new SqlCommand("SELECT COUNT(UserId) FROM PM_Benutzer", sqlcon);
                    SqlDataReader readerSQL = commandSQL.ExecuteReader();
                    readerSQL.Read();
                    if (Convert.ToUInt16(readerSQL[0].ToString()) > 1)
                    {
                        requirelogin = true;
                    }
                    readerSQL.Close();
                }
                catch
                {
                    MessageBox.Show("Tabelle PM_Benutzer konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return false;
                }
            }
            // dataSet is refilled and becomes the binding source of the Anlage panel.
            SetTableCommands("PM_Anlagen");
            bindingSource_Anlagen.DataSource = dataSet.Tables[0];
            try
            {
                // Column 4 of the filled table is read as ZweiTarif for the first row only, to
                // hide the second tariff controls. An empty table throws here, and the catch then
                // hides those controls and disables editing, since there is no record to edit.
                if (dataSet.Tables[0].Rows[0][4].ToString() == "0")//ZweiTarif
                {
                    txtTarif2.Visible = false;
                    txtZStand2.Visible = false;
                    lbl_Tarif2.Visible = false;
                    lbl_ZStand2.Visible = false;
                    lbl_EinhTarif2.Visible = false;
                    lbl_EinhZStand2.Visible = false;
                }
            }
            catch//Default ohne DB
            {
                txtTarif2.Visible = false;
                txtZStand2.Visible = false;
                lbl_Tarif2.Visible = false;
                lbl_ZStand2.Visible = false;
                lbl_EinhTarif2.Visible = false;
                lbl_EinhZStand2.Visible = false;
                toolStripSave.Enabled = false;
                speichernToolStripMenuItem.Enabled = false;
                löschenToolStripMenuItem.Enabled = false;
                txtAnlagenNr.Enabled = false;
                txtStandort.Enabled = false;
                txtTarif1.Enabled = false;
                txtZStand1.Enabled = false;
                txtImpulse.Enabled = false;
            }
            // Login loop: prompt when needed, compare the stored Pwd with the entered password,
            // then load USER_RIGHTS for the user's role. A wrong password shows a message and
            // clears dboption so the next round prompts. The loop ends only on success, on cancel,
            // or on an error that closes the form.
            while (true)
            {
                passwdisok=false;
                if (requirelogin && !dboption)
                {
                    Form_KennwortDialog InputDialog = new Form_KennwortDialog();
                    InputDialog.txt_User.Text = strBenutzerName;
                    if (DialogResult.Cancel == InputDialog.ShowDialog())
                    {
                        this.Close();
                        return false;
                    }
                    strBenutzerName = InputDialog.txt_User.Text;
                    passwd = InputDialog.txt_Kennwort.Text;
                }
                if (!requirelogin)
                {
                    break;
                }
                String strRoleName="";
                if (strDBType == "Access")
                {
                    try
                    {
                        OleDbCommand commandBenutzer = new OleDbCommand("Select Pwd, Role FROM PM_Benutzer WHERE UserName LIKE @UserName", con);
                        commandBenutzer.Parameters.AddWithValue("@UserName", strBenutzerName ?? "");
                        OleDbDataReader readerBenutzer = commandBenutzer.ExecuteReader();
                        readerBenutzer.Read();
                        // Access reports an unknown user and closes. The SQL branch below reads
                        // the missing row directly, which throws and takes the table-not-found
                        // path.
                        if (!readerBenutzer.HasRows)
                        {
                            readerBenutzer.Close();
                            MessageBox.Show("Benutzer '" + strBenutzerName + "' ist nicht in der Datenbank!", "LogIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.Close();
                            return false;
                        }
                        if (readerBenutzer[0].ToString() == passwd)
                        {
                            passwdisok=true;
                        }
                        strRoleName = readerBenutzer[1].ToString();
                        readerBenutzer.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Tabelle PM_Benutzer konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.Close();
                        return false;
                    }
                }
                else if (strDBType == "SQLServer")
                {
                    try
                    {
                        SqlCommand commandBenutzerSQL =
                            new SqlCommand("SELECT Pwd, Role FROM PM_Benutzer WHERE Username LIKE @UserName", sqlcon);
                        commandBenutzerSQL.Parameters.AddWithValue("@UserName", strBenutzerName ?? "");
                        SqlDataReader readerBenutzerSQL = commandBenutzerSQL.ExecuteReader();
                        readerBenutzerSQL.Read();
                        if (readerBenutzerSQL[0].ToString() == passwd)
                        {
                            passwdisok = true;
                        }
                        strRoleName = readerBenutzerSQL[1].ToString();
                        readerBenutzerSQL.Close();
                    }
                    catch
                    {
                        MessageBox.Show("Tabelle PM_Benutzer konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.Close();
                        return false;
                    }
                }
                if (passwdisok)
                {
                    if (strDBType == "Access")
                    {
                        try
                        {
                            OleDbCommand commandRolle = new OleDbCommand("Select USER_RIGHTS FROM PM_Rolle WHERE RoleName = @RoleName", con);
                            commandRolle.Parameters.AddWithValue("@RoleName", strRoleName);
                            OleDbDataReader readerRolle = commandRolle.ExecuteReader();
                            readerRolle.Read();
                            if (!readerRolle.HasRows)
                            {
                                readerRolle.Close();
                                MessageBox.Show("Für diesen Benutzer '" + strBenutzerName + "' sind keine Benutzerrechte definiert!", "LogIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                this.Close();
                                return false;
                            }
                            else
                            {
                                // The USER_RIGHTS text is converted to the bitmask. For example,
                                // "263" gives 0x107: options, change and delete Anlagen, plus
                                // CUSTCARD_ZERO.
                                UserRights = System.Convert.ToUInt32(readerRolle[0].ToString());
                            }
                            readerRolle.Close();
                        }
                        catch
                        {
                            MessageBox.Show("Tabelle PM_Rolle konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.Close();
                            return false;
                        }
                    }
                    else if (strDBType == "SQLServer")
                    {
                        try
                        {
                            SqlCommand commandRolleSQL =
                                new SqlCommand("Select USER_RIGHTS FROM PM_Rolle WHERE RoleName = @RoleName", sqlcon);
                            commandRolleSQL.Parameters.AddWithValue("@RoleName", strRoleName);
                            SqlDataReader readerRolleSQL = commandRolleSQL.ExecuteReader();
                            readerRolleSQL.Read();
                            if (!readerRolleSQL.HasRows)
                            {
                                readerRolleSQL.Close();
                                MessageBox.Show("Für diesen Benutzer '" + strBenutzerName + "' sind keine Benutzerrechte definiert!", "LogIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                this.Close();
                                return false;
                            }
                            else
                            {
                                UserRights = System.Convert.ToUInt32(readerRolleSQL[0].ToString());
                            }
                            readerRolleSQL.Close();
                        }
                        catch
                        {
                            MessageBox.Show("Tabelle PM_Rolle konnte nicht gefunden werden.", "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.Close();
                            return false;
                        }

                    }
                    return true;
                }
                else
                {
                    MessageBox.Show("Anmeldung für Benutzer '" + strBenutzerName + "' ist fehlgeschlagen!", "LogIn", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dboption = false;
                }
            }
            // Reached only when no login is required: every right up to USER_RIGHT_USER_MAN, but
            // not CUSTCARD_ZERO.
            UserRights = 0x000000FF;
            return true;
        }

        /// <summary>
        /// Looks up the Typ of an Anlage number with LIKE on the Access connection. A missing row
        /// or a failing query returns false. For SQL Server no query runs and it returns true with
        /// Typ unchanged, so callers keep their default.
        /// </summary>
        public bool GetAnlagenTyp(String AnlagenNr, ref String Typ)
        {
            if (strDBType == "Access")
            {
                try
                {
                    OleDbCommand commandAnlage = new OleDbCommand("Select Typ from PM_Anlagen where AnlagenNr Like @AnlagenNr", con);
                    commandAnlage.Parameters.AddWithValue("@AnlagenNr", AnlagenNr ?? "");
                    OleDbDataReader readerAnlage = commandAnlage.ExecuteReader();
                    if (readerAnlage.Read())
                    {
                        Typ = readerAnlage[0].ToString();
                    }
                    else
                    {
                        readerAnlage.Close();
                        return false;
                    }
                    readerAnlage.Close();
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Saves the current Anlage. Empty number or impulse text returns silently, and a new
        /// record (no ID yet) is refused when its number already appears in comboBox_AnlagenNr.
        /// Each binding writes its control value to the row before EndEdit and Update. Afterwards
        /// dataSet is refilled to pick up database-assigned IDs, and the position is restored.
        /// </summary>
        private void SaveAnlageData()
        {
            if ((txtAnlagenNr.Text.Length == 0) || (txtImpulse.Text.Length == 0))
            {
                return;
            }
            if (txtAnlagenID.Text.Length == 0)
            {
                // The duplicate check uses the list as last loaded, not a fresh query.
                for (int k = 0; k < comboBox_AnlagenNr.Items.Count; k++)
                {
                    if (comboBox_AnlagenNr.Items[k].ToString() == txtAnlagenNr.Text)
                    {
                        MessageBox.Show("Die AnlagenNr ist schon vorhanden.", "Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;

                    }
                }
            }
            this.Validate();
            // WriteValue pushes each control's current text into the row. An ArgumentException
            // from one binding is swallowed, and the loop continues with the rest.
            foreach (Binding binding in BindingContext[bindingSource_Anlagen].Bindings)
            {
                try
                {
                    binding.WriteValue();
                }
                catch (ArgumentException)
                {
                }
            }
            bindingSource_Anlagen.EndEdit();
            try
            {
                if (strDBType == "Access")
                {
                    adapter.Update(dataSet);
                }
                else if (strDBType == "SQLServer")
                {
                    sqladapter.Update(dataSet);
                }
                dataSet.AcceptChanges();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Die Anlage konnte nicht gespeichert werden!\r\n" + ex.Message, "Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // After the refill, the position is restored by stepping forward from the first row,
            // bounded by the last row: an old position of 7 with 5 rows stops at 4.
            int position = bindingNavigator_Anlagen.BindingSource.Position;
            SetTableCommands("PM_Anlagen");
            while (bindingNavigator_Anlagen.BindingSource.Position < Math.Min(position, bindingNavigator_Anlagen.BindingSource.Count - 1))
            {
                bindingNavigator_Anlagen.BindingSource.MoveNext();
            }
            toolStripNew.Enabled = true;
            neuToolStripMenuItem.Enabled = true;
            löschenToolStripMenuItem.Enabled = true;
        }
        #endregion

        #region Serialize
        /// <summary>
        /// Writes the 13 settings as a String array, followed by a ConfigObject carrying a culture,
        /// and the slot order must match DeserializeConnect. The file is option.dat in the current
        /// working directory, opened with FileMode.Open, so it must already exist;
        /// DeserializeConnect creates it at startup.
        /// </summary>
        public void SerializeConnect(String DokFolder, String Reserve, String DBType, String AccessServer,
                                     String AccessDatenbank, String SqlServer, String SqlDatenbank,
                                     String SQLConnectionTyp, String SQLUser, String SystemDB, String UseSysDB, String ComPort,
                                     String Fir_File)
        {

            Array arrVal;
            arrVal = Array.CreateInstance(typeof(String), 13);
            arrVal.Initialize();
            arrVal.SetValue(DokFolder, 0);
            arrVal.SetValue(Reserve, 1);
            arrVal.SetValue(DBType, 2);
            arrVal.SetValue(AccessServer, 3);
            arrVal.SetValue(AccessDatenbank, 4);
            arrVal.SetValue(SqlServer, 5);
            arrVal.SetValue(SqlDatenbank, 6);
            arrVal.SetValue(SQLConnectionTyp, 7);
            arrVal.SetValue(SQLUser, 8);
            arrVal.SetValue(SystemDB, 9);
            arrVal.SetValue(UseSysDB, 10);
            arrVal.SetValue(ComPort, 11);
            arrVal.SetValue(Fir_File, 12);

            ConfigObject systemCultureInfoConfigOption;
            CultureInfo dallefenCultureInfo = new CultureInfo(this.strCultureInfo);
            // strCultureInfo was taken from the thread culture in Load. While that culture is
            // unchanged the invariant culture is stored; otherwise the culture from Load is
            // stored.
            if (Thread.CurrentThread.CurrentCulture.LCID.Equals(dallefenCultureInfo.LCID))
            {
                systemCultureInfoConfigOption = new ConfigObject(CultureInfo.InvariantCulture);
            }
            else
            {
                systemCultureInfoConfigOption = new ConfigObject(new CultureInfo(this.strCultureInfo));
            }
            FileStream fs = new FileStream("option.dat", FileMode.Open);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(fs, arrVal);
                formatter.Serialize(fs, systemCultureInfoConfigOption);
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Fehler beim Daten speichern:\n" + e.Message);
                throw;
            }
            finally
            {
                fs.Close();
            }
        }
        /// <summary>
        /// Reads option.dat back into the 13 settings. OpenOrCreate creates an empty file on first
        /// start; deserializing it throws SerializationException, which sets the defaults,
        /// including UseSysDB "NO" and Reserve "0". Only the String array is read, not the
        /// ConfigObject written after it.
        /// </summary>
        public void DeserializeConnect(ref String DokFolder, ref String Reserve, ref String DBType, ref String AccessServer,
                                       ref String AccessDatenbank, ref String SqlServer, ref String SqlDatenbank,
                                       ref String SqlConnectionTyp, ref String SqlUser, ref String SystemDB, ref String UseSysDB, ref String ComPort, ref String Fir_File)
        {
            Array arrVal;
            arrVal = Array.CreateInstance(typeof(String), 13);
            FileStream fs = new FileStream("option.dat", FileMode.OpenOrCreate);
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder admits only String[], so any other type name in the file becomes a
                // SerializationException and leads to the defaults.
                formatter.Binder = new OptionDataBinder();
                arrVal = (Array)formatter.Deserialize(fs);
                DokFolder = Convert.ToString(arrVal.GetValue(0));
                Reserve = Convert.ToString(arrVal.GetValue(1));
                DBType = Convert.ToString(arrVal.GetValue(2));
                AccessServer = Convert.ToString(arrVal.GetValue(3));
                AccessDatenbank = Convert.ToString(arrVal.GetValue(4));
                SqlServer = Convert.ToString(arrVal.GetValue(5));
                SqlDatenbank = Convert.ToString(arrVal.GetValue(6));
                SqlConnectionTyp = Convert.ToString(arrVal.GetValue(7));
                SqlUser = Convert.ToString(arrVal.GetValue(8));
                SystemDB = Convert.ToString(arrVal.GetValue(9));
                UseSysDB = Convert.ToString(arrVal.GetValue(10));
                // Slots 11 and 12 are read separately. A shorter array makes GetValue throw, and
                // then port and firmware file are empty while the other settings stay.
                try
                {
                    ComPort = Convert.ToString(arrVal.GetValue(11));
                    Fir_File = Convert.ToString(arrVal.GetValue(12));
                }
                catch
                {
                    ComPort = "";
                    Fir_File = "";
                }
            }
            catch (SerializationException e)
            {
                Console.WriteLine("Fehler bei Daten einlesen:\n" + e.Message);
                DokFolder = "";
                Reserve = "0";
                DBType = "";
                AccessServer = "";
                AccessDatenbank = "";
                SqlServer = "";
                SqlDatenbank = "";
                SqlConnectionTyp = "";
                SqlUser = "";
                SystemDB = "";
                UseSysDB = "NO";
                ComPort = "";
                Fir_File = "";
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Type filter for DeserializeConnect. It maps exactly the full name of String[] and
        /// rejects every other name with a SerializationException.
        /// </summary>
        private sealed class OptionDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(String[]).FullName)
                {
                    return typeof(String[]);
                }
                throw new SerializationException("Unzulässiger Datentyp in option.dat: " + typeName);
            }
        }

        #endregion
        #region PrivateStuff

        /// <summary>
        /// Encrypts with Rijndael under the given key and IV. Closing the CryptoStream writes the
        /// final padded block, which is why Close comes before ms.ToArray.
        /// </summary>
        private static byte[] EncryptString(byte[] clearText, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearText, 0, clearText.Length);
            cs.Close();

            byte[] encryptedData = ms.ToArray();

            return encryptedData;
        }
        /// <summary>
        /// String wrapper: takes the UTF-16 bytes of the text, derives key and IV from the password
        /// with PasswordDeriveBytes and a fixed salt, and returns Base64. The first GetBytes call
        /// yields the 32-byte key and the second the 16-byte IV, so DecryptString must call them in
        /// the same order.
        /// </summary>
        public static string EncryptString(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C });

            return Convert.ToBase64String(EncryptString(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16)));
        }

        /// <summary>
        /// Mirror of the byte encryptor using a decryptor. Close flushes and removes the padding
        /// before the bytes are read.
        /// </summary>
        private static byte[] DecryptString(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }
        /// <summary>
        /// Reverses EncryptString(string, string): Base64 decode, the same derivation and salt,
        /// then UTF-16 decode. A wrong password or corrupt input can throw while the padding is
        /// removed.
        /// </summary>
        public static string DecryptString(string cipherText, string Password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                new byte[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C });

            byte[] decryptedData = DecryptString(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }


        /// <summary>
        /// Turns a registration string into the operator number. Seven characters after the first
        /// '-' (or from the start if there is none) are decoded, the character after them is
        /// skipped, and the next three digits are the checksum. Each character is a digit or A–G
        /// for 10–16, reduced by 7 − k for position k; for example, '9' at k = 0 gives 2. Only the
        /// first character of each reduced value's text is kept.
        /// </summary>
        public uint DecBetreiberNr(String BetreiberNr)
        {
            String SubSnr1="";
            String SubSnr1_1="";
            String FillString;
            String Buffer;
            int wert;
            int Crc=0;
            int ptrStart = BetreiberNr.IndexOf("-");
            // Seven characters at offsets 1–7 after the '-' and three at offsets 9–11. A shorter
            // string makes Substring throw, which Load treats as an invalid serial.
            for (int k = ptrStart + 1; k < ptrStart + 8; k++)
            {
                SubSnr1 += BetreiberNr.Substring(k, 1);
            }
            for (int k = ptrStart + 9; k < ptrStart + 9 + 3; k++)
            {
                SubSnr1_1 += BetreiberNr.Substring(k, 1);
            }
            FillString = ".......";
            for (short k = 0; k < 7; k++)
            {
                Buffer = SubSnr1.Substring(k, 1);
                if (Buffer == "A")
                {
                    wert = 10;
                }
                else if (Buffer == "B")
                {
                    wert = 11;
                }
                else if (Buffer == "C")
                {
                    wert = 12;
                }
                else if (Buffer == "D")
                {
                    wert = 13;
                }
                else if (Buffer == "E")
                {
                    wert = 14;
                }
                else if (Buffer == "F")
                {
                    wert = 15;
                }
                else if (Buffer == "G")
                {
                    wert = 16;
                }
                else
                {
                    wert = Convert.ToInt16(Buffer);
                }
                wert -= (7 - k);
                Buffer = Convert.ToString(wert);
                // The seven dots keep the inserts apart, so positions 0–3 end up reversed at the
                // front and positions 4–6 reversed after them. With values a to g for k = 0 to 6,
                // the result reads d c b a g f e once the dots are removed.
                if (k < 4)
                {
                    FillString = FillString.Insert(3 - k, Buffer.Substring(0, 1));
                    // The checksum weights are 4, 5, 6, 7 for k = 0 to 3 and 1, 2, 3 for k = 4 to
                    // 6, applied to the reduced values and summed.
                    Crc += wert * (4 + k);
                }
                else
                {
                    FillString = FillString.Insert(8 + (6 - k), Buffer.Substring(0, 1));
                    Crc += wert * (k - 3);
                }
            }
            FillString = FillString.Replace(".", "");
            // A checksum mismatch returns 0 instead of throwing.
            if (Crc != Convert.ToInt32(SubSnr1_1))
            {
                return 0;
            }
            return Convert.ToUInt32(FillString);
        }

        #endregion

        #region Nested Types
        /// <summary>
        /// TextBox that filters typed characters to digits, the current culture's decimal and group
        /// separators, its negative sign, backspace and, when AllowSpace is set, space. Text
        /// assigned in code, through bindings or by paste does not pass through OnKeyPress.
        /// </summary>
        public class NumericTextBox : TextBox
        {
            private bool allowSpace;

            public NumericTextBox()
            {
            }

            protected override void OnKeyPress(KeyPressEventArgs e)
            {
                base.OnKeyPress(e);

                NumberFormatInfo numberFormatInfo = CultureInfo.CurrentCulture.NumberFormat;
                String decimalSeparator = numberFormatInfo.NumberDecimalSeparator;
                String groupSeparator = numberFormatInfo.NumberGroupSeparator;
                String negativeSign = numberFormatInfo.NegativeSign;

                String keyInput = e.KeyChar.ToString();

                // Setting Handled drops the key. base.OnKeyPress runs first, so attached KeyPress
                // handlers see every key.
                if (!Char.IsDigit(e.KeyChar) && !keyInput.Equals(decimalSeparator) && !keyInput.Equals(groupSeparator) && !keyInput.Equals(negativeSign) && e.KeyChar != '\b')
                {
                    if (!allowSpace || e.KeyChar != ' ')
                    {
                        e.Handled = true;
                    }
                }
            }

            /// <summary>
            /// Parses the current text with the current culture; empty or non-numeric text throws
            /// FormatException.
            /// </summary>
            public int IntValue
            {
                get
                {
                    return Int32.Parse(this.Text);
                }
            }

            public decimal DecimalValue
            {
                get
                {
                    return Decimal.Parse(this.Text);
                }
            }

            public bool AllowSpace
            {
                get
                {
                    return allowSpace;
                }
                set
                {
                    allowSpace = value;
                }
            }
        }

        /// <summary>
        /// Thin wrapper over the kernel32 private profile functions for one INI path.
        /// </summary>
        public class IniFile
        {
            public String path;

            [DllImport("kernel32")]
            private static extern long WritePrivateProfileString(String section, String key, String val, String filePath);

            [DllImport("kernel32")]
            private static extern int GetPrivateProfileString(String section, String key, String def, StringBuilder retVal, int size, String filePath);

            public IniFile(String INIPath)
            {
                path = INIPath;
            }

            public void IniWriteValue(String Section, String Key, String Value)
            {
                WritePrivateProfileString(Section, Key, Value, path);
            }

            /// <summary>
            /// Reads into a 255-character buffer. A missing section or key gives the empty default,
            /// and a longer value is cut to fit.
            /// </summary>
            public String IniReadValue(String Section, String Key)
            {
                StringBuilder temp = new StringBuilder(255);
                GetPrivateProfileString(Section, Key, "", temp, 255, path);
                return temp.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Exposes the report nav panel field through a property.
        /// </summary>
        public C1.Win.C1Command.C1NavBarPanel C1NavBarPanel_Report
        {
            get
            {
                return c1NavBarPanel_Report;
            }
            set
            {
                c1NavBarPanel_Report = value;
            }
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard designer dispose: releases components such as timer1 and the binding objects,
        /// then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout and event wiring. The code above relies on these details: nav
        /// panel IDs 1 Karten, 2 Berichte, 3 Anlagen; timer1 enabled at 500 ms from construction;
        /// the navigator's AddNewItem and DeleteItem assigned before their Click handlers are
        /// attached; the second treeView2 node named Tab_ServiceKarten; and both progress bars with
        /// a maximum of 63.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Dallefen));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Anlagen");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Umsatz");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Kundenkarten");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Servicekarten");
            this.c1NavBarPanel_Report = new C1.Win.C1Command.C1NavBarPanel();
            this.progressBar_Report = new System.Windows.Forms.ProgressBar();
            this.panel_RepUmsatzZaehler = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.radioGesamt = new System.Windows.Forms.RadioButton();
            this.radio_Datum = new System.Windows.Forms.RadioButton();
            this.bnt_ShowReport = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.c1NavBarPanel_Karten = new C1.Win.C1Command.C1NavBarPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.panel_Kundenkarten = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.label_ReadOnly = new System.Windows.Forms.Label();
            this.txtStatusKarte = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButton50 = new System.Windows.Forms.RadioButton();
            this.radioButton25 = new System.Windows.Forms.RadioButton();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.checkBox_KarteNeu = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtGuthaben = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.txtReserve = new Form_Dallefen.NumericTextBox();
            this.txtGuthabenNeu = new Form_Dallefen.NumericTextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.txtGesamt = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtDatum = new System.Windows.Forms.TextBox();
            this.progressBarKarten = new System.Windows.Forms.ProgressBar();
            this.txtKartenleserInfo = new System.Windows.Forms.TextBox();
            this.treeView2 = new System.Windows.Forms.TreeView();
            this.btn_Read = new System.Windows.Forms.Button();
            this.btn_Write = new System.Windows.Forms.Button();
            this.panel_Servicekarten = new System.Windows.Forms.Panel();
            this.checkBox_TarifAnderung = new System.Windows.Forms.CheckBox();
            this.checkBox_Service_Upd = new System.Windows.Forms.CheckBox();
            this.checkBox_Service_Init = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBox_AnlagenNr = new System.Windows.Forms.ComboBox();
            this.c1NavBar1 = new C1.Win.C1Command.C1NavBar();
            this.c1NavBarPanel_Anlage = new C1.Win.C1Command.C1NavBarPanel();
            this.txtImpulse = new Form_Dallefen.NumericTextBox();
            this.checkBox_ZweiTarif = new System.Windows.Forms.CheckBox();
            this.bindingNavigator_Anlagen = new System.Windows.Forms.BindingNavigator(this.components);
            this.toolStripNew = new System.Windows.Forms.ToolStripButton();
            this.bindingSource_Anlagen = new System.Windows.Forms.BindingSource(this.components);
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSave = new System.Windows.Forms.ToolStripButton();
            this.lbl_EinhZStand2 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.txtZStand2 = new Form_Dallefen.NumericTextBox();
            this.lbl_ZStand2 = new System.Windows.Forms.Label();
            this.txtZStand1 = new Form_Dallefen.NumericTextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.txtTyp = new System.Windows.Forms.TextBox();
            this.lbl_EinhTarif2 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtGrundkosten = new Form_Dallefen.NumericTextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtTarif2 = new Form_Dallefen.NumericTextBox();
            this.lbl_Tarif2 = new System.Windows.Forms.Label();
            this.txtTarif1 = new Form_Dallefen.NumericTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.radio_Wasser = new System.Windows.Forms.RadioButton();
            this.radio_Strom = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.txtStandort = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtAnlagenNr = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtAnlagenID = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.anlagenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.neuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.speichernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.löschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kartenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kartenLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stornierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kundenkarteRückgabeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.einstellungenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serielleKommunikationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anlageDatenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.benutzergruppenVerwaltenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.benutzerVerwaltenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kennwortÄndernToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label3 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.txtSchiffskennzeichen = new System.Windows.Forms.TextBox();
            this.c1NavBarPanel_Report.SuspendLayout();
            this.panel_RepUmsatzZaehler.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.c1NavBarPanel_Karten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel_Kundenkarten.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel_Servicekarten.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NavBar1)).BeginInit();
            this.c1NavBar1.SuspendLayout();
            this.c1NavBarPanel_Anlage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator_Anlagen)).BeginInit();
            this.bindingNavigator_Anlagen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource_Anlagen)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // c1NavBarPanel_Report
            // 
            this.c1NavBarPanel_Report.Button.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.c1NavBarPanel_Report.Button.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.c1NavBarPanel_Report.Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("resource.SmallImage")));
            this.c1NavBarPanel_Report.Button.Text = "Berichte & Auswertungen";
            this.c1NavBarPanel_Report.Controls.Add(this.progressBar_Report);
            this.c1NavBarPanel_Report.Controls.Add(this.panel_RepUmsatzZaehler);
            this.c1NavBarPanel_Report.Controls.Add(this.bnt_ShowReport);
            this.c1NavBarPanel_Report.Controls.Add(this.treeView1);
            this.c1NavBarPanel_Report.ForeColor = System.Drawing.SystemColors.ControlText;
            this.c1NavBarPanel_Report.ID = 2;
            this.c1NavBarPanel_Report.Name = "c1NavBarPanel_Report";
            this.c1NavBarPanel_Report.Size = new System.Drawing.Size(894, 424);
            this.c1NavBarPanel_Report.GotFocus += new System.EventHandler(this.c1NavBarPanel_Report_GotFocus);
            // 
            // progressBar_Report
            // 
            this.progressBar_Report.Location = new System.Drawing.Point(333, 359);
            this.progressBar_Report.Maximum = 63;
            this.progressBar_Report.Name = "progressBar_Report";
            this.progressBar_Report.Size = new System.Drawing.Size(253, 18);
            this.progressBar_Report.Step = 1;
            this.progressBar_Report.TabIndex = 15;
            // 
            // panel_RepUmsatzZaehler
            // 
            this.panel_RepUmsatzZaehler.Controls.Add(this.groupBox2);
            this.panel_RepUmsatzZaehler.Location = new System.Drawing.Point(168, 12);
            this.panel_RepUmsatzZaehler.Name = "panel_RepUmsatzZaehler";
            this.panel_RepUmsatzZaehler.Size = new System.Drawing.Size(418, 334);
            this.panel_RepUmsatzZaehler.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dateTimePicker1);
            this.groupBox2.Controls.Add(this.dateTimePicker2);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.radioGesamt);
            this.groupBox2.Controls.Add(this.radio_Datum);
            this.groupBox2.Location = new System.Drawing.Point(19, 25);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(361, 100);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Datum";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "";
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dateTimePicker1.Location = new System.Drawing.Point(62, 28);
            this.dateTimePicker1.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker1.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(91, 20);
            this.dateTimePicker1.TabIndex = 1;
            this.dateTimePicker1.Value = new System.DateTime(2008, 7, 24, 0, 0, 0, 0);
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.CustomFormat = "";
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker2.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.dateTimePicker2.Location = new System.Drawing.Point(194, 28);
            this.dateTimePicker2.MaxDate = new System.DateTime(2100, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker2.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(89, 20);
            this.dateTimePicker2.TabIndex = 2;
            this.dateTimePicker2.Value = new System.DateTime(2008, 7, 24, 0, 0, 0, 0);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(164, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "bis";
            // 
            // radioGesamt
            // 
            this.radioGesamt.AutoSize = true;
            this.radioGesamt.Location = new System.Drawing.Point(10, 63);
            this.radioGesamt.Name = "radioGesamt";
            this.radioGesamt.Size = new System.Drawing.Size(61, 17);
            this.radioGesamt.TabIndex = 5;
            this.radioGesamt.TabStop = true;
            this.radioGesamt.Text = "Gesamt";
            this.radioGesamt.UseVisualStyleBackColor = true;
            this.radioGesamt.CheckedChanged += new System.EventHandler(this.radioGesamt_CheckedChanged);
            // 
            // radio_Datum
            // 
            this.radio_Datum.AutoSize = true;
            this.radio_Datum.Location = new System.Drawing.Point(10, 30);
            this.radio_Datum.Name = "radio_Datum";
            this.radio_Datum.Size = new System.Drawing.Size(45, 17);
            this.radio_Datum.TabIndex = 4;
            this.radio_Datum.TabStop = true;
            this.radio_Datum.Text = "vom";
            this.radio_Datum.UseVisualStyleBackColor = true;
            this.radio_Datum.CheckedChanged += new System.EventHandler(this.radio_Datum_CheckedChanged);
            // 
            // bnt_ShowReport
            // 
            this.bnt_ShowReport.Location = new System.Drawing.Point(168, 352);
            this.bnt_ShowReport.Name = "bnt_ShowReport";
            this.bnt_ShowReport.Size = new System.Drawing.Size(147, 31);
            this.bnt_ShowReport.TabIndex = 8;
            this.bnt_ShowReport.Text = "Bericht Anzeigen...";
            this.bnt_ShowReport.UseVisualStyleBackColor = true;
            this.bnt_ShowReport.Click += new System.EventHandler(this.bnt_ShowReport_Click);
            // 
            // treeView1
            // 
            this.treeView1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.ForeColor = System.Drawing.Color.Yellow;
            this.treeView1.HotTracking = true;
            this.treeView1.Location = new System.Drawing.Point(-1, 0);
            this.treeView1.Name = "treeView1";
            treeNode1.ForeColor = System.Drawing.Color.DarkGreen;
            treeNode1.Name = "TreeAnlagen";
            treeNode1.Text = "Anlagen";
            treeNode2.ForeColor = System.Drawing.Color.DarkGreen;
            treeNode2.Name = "TreeUmsatz";
            treeNode2.Text = "Umsatz";
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.treeView1.ShowLines = false;
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(163, 412);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // c1NavBarPanel_Karten
            // 
            this.c1NavBarPanel_Karten.Button.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
            this.c1NavBarPanel_Karten.Button.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.c1NavBarPanel_Karten.Button.SmallImage = ((System.Drawing.Image)(resources.GetObject("resource.SmallImage1")));
            this.c1NavBarPanel_Karten.Button.Text = "Karten";
            this.c1NavBarPanel_Karten.Controls.Add(this.pictureBox1);
            this.c1NavBarPanel_Karten.Controls.Add(this.label11);
            this.c1NavBarPanel_Karten.Controls.Add(this.txtInfo);
            this.c1NavBarPanel_Karten.Controls.Add(this.label19);
            this.c1NavBarPanel_Karten.Controls.Add(this.panel_Kundenkarten);
            this.c1NavBarPanel_Karten.Controls.Add(this.txtDatum);
            this.c1NavBarPanel_Karten.Controls.Add(this.progressBarKarten);
            this.c1NavBarPanel_Karten.Controls.Add(this.txtKartenleserInfo);
            this.c1NavBarPanel_Karten.Controls.Add(this.treeView2);
            this.c1NavBarPanel_Karten.Controls.Add(this.btn_Read);
            this.c1NavBarPanel_Karten.Controls.Add(this.btn_Write);
            this.c1NavBarPanel_Karten.Controls.Add(this.panel_Servicekarten);
            this.c1NavBarPanel_Karten.ID = 1;
            this.c1NavBarPanel_Karten.Name = "c1NavBarPanel_Karten";
            this.c1NavBarPanel_Karten.Size = new System.Drawing.Size(894, 424);
            this.c1NavBarPanel_Karten.GotFocus += new System.EventHandler(this.c1NavBarPanel_Karten_GotFocus);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pictureBox1.Image = global::Dallefen.Properties.Resources.RfidCard;
            this.pictureBox1.Location = new System.Drawing.Point(472, 364);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(51, 34);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(536, 11);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 13);
            this.label11.TabIndex = 17;
            this.label11.Text = "Info Karte";
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtInfo.Font = new System.Drawing.Font("Courier New", 7.783784F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtInfo.Location = new System.Drawing.Point(539, 37);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.ShortcutsEnabled = false;
            this.txtInfo.Size = new System.Drawing.Size(324, 298);
            this.txtInfo.TabIndex = 16;
            this.txtInfo.TabStop = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(166, 11);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 13);
            this.label19.TabIndex = 12;
            this.label19.Text = "Datum";
            // 
            // panel_Kundenkarten
            // 
            this.panel_Kundenkarten.Controls.Add(this.txtSchiffskennzeichen);
            this.panel_Kundenkarten.Controls.Add(this.label14);
            this.panel_Kundenkarten.Controls.Add(this.label_ReadOnly);
            this.panel_Kundenkarten.Controls.Add(this.txtStatusKarte);
            this.panel_Kundenkarten.Controls.Add(this.label25);
            this.panel_Kundenkarten.Controls.Add(this.groupBox4);
            this.panel_Kundenkarten.Location = new System.Drawing.Point(154, 33);
            this.panel_Kundenkarten.Name = "panel_Kundenkarten";
            this.panel_Kundenkarten.Size = new System.Drawing.Size(368, 299);
            this.panel_Kundenkarten.TabIndex = 15;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 250);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 13);
            this.label14.TabIndex = 25;
            this.label14.Text = "Schiffskennzeichen";
            // 
            // label_ReadOnly
            // 
            this.label_ReadOnly.AutoSize = true;
            this.label_ReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.label_ReadOnly.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.label_ReadOnly.Location = new System.Drawing.Point(3, 286);
            this.label_ReadOnly.Name = "label_ReadOnly";
            this.label_ReadOnly.Size = new System.Drawing.Size(227, 13);
            this.label_ReadOnly.TabIndex = 16;
            this.label_ReadOnly.Text = "     Kundenkarten können nur gelesen werden!";
            this.label_ReadOnly.Visible = false;
            // 
            // txtStatusKarte
            // 
            this.txtStatusKarte.BackColor = System.Drawing.SystemColors.Control;
            this.txtStatusKarte.Location = new System.Drawing.Point(84, 13);
            this.txtStatusKarte.Name = "txtStatusKarte";
            this.txtStatusKarte.ReadOnly = true;
            this.txtStatusKarte.Size = new System.Drawing.Size(181, 20);
            this.txtStatusKarte.TabIndex = 15;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 16);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(65, 13);
            this.label25.TabIndex = 14;
            this.label25.Text = "Status Karte";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButton50);
            this.groupBox4.Controls.Add(this.radioButton25);
            this.groupBox4.Controls.Add(this.radioButton10);
            this.groupBox4.Controls.Add(this.checkBox_KarteNeu);
            this.groupBox4.Controls.Add(this.label24);
            this.groupBox4.Controls.Add(this.txtGuthaben);
            this.groupBox4.Controls.Add(this.label28);
            this.groupBox4.Controls.Add(this.label29);
            this.groupBox4.Controls.Add(this.label30);
            this.groupBox4.Controls.Add(this.txtReserve);
            this.groupBox4.Controls.Add(this.txtGuthabenNeu);
            this.groupBox4.Controls.Add(this.label26);
            this.groupBox4.Controls.Add(this.label31);
            this.groupBox4.Controls.Add(this.txtGesamt);
            this.groupBox4.Controls.Add(this.label32);
            this.groupBox4.Location = new System.Drawing.Point(3, 49);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(362, 184);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Guthaben";
            // 
            // radioButton50
            // 
            this.radioButton50.AutoSize = true;
            this.radioButton50.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.radioButton50.Location = new System.Drawing.Point(194, 122);
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.Size = new System.Drawing.Size(52, 17);
            this.radioButton50.TabIndex = 24;
            this.radioButton50.TabStop = true;
            this.radioButton50.Text = "50,- €";
            this.radioButton50.UseVisualStyleBackColor = true;
            this.radioButton50.CheckedChanged += new System.EventHandler(this.radioButton50_CheckedChanged);
            // 
            // radioButton25
            // 
            this.radioButton25.AutoSize = true;
            this.radioButton25.ForeColor = System.Drawing.Color.ForestGreen;
            this.radioButton25.Location = new System.Drawing.Point(194, 100);
            this.radioButton25.Name = "radioButton25";
            this.radioButton25.Size = new System.Drawing.Size(52, 17);
            this.radioButton25.TabIndex = 23;
            this.radioButton25.TabStop = true;
            this.radioButton25.Text = "25,- €";
            this.radioButton25.UseVisualStyleBackColor = true;
            this.radioButton25.CheckedChanged += new System.EventHandler(this.radioButton25_CheckedChanged);
            // 
            // radioButton10
            // 
            this.radioButton10.AutoSize = true;
            this.radioButton10.ForeColor = System.Drawing.Color.Blue;
            this.radioButton10.Location = new System.Drawing.Point(194, 79);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(52, 17);
            this.radioButton10.TabIndex = 22;
            this.radioButton10.TabStop = true;
            this.radioButton10.Text = "10,- €";
            this.radioButton10.UseVisualStyleBackColor = true;
            this.radioButton10.CheckedChanged += new System.EventHandler(this.radioButton10_CheckedChanged);
            // 
            // checkBox_KarteNeu
            // 
            this.checkBox_KarteNeu.AutoSize = true;
            this.checkBox_KarteNeu.Location = new System.Drawing.Point(194, 155);
            this.checkBox_KarteNeu.Name = "checkBox_KarteNeu";
            this.checkBox_KarteNeu.Size = new System.Drawing.Size(135, 17);
            this.checkBox_KarteNeu.TabIndex = 16;
            this.checkBox_KarteNeu.Text = "Karten Historie löschen";
            this.checkBox_KarteNeu.UseVisualStyleBackColor = true;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(10, 29);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(32, 13);
            this.label24.TabIndex = 4;
            this.label24.Text = "Karte";
            // 
            // txtGuthaben
            // 
            this.txtGuthaben.Location = new System.Drawing.Point(81, 26);
            this.txtGuthaben.Name = "txtGuthaben";
            this.txtGuthaben.ReadOnly = true;
            this.txtGuthaben.Size = new System.Drawing.Size(68, 20);
            this.txtGuthaben.TabIndex = 12;
            this.txtGuthaben.TextChanged += new System.EventHandler(this.txtGuthaben_TextChanged);
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(159, 33);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(13, 13);
            this.label28.TabIndex = 19;
            this.label28.Text = "€";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(160, 156);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(13, 13);
            this.label29.TabIndex = 21;
            this.label29.Text = "€";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.Location = new System.Drawing.Point(160, 79);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(15, 15);
            this.label30.TabIndex = 20;
            this.label30.Text = "€";
            // 
            // txtReserve
            // 
            this.txtReserve.AllowSpace = false;
            this.txtReserve.Location = new System.Drawing.Point(285, 28);
            this.txtReserve.Name = "txtReserve";
            this.txtReserve.Size = new System.Drawing.Size(52, 20);
            this.txtReserve.TabIndex = 8;
            this.txtReserve.TextChanged += new System.EventHandler(this.txtReserve_TextChanged);
            // 
            // txtGuthabenNeu
            // 
            this.txtGuthabenNeu.AllowSpace = false;
            this.txtGuthabenNeu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.txtGuthabenNeu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGuthabenNeu.Location = new System.Drawing.Point(81, 74);
            this.txtGuthabenNeu.Name = "txtGuthabenNeu";
            this.txtGuthabenNeu.Size = new System.Drawing.Size(68, 22);
            this.txtGuthabenNeu.TabIndex = 15;
            this.txtGuthabenNeu.TextChanged += new System.EventHandler(this.txtGuthabenNeu_TextChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(194, 29);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(77, 13);
            this.label26.TabIndex = 7;
            this.label26.Text = "Reserve (STS)";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(9, 74);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(33, 15);
            this.label31.TabIndex = 14;
            this.label31.Text = "Neu";
            // 
            // txtGesamt
            // 
            this.txtGesamt.Location = new System.Drawing.Point(81, 153);
            this.txtGesamt.Name = "txtGesamt";
            this.txtGesamt.ReadOnly = true;
            this.txtGesamt.Size = new System.Drawing.Size(68, 20);
            this.txtGesamt.TabIndex = 15;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(9, 156);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(43, 13);
            this.label32.TabIndex = 14;
            this.label32.Text = "Gesamt";
            // 
            // txtDatum
            // 
            this.txtDatum.BackColor = System.Drawing.SystemColors.Control;
            this.txtDatum.Location = new System.Drawing.Point(239, 11);
            this.txtDatum.Name = "txtDatum";
            this.txtDatum.ReadOnly = true;
            this.txtDatum.Size = new System.Drawing.Size(181, 20);
            this.txtDatum.TabIndex = 12;
            // 
            // progressBarKarten
            // 
            this.progressBarKarten.Location = new System.Drawing.Point(539, 350);
            this.progressBarKarten.Maximum = 63;
            this.progressBarKarten.Name = "progressBarKarten";
            this.progressBarKarten.Size = new System.Drawing.Size(324, 18);
            this.progressBarKarten.Step = 1;
            this.progressBarKarten.TabIndex = 14;
            // 
            // txtKartenleserInfo
            // 
            this.txtKartenleserInfo.BackColor = System.Drawing.SystemColors.Control;
            this.txtKartenleserInfo.Location = new System.Drawing.Point(539, 378);
            this.txtKartenleserInfo.Name = "txtKartenleserInfo";
            this.txtKartenleserInfo.ReadOnly = true;
            this.txtKartenleserInfo.Size = new System.Drawing.Size(324, 20);
            this.txtKartenleserInfo.TabIndex = 12;
            // 
            // treeView2
            // 
            this.treeView2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.treeView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView2.ForeColor = System.Drawing.Color.Yellow;
            this.treeView2.HotTracking = true;
            this.treeView2.Location = new System.Drawing.Point(0, 0);
            this.treeView2.Name = "treeView2";
            treeNode3.ForeColor = System.Drawing.Color.Maroon;
            treeNode3.Name = "Tab_Kundenkarten";
            treeNode3.Text = "Kundenkarten";
            treeNode4.ForeColor = System.Drawing.Color.Maroon;
            treeNode4.Name = "Tab_ServiceKarten";
            treeNode4.Text = "Servicekarten";
            this.treeView2.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3,
            treeNode4});
            this.treeView2.ShowLines = false;
            this.treeView2.ShowRootLines = false;
            this.treeView2.Size = new System.Drawing.Size(148, 415);
            this.treeView2.TabIndex = 1;
            this.treeView2.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView2_AfterSelect);
            this.treeView2.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView2_NodeMouseClick);
            // 
            // btn_Read
            // 
            this.btn_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Read.ForeColor = System.Drawing.Color.Green;
            this.btn_Read.Location = new System.Drawing.Point(297, 371);
            this.btn_Read.Name = "btn_Read";
            this.btn_Read.Size = new System.Drawing.Size(123, 27);
            this.btn_Read.TabIndex = 10;
            this.btn_Read.Text = "Lesen";
            this.btn_Read.UseVisualStyleBackColor = true;
            this.btn_Read.Click += new System.EventHandler(this.btn_Read_Click);
            // 
            // btn_Write
            // 
            this.btn_Write.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Write.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btn_Write.Location = new System.Drawing.Point(155, 371);
            this.btn_Write.Name = "btn_Write";
            this.btn_Write.Size = new System.Drawing.Size(115, 27);
            this.btn_Write.TabIndex = 1;
            this.btn_Write.Text = "Schreiben";
            this.btn_Write.UseVisualStyleBackColor = true;
            this.btn_Write.Click += new System.EventHandler(this.btn_Write_Click);
            // 
            // panel_Servicekarten
            // 
            this.panel_Servicekarten.Controls.Add(this.checkBox_TarifAnderung);
            this.panel_Servicekarten.Controls.Add(this.checkBox_Service_Upd);
            this.panel_Servicekarten.Controls.Add(this.checkBox_Service_Init);
            this.panel_Servicekarten.Controls.Add(this.label7);
            this.panel_Servicekarten.Controls.Add(this.comboBox_AnlagenNr);
            this.panel_Servicekarten.Location = new System.Drawing.Point(154, 37);
            this.panel_Servicekarten.Name = "panel_Servicekarten";
            this.panel_Servicekarten.Size = new System.Drawing.Size(379, 298);
            this.panel_Servicekarten.TabIndex = 12;
            // 
            // checkBox_TarifAnderung
            // 
            this.checkBox_TarifAnderung.AutoSize = true;
            this.checkBox_TarifAnderung.Location = new System.Drawing.Point(85, 89);
            this.checkBox_TarifAnderung.Name = "checkBox_TarifAnderung";
            this.checkBox_TarifAnderung.Size = new System.Drawing.Size(92, 17);
            this.checkBox_TarifAnderung.TabIndex = 16;
            this.checkBox_TarifAnderung.Text = "Tarifänderung";
            this.checkBox_TarifAnderung.UseVisualStyleBackColor = true;
            this.checkBox_TarifAnderung.CheckedChanged += new System.EventHandler(this.checkBox_TarifAnderung_CheckedChanged);
            // 
            // checkBox_Service_Upd
            // 
            this.checkBox_Service_Upd.AutoSize = true;
            this.checkBox_Service_Upd.Checked = true;
            this.checkBox_Service_Upd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Service_Upd.Location = new System.Drawing.Point(85, 114);
            this.checkBox_Service_Upd.Name = "checkBox_Service_Upd";
            this.checkBox_Service_Upd.Size = new System.Drawing.Size(106, 17);
            this.checkBox_Service_Upd.TabIndex = 7;
            this.checkBox_Service_Upd.Text = "Firmware Update";
            this.checkBox_Service_Upd.UseVisualStyleBackColor = true;
            this.checkBox_Service_Upd.Visible = false;
            // 
            // checkBox_Service_Init
            // 
            this.checkBox_Service_Init.AutoSize = true;
            this.checkBox_Service_Init.Location = new System.Drawing.Point(85, 64);
            this.checkBox_Service_Init.Name = "checkBox_Service_Init";
            this.checkBox_Service_Init.Size = new System.Drawing.Size(80, 17);
            this.checkBox_Service_Init.TabIndex = 6;
            this.checkBox_Service_Init.Text = "Initialisieren";
            this.checkBox_Service_Init.UseVisualStyleBackColor = true;
            this.checkBox_Service_Init.CheckedChanged += new System.EventHandler(this.checkBox_Service_Init_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "AnlagenNr";
            // 
            // comboBox_AnlagenNr
            // 
            this.comboBox_AnlagenNr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_AnlagenNr.FormattingEnabled = true;
            this.comboBox_AnlagenNr.Location = new System.Drawing.Point(85, 18);
            this.comboBox_AnlagenNr.Name = "comboBox_AnlagenNr";
            this.comboBox_AnlagenNr.Size = new System.Drawing.Size(181, 21);
            this.comboBox_AnlagenNr.TabIndex = 4;
            this.comboBox_AnlagenNr.TextChanged += new System.EventHandler(this.comboBox_AnlagenNr_TextChanged);
            // 
            // c1NavBar1
            // 
            this.c1NavBar1.Controls.Add(this.c1NavBarPanel_Anlage);
            this.c1NavBar1.Controls.Add(this.c1NavBarPanel_Karten);
            this.c1NavBar1.Controls.Add(this.c1NavBarPanel_Report);
            this.c1NavBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.c1NavBar1.Location = new System.Drawing.Point(0, 24);
            this.c1NavBar1.Name = "c1NavBar1";
            this.c1NavBar1.Size = new System.Drawing.Size(896, 586);
            this.c1NavBar1.StackButtonCount = 3;
            this.c1NavBar1.UIStrings.Content = new string[] {
            "NavBarAddRemoveMenuText:",
            "NavBarOptionsMenuText:",
            "NavBarHideButtonsMenuText:",
            "NavBarShowButtonsMenuText:",
            "NavBarCustomizeButtonsToolTipText:"};
            this.c1NavBar1.VisualStyle = C1.Win.C1Command.VisualStyle.Office2007Blue;
            this.c1NavBar1.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2007Blue;
            this.c1NavBar1.SelectedPanelChanged += new System.EventHandler(this.c1NavBar1_SelectedPanelChanged);
            // 
            // c1NavBarPanel_Anlage
            // 
            this.c1NavBarPanel_Anlage.Button.Image = global::Dallefen.Properties.Resources.ANLAGEN;
            this.c1NavBarPanel_Anlage.Button.SmallImage = global::Dallefen.Properties.Resources.ANLAGEN;
            this.c1NavBarPanel_Anlage.Button.Text = "Anlagen";
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtImpulse);
            this.c1NavBarPanel_Anlage.Controls.Add(this.checkBox_ZweiTarif);
            this.c1NavBarPanel_Anlage.Controls.Add(this.bindingNavigator_Anlagen);
            this.c1NavBarPanel_Anlage.Controls.Add(this.lbl_EinhZStand2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label35);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtZStand2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.lbl_ZStand2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtZStand1);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label33);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtTyp);
            this.c1NavBarPanel_Anlage.Controls.Add(this.lbl_EinhTarif2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label17);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label16);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtGrundkosten);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label15);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtTarif2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.lbl_Tarif2);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtTarif1);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label13);
            this.c1NavBarPanel_Anlage.Controls.Add(this.radio_Wasser);
            this.c1NavBarPanel_Anlage.Controls.Add(this.radio_Strom);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label12);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtStandort);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label10);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtAnlagenNr);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label9);
            this.c1NavBarPanel_Anlage.Controls.Add(this.txtAnlagenID);
            this.c1NavBarPanel_Anlage.Controls.Add(this.label8);
            this.c1NavBarPanel_Anlage.ID = 3;
            this.c1NavBarPanel_Anlage.Name = "c1NavBarPanel_Anlage";
            this.c1NavBarPanel_Anlage.Size = new System.Drawing.Size(894, 424);
            this.c1NavBarPanel_Anlage.Leave += new System.EventHandler(this.c1NavBarPanel_Anlage_Leave);
            this.c1NavBarPanel_Anlage.Enter += new System.EventHandler(this.c1NavBarPanel_Anlage_Enter);
            // 
            // txtImpulse
            // 
            this.txtImpulse.AllowSpace = false;
            this.txtImpulse.BackColor = System.Drawing.Color.White;
            this.txtImpulse.Location = new System.Drawing.Point(130, 144);
            this.txtImpulse.Name = "txtImpulse";
            this.txtImpulse.ReadOnly = true;
            this.txtImpulse.Size = new System.Drawing.Size(38, 20);
            this.txtImpulse.TabIndex = 29;
            // 
            // checkBox_ZweiTarif
            // 
            this.checkBox_ZweiTarif.AutoSize = true;
            this.checkBox_ZweiTarif.Location = new System.Drawing.Point(606, 60);
            this.checkBox_ZweiTarif.Name = "checkBox_ZweiTarif";
            this.checkBox_ZweiTarif.Size = new System.Drawing.Size(70, 17);
            this.checkBox_ZweiTarif.TabIndex = 28;
            this.checkBox_ZweiTarif.Text = "ZweiTarif";
            this.checkBox_ZweiTarif.UseVisualStyleBackColor = true;
            this.checkBox_ZweiTarif.Visible = false;
            this.checkBox_ZweiTarif.CheckedChanged += new System.EventHandler(this.checkBox_ZweiTarif_CheckedChanged);
            // 
            // bindingNavigator_Anlagen
            // 
            this.bindingNavigator_Anlagen.AddNewItem = this.toolStripNew;
            this.bindingNavigator_Anlagen.BindingSource = this.bindingSource_Anlagen;
            this.bindingNavigator_Anlagen.CountItem = this.toolStripLabel1;
            this.bindingNavigator_Anlagen.DeleteItem = this.toolStripButton2;
            this.bindingNavigator_Anlagen.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.toolStripButton3,
            this.toolStripButton4,
            this.toolStripSeparator3,
            this.toolStripTextBox1,
            this.toolStripLabel1,
            this.toolStripSeparator4,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripSeparator5,
            this.toolStripNew,
            this.toolStripButton2,
            this.toolStripSave});
            this.bindingNavigator_Anlagen.Location = new System.Drawing.Point(0, 0);
            this.bindingNavigator_Anlagen.MoveFirstItem = this.toolStripButton3;
            this.bindingNavigator_Anlagen.MoveLastItem = this.toolStripButton6;
            this.bindingNavigator_Anlagen.MoveNextItem = this.toolStripButton5;
            this.bindingNavigator_Anlagen.MovePreviousItem = this.toolStripButton4;
            this.bindingNavigator_Anlagen.Name = "bindingNavigator_Anlagen";
            this.bindingNavigator_Anlagen.PositionItem = this.toolStripTextBox1;
            this.bindingNavigator_Anlagen.Size = new System.Drawing.Size(894, 27);
            this.bindingNavigator_Anlagen.TabIndex = 1;
            this.bindingNavigator_Anlagen.Text = "bindingNavigator_Anlage";
            // 
            // toolStripNew
            // 
            this.toolStripNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripNew.Image")));
            this.toolStripNew.Name = "toolStripNew";
            this.toolStripNew.RightToLeftAutoMirrorImage = true;
            this.toolStripNew.Size = new System.Drawing.Size(23, 24);
            this.toolStripNew.Text = "Neu hinzufügen";
            this.toolStripNew.Click += new System.EventHandler(this.bindingNavigatorNewItem_Click);
            // 
            // bindingSource_Anlagen
            // 
            this.bindingSource_Anlagen.CurrentChanged += new System.EventHandler(this.bindingSource_Anlagen_CurrentChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(44, 24);
            this.toolStripLabel1.Text = "von {0}";
            this.toolStripLabel1.ToolTipText = "Die Gesamtanzahl der Elemente.";
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.RightToLeftAutoMirrorImage = true;
            this.toolStripButton2.Size = new System.Drawing.Size(23, 24);
            this.toolStripButton2.Text = "Löschen";
            this.toolStripButton2.Click += new System.EventHandler(this.bindingNavigatorDeleteItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.RightToLeftAutoMirrorImage = true;
            this.toolStripButton3.Size = new System.Drawing.Size(23, 24);
            this.toolStripButton3.Text = "Erste verschieben";
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.RightToLeftAutoMirrorImage = true;
            this.toolStripButton4.Size = new System.Drawing.Size(23, 24);
            this.toolStripButton4.Text = "Vorherige verschieben";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.AccessibleName = "Position";
            this.toolStripTextBox1.AutoSize = false;
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(50, 27);
            this.toolStripTextBox1.Text = "0";
            this.toolStripTextBox1.ToolTipText = "Aktuelle Position";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.RightToLeftAutoMirrorImage = true;
            this.toolStripButton5.Size = new System.Drawing.Size(23, 24);
            this.toolStripButton5.Text = "Nächste verschieben";
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.RightToLeftAutoMirrorImage = true;
            this.toolStripButton6.Size = new System.Drawing.Size(23, 24);
            this.toolStripButton6.Text = "Letzte verschieben";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 27);
            // 
            // toolStripSave
            // 
            this.toolStripSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSave.Image")));
            this.toolStripSave.Name = "toolStripSave";
            this.toolStripSave.Size = new System.Drawing.Size(23, 24);
            this.toolStripSave.Text = "Daten speichern";
            this.toolStripSave.Click += new System.EventHandler(this.bindingNavigatorSaveItem_Click);
            // 
            // lbl_EinhZStand2
            // 
            this.lbl_EinhZStand2.AutoSize = true;
            this.lbl_EinhZStand2.Location = new System.Drawing.Point(684, 143);
            this.lbl_EinhZStand2.Name = "lbl_EinhZStand2";
            this.lbl_EinhZStand2.Size = new System.Drawing.Size(30, 13);
            this.lbl_EinhZStand2.TabIndex = 27;
            this.lbl_EinhZStand2.Text = "kWh";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(452, 143);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(30, 13);
            this.label35.TabIndex = 26;
            this.label35.Text = "kWh";
            // 
            // txtZStand2
            // 
            this.txtZStand2.AllowSpace = false;
            this.txtZStand2.BackColor = System.Drawing.Color.White;
            this.txtZStand2.Location = new System.Drawing.Point(611, 140);
            this.txtZStand2.Name = "txtZStand2";
            this.txtZStand2.Size = new System.Drawing.Size(65, 20);
            this.txtZStand2.TabIndex = 6;
            this.txtZStand2.TextChanged += new System.EventHandler(this.txtZStand2_TextChanged);
            // 
            // lbl_ZStand2
            // 
            this.lbl_ZStand2.AutoSize = true;
            this.lbl_ZStand2.Location = new System.Drawing.Point(514, 143);
            this.lbl_ZStand2.Name = "lbl_ZStand2";
            this.lbl_ZStand2.Size = new System.Drawing.Size(72, 13);
            this.lbl_ZStand2.TabIndex = 24;
            this.lbl_ZStand2.Text = "Zählerstand 2";
            // 
            // txtZStand1
            // 
            this.txtZStand1.AllowSpace = false;
            this.txtZStand1.BackColor = System.Drawing.Color.White;
            this.txtZStand1.Location = new System.Drawing.Point(381, 140);
            this.txtZStand1.Name = "txtZStand1";
            this.txtZStand1.Size = new System.Drawing.Size(65, 20);
            this.txtZStand1.TabIndex = 4;
            this.txtZStand1.TextChanged += new System.EventHandler(this.txtZStand1_TextChanged);
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(287, 143);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(63, 13);
            this.label33.TabIndex = 22;
            this.label33.Text = "Zählerstand";
            // 
            // txtTyp
            // 
            this.txtTyp.BackColor = System.Drawing.SystemColors.Control;
            this.txtTyp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTyp.ForeColor = System.Drawing.SystemColors.Control;
            this.txtTyp.Location = new System.Drawing.Point(474, 59);
            this.txtTyp.Name = "txtTyp";
            this.txtTyp.Size = new System.Drawing.Size(56, 13);
            this.txtTyp.TabIndex = 0;
            this.txtTyp.TabStop = false;
            this.txtTyp.Text = "Strom";
            // 
            // lbl_EinhTarif2
            // 
            this.lbl_EinhTarif2.AutoSize = true;
            this.lbl_EinhTarif2.Location = new System.Drawing.Point(210, 242);
            this.lbl_EinhTarif2.Name = "lbl_EinhTarif2";
            this.lbl_EinhTarif2.Size = new System.Drawing.Size(47, 13);
            this.lbl_EinhTarif2.TabIndex = 20;
            this.lbl_EinhTarif2.Text = "€ / kWh";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(210, 282);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(43, 13);
            this.label17.TabIndex = 19;
            this.label17.Text = "€ / Tag";
            this.label17.Visible = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(210, 199);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(47, 13);
            this.label16.TabIndex = 18;
            this.label16.Text = "€ / kWh";
            // 
            // txtGrundkosten
            // 
            this.txtGrundkosten.AllowSpace = false;
            this.txtGrundkosten.BackColor = System.Drawing.Color.White;
            this.txtGrundkosten.Location = new System.Drawing.Point(130, 282);
            this.txtGrundkosten.Name = "txtGrundkosten";
            this.txtGrundkosten.Size = new System.Drawing.Size(65, 20);
            this.txtGrundkosten.TabIndex = 7;
            this.txtGrundkosten.Visible = false;
            this.txtGrundkosten.TextChanged += new System.EventHandler(this.txtGrundkosten_TextChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(36, 282);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(68, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "Grundkosten";
            this.label15.Visible = false;
            // 
            // txtTarif2
            // 
            this.txtTarif2.AllowSpace = false;
            this.txtTarif2.BackColor = System.Drawing.Color.White;
            this.txtTarif2.Location = new System.Drawing.Point(130, 237);
            this.txtTarif2.Name = "txtTarif2";
            this.txtTarif2.Size = new System.Drawing.Size(65, 20);
            this.txtTarif2.TabIndex = 6;
            this.txtTarif2.TextChanged += new System.EventHandler(this.txtTarif2_TextChanged);
            // 
            // lbl_Tarif2
            // 
            this.lbl_Tarif2.AutoSize = true;
            this.lbl_Tarif2.Location = new System.Drawing.Point(36, 241);
            this.lbl_Tarif2.Name = "lbl_Tarif2";
            this.lbl_Tarif2.Size = new System.Drawing.Size(37, 13);
            this.lbl_Tarif2.TabIndex = 14;
            this.lbl_Tarif2.Text = "Tarif 2";
            // 
            // txtTarif1
            // 
            this.txtTarif1.AllowSpace = false;
            this.txtTarif1.BackColor = System.Drawing.Color.White;
            this.txtTarif1.Location = new System.Drawing.Point(130, 199);
            this.txtTarif1.Name = "txtTarif1";
            this.txtTarif1.Size = new System.Drawing.Size(65, 20);
            this.txtTarif1.TabIndex = 5;
            this.txtTarif1.TextChanged += new System.EventHandler(this.txtTarif1_TextChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(36, 199);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(28, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Tarif";
            // 
            // radio_Wasser
            // 
            this.radio_Wasser.AutoSize = true;
            this.radio_Wasser.Location = new System.Drawing.Point(385, 57);
            this.radio_Wasser.Name = "radio_Wasser";
            this.radio_Wasser.Size = new System.Drawing.Size(61, 17);
            this.radio_Wasser.TabIndex = 9;
            this.radio_Wasser.Text = "Wasser";
            this.radio_Wasser.UseVisualStyleBackColor = true;
            this.radio_Wasser.CheckedChanged += new System.EventHandler(this.radio_Wasser_CheckedChanged);
            // 
            // radio_Strom
            // 
            this.radio_Strom.AutoSize = true;
            this.radio_Strom.Checked = true;
            this.radio_Strom.Location = new System.Drawing.Point(290, 57);
            this.radio_Strom.Name = "radio_Strom";
            this.radio_Strom.Size = new System.Drawing.Size(52, 17);
            this.radio_Strom.TabIndex = 8;
            this.radio_Strom.TabStop = true;
            this.radio_Strom.Text = "Strom";
            this.radio_Strom.UseVisualStyleBackColor = true;
            this.radio_Strom.CheckedChanged += new System.EventHandler(this.radio_Strom_CheckedChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(36, 144);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "Impulse / kWh";
            // 
            // txtStandort
            // 
            this.txtStandort.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtStandort.Location = new System.Drawing.Point(381, 99);
            this.txtStandort.Name = "txtStandort";
            this.txtStandort.Size = new System.Drawing.Size(295, 20);
            this.txtStandort.TabIndex = 2;
            this.txtStandort.TextChanged += new System.EventHandler(this.txtStandort_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(287, 102);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(47, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "Standort";
            // 
            // txtAnlagenNr
            // 
            this.txtAnlagenNr.Location = new System.Drawing.Point(130, 99);
            this.txtAnlagenNr.MaxLength = 16;
            this.txtAnlagenNr.Name = "txtAnlagenNr";
            this.txtAnlagenNr.Size = new System.Drawing.Size(132, 20);
            this.txtAnlagenNr.TabIndex = 1;
            this.txtAnlagenNr.TextChanged += new System.EventHandler(this.txtAnlagenNr_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 102);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(63, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "Anlagen Nr.";
            // 
            // txtAnlagenID
            // 
            this.txtAnlagenID.Location = new System.Drawing.Point(130, 57);
            this.txtAnlagenID.Name = "txtAnlagenID";
            this.txtAnlagenID.ReadOnly = true;
            this.txtAnlagenID.Size = new System.Drawing.Size(132, 20);
            this.txtAnlagenID.TabIndex = 0;
            this.txtAnlagenID.TabStop = false;
            this.txtAnlagenID.TextChanged += new System.EventHandler(this.txtAnlagenID_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(36, 59);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(18, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "ID";
            // 
            // menuStrip1
            // 
            this.menuStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.anlagenToolStripMenuItem,
            this.kartenToolStripMenuItem,
            this.extrasToolStripMenuItem,
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(895, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // anlagenToolStripMenuItem
            // 
            this.anlagenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuToolStripMenuItem,
            this.speichernToolStripMenuItem,
            this.löschenToolStripMenuItem});
            this.anlagenToolStripMenuItem.Name = "anlagenToolStripMenuItem";
            this.anlagenToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.anlagenToolStripMenuItem.Text = "&Anlagen";
            // 
            // neuToolStripMenuItem
            // 
            this.neuToolStripMenuItem.AutoToolTip = true;
            this.neuToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Add;
            this.neuToolStripMenuItem.Name = "neuToolStripMenuItem";
            this.neuToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.neuToolStripMenuItem.Text = "&Neu";
            this.neuToolStripMenuItem.ToolTipText = "Neu hinzufügen";
            this.neuToolStripMenuItem.Click += new System.EventHandler(this.neuToolStripMenuItem_Click);
            // 
            // speichernToolStripMenuItem
            // 
            this.speichernToolStripMenuItem.AutoToolTip = true;
            this.speichernToolStripMenuItem.Image = global::Dallefen.Properties.Resources.DISK06;
            this.speichernToolStripMenuItem.Name = "speichernToolStripMenuItem";
            this.speichernToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.speichernToolStripMenuItem.Text = "&Speichern";
            this.speichernToolStripMenuItem.ToolTipText = "Daten speichern";
            this.speichernToolStripMenuItem.Click += new System.EventHandler(this.speichernToolStripMenuItem_Click);
            // 
            // löschenToolStripMenuItem
            // 
            this.löschenToolStripMenuItem.AutoToolTip = true;
            this.löschenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.W95MBX01;
            this.löschenToolStripMenuItem.Name = "löschenToolStripMenuItem";
            this.löschenToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.löschenToolStripMenuItem.Text = "&Löschen";
            this.löschenToolStripMenuItem.ToolTipText = "Löschen";
            this.löschenToolStripMenuItem.Click += new System.EventHandler(this.löschenToolStripMenuItem_Click);
            // 
            // kartenToolStripMenuItem
            // 
            this.kartenToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kartenLöschenToolStripMenuItem,
            this.stornierenToolStripMenuItem,
            this.kundenkarteRückgabeToolStripMenuItem});
            this.kartenToolStripMenuItem.Name = "kartenToolStripMenuItem";
            this.kartenToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.kartenToolStripMenuItem.Text = "&Karten";
            // 
            // kartenLöschenToolStripMenuItem
            // 
            this.kartenLöschenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Delete;
            this.kartenLöschenToolStripMenuItem.Name = "kartenLöschenToolStripMenuItem";
            this.kartenLöschenToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.kartenLöschenToolStripMenuItem.Text = "&Löschen";
            this.kartenLöschenToolStripMenuItem.Click += new System.EventHandler(this.KartenLöschenToolStripMenuItem_Click);
            // 
            // stornierenToolStripMenuItem
            // 
            this.stornierenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Back;
            this.stornierenToolStripMenuItem.Name = "stornierenToolStripMenuItem";
            this.stornierenToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.stornierenToolStripMenuItem.Text = "&Stornieren";
            this.stornierenToolStripMenuItem.Click += new System.EventHandler(this.StornierenToolStripMenuItem_Click);
            // 
            // kundenkarteRückgabeToolStripMenuItem
            // 
            this.kundenkarteRückgabeToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Exit;
            this.kundenkarteRückgabeToolStripMenuItem.Name = "kundenkarteRückgabeToolStripMenuItem";
            this.kundenkarteRückgabeToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.kundenkarteRückgabeToolStripMenuItem.Text = "&Rückgabe";
            this.kundenkarteRückgabeToolStripMenuItem.Click += new System.EventHandler(this.KundenkarteRückgabeToolStripMenuItem_Click);
            // 
            // extrasToolStripMenuItem
            // 
            this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.einstellungenToolStripMenuItem,
            this.serielleKommunikationToolStripMenuItem,
            this.anlageDatenToolStripMenuItem,
            this.benutzergruppenVerwaltenToolStripMenuItem,
            this.benutzerVerwaltenToolStripMenuItem,
            this.kennwortÄndernToolStripMenuItem});
            this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
            this.extrasToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
            this.extrasToolStripMenuItem.Text = "E&xtras";
            // 
            // einstellungenToolStripMenuItem
            // 
            this.einstellungenToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("einstellungenToolStripMenuItem.Image")));
            this.einstellungenToolStripMenuItem.Name = "einstellungenToolStripMenuItem";
            this.einstellungenToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.einstellungenToolStripMenuItem.Text = "&Einstellungen";
            this.einstellungenToolStripMenuItem.Click += new System.EventHandler(this.einstellungenToolStripMenuItem_Click);
            // 
            // serielleKommunikationToolStripMenuItem
            // 
            this.serielleKommunikationToolStripMenuItem.Image = global::Dallefen.Properties.Resources.HANDSHAK;
            this.serielleKommunikationToolStripMenuItem.Name = "serielleKommunikationToolStripMenuItem";
            this.serielleKommunikationToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
            this.serielleKommunikationToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.serielleKommunikationToolStripMenuItem.Text = "&Serielle Kommunikation";
            this.serielleKommunikationToolStripMenuItem.Click += new System.EventHandler(this.serielleKommunikationToolStripMenuItem_Click);
            // 
            // anlageDatenToolStripMenuItem
            // 
            this.anlageDatenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.CLIP07;
            this.anlageDatenToolStripMenuItem.Name = "anlageDatenToolStripMenuItem";
            this.anlageDatenToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.anlageDatenToolStripMenuItem.Text = "DatenKarte lesen/erstellen...";
            this.anlageDatenToolStripMenuItem.Click += new System.EventHandler(this.anlageDatenToolStripMenuItem_Click);
            // 
            // benutzergruppenVerwaltenToolStripMenuItem
            // 
            this.benutzergruppenVerwaltenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.SecurityLock;
            this.benutzergruppenVerwaltenToolStripMenuItem.Name = "benutzergruppenVerwaltenToolStripMenuItem";
            this.benutzergruppenVerwaltenToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.benutzergruppenVerwaltenToolStripMenuItem.Text = "Benutzergruppen verwalten";
            this.benutzergruppenVerwaltenToolStripMenuItem.Click += new System.EventHandler(this.benutzergruppenVerwaltenToolStripMenuItem_Click);
            // 
            // benutzerVerwaltenToolStripMenuItem
            // 
            this.benutzerVerwaltenToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Users;
            this.benutzerVerwaltenToolStripMenuItem.Name = "benutzerVerwaltenToolStripMenuItem";
            this.benutzerVerwaltenToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.benutzerVerwaltenToolStripMenuItem.Text = "Benutzer verwalten";
            this.benutzerVerwaltenToolStripMenuItem.Click += new System.EventHandler(this.benutzerVerwaltenToolStripMenuItem_Click);
            // 
            // kennwortÄndernToolStripMenuItem
            // 
            this.kennwortÄndernToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Keys;
            this.kennwortÄndernToolStripMenuItem.Name = "kennwortÄndernToolStripMenuItem";
            this.kennwortÄndernToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.kennwortÄndernToolStripMenuItem.Text = "Kennwort ändern";
            this.kennwortÄndernToolStripMenuItem.Click += new System.EventHandler(this.kennwortÄndernToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hilfeToolStripMenuItem,
            this.infoToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(44, 20);
            this.toolStripMenuItem1.Text = "Hilfe";
            // 
            // hilfeToolStripMenuItem
            // 
            this.hilfeToolStripMenuItem.Image = global::Dallefen.Properties.Resources.MSGBOX02;
            this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
            this.hilfeToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.hilfeToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.hilfeToolStripMenuItem.Text = "Hilfethemen";
            this.hilfeToolStripMenuItem.Click += new System.EventHandler(this.hilfeToolStripMenuItem_Click);
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Image = global::Dallefen.Properties.Resources.Info1;
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.infoToolStripMenuItem.Text = "Info";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 177);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Karte";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 48);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(65, 13);
            this.label23.TabIndex = 14;
            this.label23.Text = "Status Karte";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Reserve";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Karten ID";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label20);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Location = new System.Drawing.Point(3, 143);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(309, 134);
            this.groupBox3.TabIndex = 13;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Guthaben";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(174, 36);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(13, 13);
            this.label20.TabIndex = 19;
            this.label20.Text = "€";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(175, 108);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(13, 13);
            this.label22.TabIndex = 21;
            this.label22.Text = "€";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(175, 72);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(15, 15);
            this.label21.TabIndex = 20;
            this.label21.Text = "€";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(9, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(33, 15);
            this.label5.TabIndex = 14;
            this.label5.Text = "Neu";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Gesamt";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // txtSchiffskennzeichen
            // 
            this.txtSchiffskennzeichen.Enabled = false;
            this.txtSchiffskennzeichen.Location = new System.Drawing.Point(119, 247);
            this.txtSchiffskennzeichen.MaxLength = 16;
            this.txtSchiffskennzeichen.Name = "txtSchiffskennzeichen";
            this.txtSchiffskennzeichen.Size = new System.Drawing.Size(146, 20);
            this.txtSchiffskennzeichen.TabIndex = 26;
            // 
            // Form_Dallefen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(895, 610);
            this.Controls.Add(this.c1NavBar1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(785, 648);
            this.Name = "Form_Dallefen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dallefen 3";
            this.Load += new System.EventHandler(this.Form_Dallefen_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Dallefen_FormClosed);
            this.c1NavBarPanel_Report.ResumeLayout(false);
            this.panel_RepUmsatzZaehler.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.c1NavBarPanel_Karten.ResumeLayout(false);
            this.c1NavBarPanel_Karten.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel_Kundenkarten.ResumeLayout(false);
            this.panel_Kundenkarten.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panel_Servicekarten.ResumeLayout(false);
            this.panel_Servicekarten.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1NavBar1)).EndInit();
            this.c1NavBar1.ResumeLayout(false);
            this.c1NavBarPanel_Anlage.ResumeLayout(false);
            this.c1NavBarPanel_Anlage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingNavigator_Anlagen)).EndInit();
            this.bindingNavigator_Anlagen.ResumeLayout(false);
            this.bindingNavigator_Anlagen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource_Anlagen)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer-declared controls. The NumericTextBox fields hold amounts and meter values and
        /// filter typed keys.
        /// </summary>
        private C1.Win.C1Command.C1NavBarPanel c1NavBarPanel_Report;
        private System.Windows.Forms.TreeView treeView1;
        private C1.Win.C1Command.C1NavBarPanel c1NavBarPanel_Karten;
        private C1.Win.C1Command.C1NavBar c1NavBar1;
        private System.Windows.Forms.Panel panel_RepUmsatzZaehler;
        private System.Windows.Forms.RadioButton radioGesamt;
        private System.Windows.Forms.RadioButton radio_Datum;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button bnt_ShowReport;
        private System.Windows.Forms.TreeView treeView2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem extrasToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem einstellungenToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.Button btn_Write;
        private System.Windows.Forms.Button btn_Read;
        private C1.Win.C1Command.C1NavBarPanel c1NavBarPanel_Anlage;
        private System.Windows.Forms.TextBox txtStandort;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtAnlagenNr;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtAnlagenID;
        private System.Windows.Forms.Label label8;
        private Form_Dallefen.NumericTextBox txtTarif2;
        private System.Windows.Forms.Label lbl_Tarif2;
        private Form_Dallefen.NumericTextBox txtTarif1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.RadioButton radio_Wasser;
        private System.Windows.Forms.RadioButton radio_Strom;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lbl_EinhTarif2;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private Form_Dallefen.NumericTextBox txtGrundkosten;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtKartenleserInfo;
        private System.Windows.Forms.ProgressBar progressBarKarten;
        private System.Windows.Forms.BindingNavigator bindingNavigator_Anlagen;
        private System.Windows.Forms.ToolStripButton toolStripNew;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripSave;
        /// <summary>
        /// Binding source of the Anlage panel; SetDatabase sets its DataSource to
        /// dataSet.Tables[0].
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource_Anlagen;
        private System.Windows.Forms.TextBox txtTyp;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtDatum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel_Kundenkarten;
        private System.Windows.Forms.TextBox txtGuthaben;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtStatusKarte;
        private System.Windows.Forms.Label label25;
        private Form_Dallefen.NumericTextBox txtReserve;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private Form_Dallefen.NumericTextBox txtGuthabenNeu;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtGesamt;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel panel_Servicekarten;
        private System.Windows.Forms.CheckBox checkBox_Service_Upd;
        private System.Windows.Forms.CheckBox checkBox_Service_Init;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBox_AnlagenNr;
        private System.Windows.Forms.CheckBox checkBox_KarteNeu;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label35;
        private Form_Dallefen.NumericTextBox txtZStand2;
        private System.Windows.Forms.Label lbl_ZStand2;
        private Form_Dallefen.NumericTextBox txtZStand1;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label lbl_EinhZStand2;
        private System.Windows.Forms.ProgressBar progressBar_Report;
        private System.Windows.Forms.CheckBox checkBox_ZweiTarif;
        /// <summary>
        /// Drives card presence polling in timer1_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem kartenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kartenLöschenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stornierenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kundenkarteRückgabeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem anlagenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem neuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem speichernToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem löschenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBox_TarifAnderung;
        private System.Windows.Forms.ToolStripMenuItem serielleKommunikationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem anlageDatenToolStripMenuItem;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton25;
        private System.Windows.Forms.RadioButton radioButton50;
        private System.Windows.Forms.Label label_ReadOnly;
        private System.Windows.Forms.ToolStripMenuItem benutzergruppenVerwaltenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem benutzerVerwaltenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem kennwortÄndernToolStripMenuItem;
        private Form_Dallefen.NumericTextBox txtImpulse;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtSchiffskennzeichen;
        #endregion
    }
}
