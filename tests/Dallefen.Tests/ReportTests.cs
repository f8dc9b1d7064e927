using System;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>Berichte: the plants and sales reports in the report viewer.</summary>
    public class ReportTests
    {
        private static string ShowReport(Workplace place, Form_Dallefen form, string node)
        {
            string shown = null;
            // The text of the viewer's first child holds the rendered report. It stays null when
            // no viewer opens, as with an empty table.
            place.OnDialog = dialog => shown = Field<Control>(dialog, "crystalReportViewer1").Controls[0].Text;
            // The report panel is selected before the tree node, as a user would do.
            Field<C1.Win.C1Command.C1NavBar>(form, "c1NavBar1").SelectedPanel = Field<C1.Win.C1Command.C1NavBarPanel>(form, "c1NavBarPanel_Report");
            TreeView tree = Field<TreeView>(form, "treeView1");
            tree.SelectedNode = tree.Nodes[node];
            Click(form, "bnt_ShowReport_Click");
            return shown;
        }

        [Fact]
        public void ThePlantsReportShowsEveryPlant()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                // With no plants, no viewer opens and only the message is shown.
                Assert.Null(ShowReport(place, form, "TreeAnlagen"));
                Assert.True(place.Said("Keine Datensätze vorhanden!"));

                place.Sql("INSERT INTO PM_Anlagen (AnlagenNr, Standort, Typ, Impulswertigkeit) VALUES ('A-1', 'Steg 1', 'Strom', 500), ('W-2', 'Steg 2', 'Wasser', 100)");
                string report = ShowReport(place, form, "TreeAnlagen");
                Assert.Contains("Bericht: Anlagen.rpt", report);
                Assert.Contains("A-1\tSteg 1\tStrom", report);
                Assert.Contains("W-2\tSteg 2\tWasser", report);
            }
        }

        [Fact]
        public void TheSalesReportLeavesOutCancelledBookingsAndKeepsToThePeriod()
        {
            using (Workplace place = new Workplace())
            {
                // Three bookings: June 2025, March 2026, and a cancelled one in June 2025 (Storno
                // 1).
                place.Sql("INSERT INTO PM_KundenKarten (BetreiberNr, Guthaben, Reserve, MWSt, Datum, Benutzer, Storno) VALUES " +
                          "(1, 11, 5, 19, '2025-06-01', 'juni', 0), (1, 22, 5, 19, '2026-03-01', 'maerz', 0), (1, 33, 5, 19, '2025-06-02', 'storniert', 1)");
                Form_Dallefen form = place.Start();
                string all = ShowReport(place, form, "TreeUmsatz");
                Assert.Contains("Zeitraum: Gesamt", all);
                Assert.Contains("juni", all);
                Assert.Contains("maerz", all);
                // Cancelled bookings are left out even over the whole period.
                Assert.DoesNotContain("storniert", all);

                // The period 01.05.2025 to 30.06.2025 keeps June and drops March 2026. The
                // cancelled booking still stays out although its date lies in the range.
                Field<RadioButton>(form, "radio_Datum").Checked = true;
                Field<DateTimePicker>(form, "dateTimePicker1").Value = new DateTime(2025, 5, 1);
                Field<DateTimePicker>(form, "dateTimePicker2").Value = new DateTime(2025, 6, 30);
                string period = ShowReport(place, form, "TreeUmsatz");
                Assert.Contains("Zeitraum: vom 01.05.2025 bis 30.06.2025", period);
                Assert.Contains("juni", period);
                Assert.DoesNotContain("maerz", period);
                Assert.DoesNotContain("storniert", period);
            }
        }
    }
}
