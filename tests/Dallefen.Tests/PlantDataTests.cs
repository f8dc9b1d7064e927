using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>Extras > Anlage Daten: data cards and the diagnostic dump.</summary>
    public class PlantDataTests
    {
        /// <summary>
        /// Each row is its subitem texts joined by spaces, e.g. "A-1 1234,56 15.04.2022".
        /// </summary>
        private static string[] Rows(Form dialog)
        {
            return Field<ListView>(dialog, "listView_Daten").Items.Cast<ListViewItem>()
                .Select(item => string.Join(" ", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text))).ToArray();
        }

        [Fact]
        public void ADataCardIsCreatedEmptyAndListsTheRecordsAPlantWrote()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = CardTests.Cards(place);
                string[] empty = null, records = null;
                // The handler runs while the modal dialog is open; results go into locals and are
                // checked once it has closed.
                place.OnDialog = dialog =>
                {
                    Click(dialog, "btn_KarteErstellen_Click");
                    Click(dialog, "btn_KarteLesen_Click");
                    empty = Rows(dialog);

                    // Two records as a plant writes them: ID, reading in hundredths, packed date.
                    byte[] image = File.ReadAllBytes(place.Card);
                    // Byte 1 of block 61 (offset 977) gets 2, alongside the two 8-byte records
                    // copied into block 58 (offset 928).
                    image[61 * 16 + 1] = 2;
                    // Readings are in hundredths, e.g. 0x000026AC = 9900 gives 99,00 and
                    // 0x0001E240 = 123456 gives 1234,56. Dates are packed as 7 bits year, 4 bits
                    // month and 5 bits day: 0x2C8F gives 22, 4, 15 (15.04.2022) and 0x3581 gives
                    // 26, 12, 1 (01.12.2026).
                    new byte[] { 0x00, 0x4D, 0x00, 0x00, 0x26, 0xAC, 0x35, 0x81, 0x00, 0x01, 0x00, 0x01, 0xE2, 0x40, 0x2C, 0x8F }.CopyTo(image, 58 * 16);
                    File.WriteAllBytes(place.Card, image);
                    Click(dialog, "btn_KarteLesen_Click");
                    records = Rows(dialog);
                };
                Click(form, "anlageDatenToolStripMenuItem_Click");
                Assert.True(place.Said("Daten-Karte wurde erfolgreich erstellt."));
                // A freshly created data card holds no records, so the list stays empty.
                Assert.True(place.Said("Auf der Karte sind keine Daten vorhanden."));
                Assert.Empty(empty);
                Assert.Equal(new[] { "A-1 1234,56 15.04.2022", "77 99,00 01.12.2026" }, records);
            }
        }

        [Fact]
        public void TheDiagnosticDumpShowsItsFieldsInBothLayoutsAndAMissingFileIsSaid()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = place.Start();
                string dump = Path.Combine(place.Folder, "diagnose.bin");
                byte[] data = new byte[1000];
                // 0x0001E240 = 123456 shows as 12,3456 and 0x00003039 = 12345 shows as 123,45.
                new byte[] { 0x00, 0x01, 0xE2, 0x40, 0x00, 0x00, 0x30, 0x39 }.CopyTo(data, 0);
                // Maximum 123,4 (scaled by 10), Impulse 1000, Wandler 10.
                new byte[] { 0x00, 0x00, 0x04, 0xD2 }.CopyTo(data, 28);
                // Impulse 0x03E8 = 1000 and Wandler 0x000A = 10.
                new byte[] { 0x03, 0xE8, 0x00, 0x0A }.CopyTo(data, 132);
                File.WriteAllBytes(dump, data);
                string[][] shown = new string[3][];
                string[] maxima = new string[2];
                place.OnDialog = dialog =>
                {
                    DataGridView grid = Field<DataGridView>(dialog, "dataGridView_Diagnose");
                    // Only the first two rows are compared, as "name=value".
                    Func<string[]> rows = () => ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Take(2).Select(r => r[0] + "=" + r[1]).ToArray();
                    Func<string> maximum = () => ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Where(r => r[0].ToString() == "Maximum").Select(r => r[0] + "=" + r[1]).First();
                    Call(dialog, "DiagnoseAnzeigen", dump);
                    shown[0] = rows();
                    maxima[0] = maximum();
                    Field<RadioButton>(dialog, "radio_Andere").Checked = true;
                    Call(dialog, "DiagnoseAnzeigen", dump);
                    shown[1] = rows();
                    maxima[1] = maximum();
                    // A missing file must empty the grid and report the error rather than throw.
                    Call(dialog, "DiagnoseAnzeigen", Path.Combine(place.Folder, "fehlt.bin"));
                    shown[2] = rows();
                };
                Click(form, "anlageDatenToolStripMenuItem_Click");
                Assert.Equal(new[] { "Akt. Guthaben=12,3456", "Rückstand=123,45" }, shown[0]);
                Assert.Equal(shown[0], shown[1]);
                // Both layouts show the same first two rows, but the Maximum differs by a factor
                // of ten between them.
                Assert.Equal(new[] { "Maximum=4,936 00.00.00 00:00", "Maximum=49,36 00.00.00 00:00" }, maxima);
                Assert.Empty(shown[2]);
                Assert.True(place.Said("Datenbank Fehler: "));
            }
        }
    }
}
