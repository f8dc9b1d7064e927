using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    public class ReadOnlyTests
    {
        [Fact]
        public void TheCardViewerShowsTheCardOnTheReaderAndClosingItEndsTheProgram()
        {
            using (Workplace place = new Workplace())
            {
                Form_Dallefen form = CardTests.Cards(place);
                CardTests.TopUp(form, "25,00", newCard: true);
                // The customer image is kept aside while a service card is written onto a fresh
                // image.
                File.Copy(place.Card, place.Card + ".kunde");
                Workplace.CreateCard(place.Card, 0x31);
                TreeView tree = Field<TreeView>(form, "treeView2");
                tree.SelectedNode = tree.Nodes["Tab_Servicekarten"];
                Type(form, "comboBox_AnlagenNr", "A-1");
                Click(form, "btn_Write_Click");
                File.Copy(place.Card, place.Card + ".service");
                // The customer card is put back, so the viewer's first tick shows it.
                File.Copy(place.Card + ".kunde", place.Card, true);

                string customer = null, removed = null, service = null;
                place.OnDialog = dialog =>
                {
                    Func<string> fields = () => string.Join("|", Text(dialog, "txtKartenTyp"), Text(dialog, "txtGuthaben"), Text(dialog, "txtReserve"), Text(dialog, "txtStatusKarte"), Text(dialog, "txtAnlagenNr"));
                    Click(dialog, "timer1_Tick");
                    customer = fields();
                    // With the image gone, every field must be blank, including ones filled
                    // before.
                    File.Delete(place.Card);
                    Click(dialog, "timer1_Tick");
                    removed = fields();
                    File.Copy(place.Card + ".service", place.Card);
                    Click(dialog, "timer1_Tick");
                    service = fields();
                };
                Form_ReadOnly ReadOnlyDlg = new Form_ReadOnly();
                // Set before ShowDialog, so the viewer never takes the Omnikey path.
                ReadOnlyDlg.CardReaderTyp54 = false;
                ReadOnlyDlg.ShowDialog();
                // Mono's Application.Exit leaves a quit message queued; taken here, it cannot end the next test's first dialog.
                Application.DoEvents();
                Assert.Equal("Kundenkarte|25,00|5,00|Neu|", customer);
                Assert.Equal("||||", removed);
                Assert.Equal("Servicekarte|||Neu|A-1", service);
                // Closing the viewer ends the program, so no form is left open.
                Assert.Equal(0, Application.OpenForms.Count);
            }
        }
    }
}
