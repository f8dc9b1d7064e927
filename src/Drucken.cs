using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace Dallefen
{
    /// <summary>
    /// Prints a receipt: the report file it is given, with the booking's number, amount, VAT rate
    /// and ship ID, on the default printer.
    /// </summary>
    public class Drucken
    {
        public UInt16 BelegNr;
        public Single Guthaben;
        public Single MWSt;
        public String SchiffsKennzeichen;

        public void PrintReceipt(String Report)
        {
            ReportDocument Quittung = new ReportDocument();
            try
            {
                Quittung.Load(Report);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Der Beleg konnte nicht gedruckt werden!\r\n" + ex.Message, "Beleg drucken", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Quittung.SetParameterValue("BelegNr", BelegNr);
            Quittung.SetParameterValue("Guthaben", Guthaben.ToString("F2"));
            Quittung.SetParameterValue("MWSt", MWSt.ToString("F2"));
            Quittung.SetParameterValue("SchiffsKennzeichen", SchiffsKennzeichen);
            Quittung.PrintToPrinter(1, false, 0, 0);
        }
    }
}
