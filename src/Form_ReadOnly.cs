/*
 * Polls the card reader on a timer and shows what the card in the slot holds, reading each card
 * only once per insertion. On each tick, MifareConnectToCard decides whether a card is present.
 * When CardReaderTyp54 is set, that call still runs, but Form_Omnikey's status overrides its
 * result. Taking the card out clears every field and resets CardRead, so the next card is read
 * afresh. The read itself goes to a new MifareKarte_Lesen that shares this form's MifareCardRW,
 * and its fields fill the text boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MifareCardInterface;

namespace Dallefen
{
    /// <summary>
    /// Card viewer of the read-only start: watches the reader and shows the card on it; writes nothing.
    /// </summary>
    public partial class Form_ReadOnly : Form
    {
        /// <summary>
        /// When true, card presence comes from Form_Omnikey's CardStatus, and the flag is handed on
        /// to each MifareKarte_Lesen.
        /// </summary>
        public bool CardReaderTyp54 = false;

        MifareCardRW MifareCardRW = new MifareCardRW();
        Form_Omnikey formOmnikey = new Form_Omnikey();
        /// <summary>
        /// True once the card now in the slot has been read, successfully or not; later ticks
        /// return early until the card is removed.
        /// </summary>
        bool CardRead = false;

        public Form_ReadOnly()
        {
            InitializeComponent();
        }

        private void Form_ReadOnly_Load(object sender, EventArgs e)
        {
            // Prepares the reader that each tick's MifareConnectToCard and each MifareKarte_Lesen
            // use.
            MifareCardRW.InitCardReader();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            bool CardInSlot = MifareCardRW.MifareConnectToCard();
            if (CardReaderTyp54)
            {
                formOmnikey.IsCardInSlot();
                // Only a CardStatus of 1 counts as a card in the slot; any other value clears the
                // display.
                CardInSlot = formOmnikey.CardStatus == 0x01;
            }
            if (!CardInSlot)
            {
                CardRead = false;
                txtKartenTyp.Text = "";
                txtGuthaben.Text = "";
                txtReserve.Text = "";
                txtDatum.Text = "";
                txtStatusKarte.Text = "";
                txtAnlagenNr.Text = "";
                return;
            }
            if (CardRead)
            {
                return;
            }

            MifareKarte_Lesen patterncardgen = new MifareKarte_Lesen();
            patterncardgen.MifareCardRW = MifareCardRW;
            patterncardgen.CardReaderTyp54 = CardReaderTyp54;
            bool CardIn = false;
            // Paused so that no tick can start a second read or clear the fields before CardRead
            // is set below.
            timer1.Enabled = false;
            bool result = patterncardgen.Karte_Lesen(ref progressBar1, ref CardIn, true);
            timer1.Enabled = true;
            // Set even when the read fails, so a bad or empty card shows its message once and is
            // not retried until it is taken out.
            CardRead = true;
            if (!result || !CardIn)
            {
                txtKartenTyp.Text = "Ungültige oder leere Karte";
                return;
            }
            txtDatum.Text = patterncardgen.Datum;
            // Bit 0 of KartenTyp picks the kind: a type of 3 has it set and shows a service card
            // with its plant number, while 2 has it clear and shows credit and reserve.
            if ((patterncardgen.KartenTyp & 0x01) == 0x01)
            {
                txtKartenTyp.Text = "Servicekarte";
                txtAnlagenNr.Text = patterncardgen.AnlagenNr;
            }
            else
            {
                txtKartenTyp.Text = "Kundenkarte";
                // The N format gives group separators and two decimals in the current culture.
                txtGuthaben.Text = String.Format("{0:N}", patterncardgen.Guthaben);
                txtReserve.Text = String.Format("{0:N}", patterncardgen.Reserve);
            }
            // Only 0, 2 and 16 are named; any other status leaves the box as it was, and ForeColor
            // keeps whatever colour was last set.
            switch (patterncardgen.KartenStatus)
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
        }

        private void Form_ReadOnly_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing this viewer ends the whole application, not just this window.
            Application.Exit();
        }
    }
}
