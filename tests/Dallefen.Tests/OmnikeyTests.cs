using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Dallefen.Tests.Workplace;

namespace Dallefen.Tests
{
    /// <summary>pcscd with the virtual Omnikey 5422 reader of stubs/VirtualMifareCard.</summary>
    public sealed class PcscDaemon : IDisposable
    {
        private readonly Process daemon;

        public PcscDaemon()
        {
            // pcscd runs in the foreground (-f) with the config directory copied beside the tests,
            // which names the virtual reader; it lives for the whole class.
            daemon = Process.Start(new ProcessStartInfo("pcscd", "-f -c " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reader.conf.d")) { UseShellExecute = false, RedirectStandardOutput = true });
            // There is no readiness check, so the fixed pause gives the daemon time to load the
            // reader before the first test asks for it.
            Thread.Sleep(1000);
        }

        public void Dispose()
        {
            // The daemon may already have ended by itself; only a running one is killed and waited
            // for.
            if (!daemon.HasExited)
            {
                daemon.Kill();
                daemon.WaitForExit();
            }
        }
    }

    /// <summary>
    /// The card jobs through Form_Omnikey when the maker's reader is absent, on the virtual card
    /// (stubs/VirtualMifareCard) that plays the card image of the Workplace.
    /// </summary>
    public sealed class OmnikeyTests : IClassFixture<PcscDaemon>, IDisposable
    {
        private readonly Workplace place = new Workplace();
        private readonly Process card;
        private readonly Form_Dallefen form;

        public OmnikeyTests(PcscDaemon daemon)
        {
            // A test that sets MIFARE_CARD_FILE may leave it set, so every test starts with it
            // cleared.
            Environment.SetEnvironmentVariable("MIFARE_CARD_FILE", null);
            card = Process.Start(new ProcessStartInfo("python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "virtual_mifare_card.py") + " " + place.Card) { UseShellExecute = false, RedirectStandardOutput = true });
            // Waits until the reader reports the card before the form is built, since the form
            // looks for the reader and card when it starts.
            CardOnReader(true);
            form = CardTests.Cards(place);
        }

        [Fact]
        public void TheOmnikeyReaderIsFoundWatchedAndRead()
        {
            Assert.Equal("Omnikey 5422", Text(form, "txtKartenleserInfo"));
            Assert.True(Field<bool>(form, "CardReaderTyp54"));
            // The timer polls the slot, and Read is enabled only while a card is present.
            Click(form, "timer1_Tick");
            Assert.True(Field<Button>(form, "btn_Read").Enabled);
            Click(form, "btn_Read_Click");
            Assert.True(place.Said("Ungültige oder leere Karte."));

            // Moving the image away takes the card off the reader; CardOnReader(false) then waits
            // until the reader agrees.
            File.Move(place.Card, place.Card + ".weg");
            CardOnReader(false);
            Click(form, "timer1_Tick");
            Assert.False(Field<Button>(form, "btn_Read").Enabled);
        }

        [Fact]
        public void ACustomerCardReadsTheSameThroughEitherReader()
        {
            CardTests.TopUp(form, "25,00", newCard: true);
            Assert.True(place.Said("Die Karte wurde erfolgreich beschrieben."));
            Click(form, "btn_Read_Click");
            Assert.Equal("25,00", Text(form, "txtGuthaben"));
            Assert.Equal("BS-4711", Text(form, "txtSchiffskennzeichen"));
            // Writing must leave bytes 6 to 9 of block 7 as they were.
            Assert.Equal(new byte[] { 0xFF, 0x07, 0x80, 0x69 }, new ArraySegment<byte>(place.Block(7), 6, 4));

            // The same image is now read through the other reader, with CardReaderTyp54 false.
            Environment.SetEnvironmentVariable("MIFARE_CARD_FILE", place.Card);
            Set(form, "CardReaderTyp54", false);
            Click(form, "btn_Read_Click");
            Assert.Equal("25,00", Text(form, "txtGuthaben"));
            Assert.Equal("5,00", Text(form, "txtReserve"));

            CardTests.TopUp(form, "10,00");
            Environment.SetEnvironmentVariable("MIFARE_CARD_FILE", null);
            Set(form, "CardReaderTyp54", true);
            Click(form, "btn_Read_Click");
            // 25,00 plus 10,00 written through the other reader gives 35,00, so both readers work
            // on one image.
            Assert.Equal("35,00", Text(form, "txtGuthaben"));
        }

        [Fact]
        public void TheLastTopUpIsCancelledThroughTheOmnikey()
        {
            CardTests.TopUp(form, "25,00", newCard: true);
            CardTests.TopUp(form, "10,00");
            Click(form, "StornierenToolStripMenuItem_Click");
            Assert.True(place.Said("Kundenkarte wurde erfolgreich storniert."));
            Click(form, "btn_Read_Click");
            Assert.Equal("25,00", Text(form, "txtGuthaben"));
            // The cancelled top-up stays as a booking flagged Storno and is not deleted.
            Assert.Equal(1L, place.Scalar("SELECT SUM(Storno) FROM PM_KundenKarten"));
        }

        [Fact]
        public void ACardDeletedThroughTheOmnikeyIsEmptyAndKeepsItsKeys()
        {
            TreeView tree = Field<TreeView>(form, "treeView2");
            tree.SelectedNode = tree.Nodes["Tab_Servicekarten"];
            Type(form, "comboBox_AnlagenNr", "A-1");
            Click(form, "btn_Write_Click");
            Assert.True(place.Said("Die Karte wurde erfolgreich beschrieben."));
            Assert.Equal((byte)'A', place.Block(6)[0]);

            Click(form, "KartenLöschenToolStripMenuItem_Click");
            // Deleting zeroes block 6 but keeps bytes 6 to 9 of block 7.
            Assert.Equal(new byte[16], place.Block(6));
            Assert.Equal(new byte[] { 0xFF, 0x07, 0x80, 0x69 }, new ArraySegment<byte>(place.Block(7), 6, 4));
            // Cleared so that Said sees only what the read reports.
            place.Messages.Clear();
            Click(form, "btn_Read_Click");
            Assert.True(place.Said("Ungültige oder leere Karte."));

            File.Move(place.Card, place.Card + ".weg");
            CardOnReader(false);
            place.Messages.Clear();
            Click(form, "KartenLöschenToolStripMenuItem_Click");
            Assert.True(place.Said("Keine Karte im Bereich!"));
            // With no card, deleting must report the missing card and never claim success.
            Assert.False(place.Said("Karte wurde erfolgreich gelöscht."));
        }

        /// <summary>
        /// Polls up to 100 times, 100 ms apart (about 10 s), until CardStatus 0x01 matches the
        /// presence wanted. On timeout it returns silently, and the test fails on its own asserts.
        /// </summary>
        private static void CardOnReader(bool present)
        {
            Form_Omnikey reader = new Form_Omnikey();
            reader.IsCardInSlot();
            for (int i = 0; i < 100 && (reader.CardStatus == 0x01) != present; i++)
            {
                Thread.Sleep(100);
                reader.IsCardInSlot();
            }
        }

        public void Dispose()
        {
            card.Kill();
            card.WaitForExit();
            // The next test's card process must start against an empty reader.
            CardOnReader(false);
            place.Dispose();
        }
    }
}
