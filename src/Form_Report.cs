/*
 * Loads a report file from the Formulare folder next to the program's assembly, binds it to one of
 * two datasets by report name and sets its Zeitraum parameter before handing it to the viewer.
 * strReport, Zeitraum and both dates are read only once, in the Load handler, so they must be set
 * before the form is shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace Dallefen
{
    /// <summary>
    /// Report viewer: Form_Dallefen fills ds_Anlagen or ds_Umsatz and names the report in strReport
    /// ("Anlagen" or "Umsatz"); the report Formulare\strReport.rpt beside the program shows it.
    /// </summary>
    public partial class Form_Report : Form
    {
        public DataSet ds_Anlagen = new DataSet("Anlagen");
        public DataSet ds_Umsatz = new DataSet("Umsatz");
        public String strReport = "";
        public String Datum1 = "";
        public String Datum2 = "";
        public bool Zeitraum = false;
        public bool RepAlleKunden = false;

        public Form_Report()
        {
            InitializeComponent();
        }

        private void Form_Report_Load(object sender, EventArgs e)
        {
            // The assembly's location, not the working directory, anchors the path: strReport
            // "Umsatz" loads Formulare\Umsatz.rpt in the program's folder.
            System.IO.FileInfo factoryfile = new System.IO.FileInfo(typeof(Form_Report).Assembly.Location);
            ReportDocument Report = new ReportDocument();
            try
            {
                Report.Load(factoryfile.DirectoryName + "\\Formulare\\" + strReport + ".rpt");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Der Bericht konnte nicht geladen werden!\r\n" + ex.Message, "Auswertung", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A file that cannot be loaded closes the form at once, so the viewer is never
                // shown without a report.
                Close();
                return;
            }
            if (strReport == "Umsatz")
            {
                Report.SetDataSource(ds_Umsatz);
            }
            else
            {
                // Any name other than "Umsatz", an empty one included, gets the Anlagen data.
                Report.SetDataSource(ds_Anlagen);
            }
            if (Zeitraum)
            {
                // The dates go into the text as given, with no check of format or order.
                Report.SetParameterValue("Zeitraum", "vom " + Datum1 + " bis " + Datum2);
            }
            else
            {
                Report.SetParameterValue("Zeitraum", "Gesamt");
            }
            crystalReportViewer1.ReportSource = Report;
        }
    }
}
