/*
 * Handles plant data held on Mifare cards and in diagnostic files. Reading a card goes through
 * MifareKarte_Lesen. Each record's ID is turned into a plant number from PM_Anlagen and listed
 * with its counter reading and date. Creating a card goes through MifareKarte_Schreiben. Both card
 * classes share this form's MifareCardRW instance and reader-type flag. A chosen diagnostic file
 * is converted by Diagnose into a two-column table shown in the grid.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using MifareCardInterface;

namespace Dallefen
{
    /// <summary>
    /// Plant data: reads a data card's records, creates a data card, shows a plant's diagnostic dump.
    /// </summary>
    public partial class Form_Datalogger : Form
    {
        public String strDBType;
        public OleDbConnection con = new OleDbConnection();
        public SqlConnection sqlcon = new SqlConnection();
        /// <summary>
        /// This flag is passed on to both card classes.
        /// </summary>
        public bool CardReaderTyp54 = false;

        /// <summary>
        /// Sets the size of the ID, reading and date arrays handed to the card reader; only the
        /// first AnzahlDS entries are shown.
        /// </summary>
        const int MAXRECORDS = 56;
        MifareCardRW MifareCardRW = new MifareCardRW();

        public Form_Datalogger()
        {
            InitializeComponent();
        }

        private void btn_KarteLesen_Click(object sender, EventArgs e)
        {
            MifareKarte_Lesen patterncardgen = new MifareKarte_Lesen();
            patterncardgen.strDBType = strDBType;
            patterncardgen.con = con;
            patterncardgen.sqlcon = sqlcon;
            patterncardgen.MifareCardRW = MifareCardRW;
            patterncardgen.CardReaderTyp54 = CardReaderTyp54;

            byte AnzahlDS = 0;
            UInt16[] ID = new UInt16[MAXRECORDS];
            Single[] ZStand = new Single[MAXRECORDS];
            String[] Datum = new String[MAXRECORDS];

            listView_Daten.Items.Clear();
            // Result 1 means the card could not be read and 2 means it holds no data. Any other
            // value leads to the records being listed.
            UInt16 result = patterncardgen.Datenlogger_Lesen(ref progressBar1, ref AnzahlDS, ref ID, ref ZStand, ref Datum);
            if (result == 1)
            {
                MessageBox.Show("Die Karte konnte nicht gelesen werden!", "Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (result == 2)
            {
                MessageBox.Show("Auf der Karte sind keine Daten vorhanden.", "Anlage Daten", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            for (int k = 0; k < AnzahlDS; k++)
            {
                // If PM_Anlagen has no row for this ID, the raw ID is shown instead. For example,
                // ID 17 with no match appears as "17".
                String AnlagenNr = ID[k].ToString();
                OleDbCommand command = new OleDbCommand("Select AnlagenNr from PM_Anlagen where ID = ?", con);
                command.Parameters.AddWithValue("@ID", ID[k]);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    AnlagenNr = reader[0].ToString();
                }
                reader.Close();
                ListViewItem item = new ListViewItem(AnlagenNr);
                // F2 gives two decimals in the current culture, so 1234.5 becomes "1234.50" or
                // "1234,50".
                item.SubItems.Add(ZStand[k].ToString("F2"));
                item.SubItems.Add(Datum[k]);
                listView_Daten.Items.Add(item);
            }
        }

        private void btn_KarteErstellen_Click(object sender, EventArgs e)
        {
            MifareKarte_Schreiben cardprogrammer = new MifareKarte_Schreiben();
            cardprogrammer.MifareCardRW = MifareCardRW;
            cardprogrammer.CardReaderTyp54 = CardReaderTyp54;
            cardprogrammer.Datenlogger_Schreiben(ref progressBar1);
            // The bar is reset only after writing; reading leaves it at its last value.
            progressBar1.Value = 0;
        }

        private void btn_Diagnose_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                DiagnoseAnzeigen(openFileDialog1.FileName);
            }
        }

        private void DiagnoseAnzeigen(String strDiagnoseFile)
        {
            DataSet dsDiagnose = new DataSet();
            dsDiagnose.Tables.Add("Diagnose");
            dsDiagnose.Tables[0].Columns.Add("Bezeichnung");
            dsDiagnose.Tables[0].Columns.Add("Wert");
            // A 1000-byte buffer is passed by reference for ConvertDiagnoseData to fill.
            Array DiagDaten = new byte[1000];
            Diagnose diagnose = new Diagnose();
            // The format string is "pms410" when that radio button is checked, and an empty string
            // otherwise.
            diagnose.ConvertDiagnoseData(ref dsDiagnose, strDiagnoseFile, 0, ref DiagDaten, radio_PMS410.Checked ? "pms410" : "");
            // Each call binds a new table, which replaces whatever the grid showed before.
            dataGridView_Diagnose.DataSource = dsDiagnose.Tables[0];
        }
    }
}
