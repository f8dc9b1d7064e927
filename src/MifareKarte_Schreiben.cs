/*
 * Writes, clears and partly reverses the data blocks of contactless memory cards for service,
 * customer and data-logger use, choosing in each public method between two reader paths by
 * CardReaderTyp54. When it is true, work goes through CardCommunication5422, which copies a block
 * range (StartBlock, EndBlock) and hex text (ReadData, WriteData) into and out of a new
 * Form_Omnikey; DataRead and DataWrite wrap it for one 16-byte block. When it is false, each block
 * is authenticated and then read or written directly through MifareCardRW via a pinned pointer to
 * a 16-byte buffer, and a ProgressBar is stepped per operation. Both paths build the same byte
 * layouts for each card kind. Service cards take their meter and tariff values from the PM_Anlagen
 * table on con, and a customer-card write records the card ID in strArrayStorno so that
 * KarteStornieren can later match it, write the saved balance back and set Storno in
 * PM_KundenKarten.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace Dallefen
{
    /// <summary>
    /// con, BetreiberNr, MifareCardRW and CardReaderTyp54 are only read here, never assigned, so
    /// they must be set from outside before any public method runs; the other public fields are
    /// working state that each card command overwrites.
    /// </summary>
    internal class MifareKarte_Schreiben
    {
        /// <summary>
        /// Command codes handed to the Form_Omnikey constructor and compared in
        /// CardCommunication5422 to decide which form method runs and which fields are copied in
        /// and out.
        /// </summary>
        private const ushort IS_CARD_IN_SLOT = 0x01;
        /// <summary>
        /// Answered by Is_5x22_Present and returned before any block range is copied into the form.
        /// </summary>
        private const ushort IS_5X22_PRESENT = 0x08;
        private const ushort READ_MIFARE_CARD = 0x02;
        private const ushort WRITE_MIFARE_CARD = 0x04;
        /// <summary>
        /// CHANGEKEYS also goes through ShowDialog, and ChangeKeys is then called on the same form
        /// after the dialog has closed.
        /// </summary>
        private const ushort CHANGEKEYS = 0x0A;

        /// <summary>
        /// OLE DB connection used for the PM_Anlagen lookup and the PM_KundenKarten update;
        /// commands are created on it and executed without opening it, so it must already be open.
        /// </summary>
        public OleDbConnection con;
        public SqlConnection sqlcon;
        /// <summary>
        /// Four-byte value written to bytes 0–3 of block 4 on service and customer cards, first as
        /// BitConverter bytes and then passed through SwapBytes4.
        /// </summary>
        public uint BetreiberNr;
        /// <summary>
        /// Used directly for every card operation on the non-CardReaderTyp54 path, and on both
        /// paths for SwapBytes2/SwapBytes4 on fields inside the block buffer.
        /// </summary>
        public MifareCardInterface.MifareCardRW MifareCardRW;
        /// <summary>
        /// Chooses the path in every public method: true drives Form_Omnikey through
        /// CardCommunication5422, false calls MifareCardRW directly.
        /// </summary>
        public bool CardReaderTyp54;
        /// <summary>
        /// Hex text of the last read, two characters per byte, so one 16-byte block is 32
        /// characters; DataRead parses only the first 32.
        /// </summary>
        public string ReadData;
        /// <summary>
        /// Hex text handed to the form on a write, two characters per byte; DataWrite fills it for
        /// one block and KarteLoeschen for 61 blocks at once.
        /// </summary>
        public string WriteData;
        /// <summary>
        /// Copied from the form after a card-in-slot check and after every command that shows the
        /// dialog.
        /// </summary>
        public byte CardStatus;
        /// <summary>
        /// Inclusive block range sent to the form for read, write and key-change commands; DataRead
        /// and DataWrite set both ends to the same block, KarteLoeschen sets 1 to 61.
        /// </summary>
        public byte StartBlock;
        public byte EndBlock;
        /// <summary>
        /// Forwarded to the form only for WRITE_MIFARE_CARD; DataWrite sets it to 1 and
        /// KarteLoeschen to 0, and for every other command the form's own value stays at the 0 set
        /// after construction.
        /// </summary>
        public byte DoNotChangeKeys;

        /// <summary>
        /// Reads one 16-byte block silently and parses it into szBlockRWData, returning 0 on
        /// success and 1 when the reader reports any nonzero result or fewer than 32 hex characters
        /// come back. The array must hold at least 16 bytes, and only the first 32 characters of
        /// ReadData are used, so text starting "0A1B" gives byte 0 = 0x0A and byte 1 = 0x1B.
        /// </summary>
        private int DataRead(byte Block, ref byte[] szBlockRWData)
        {
            int i = 0;

            // StartBlock and EndBlock are shared fields, so this read also changes the range any
            // later command through CardCommunication5422 would see.
            StartBlock = Block;
            EndBlock = Block;
            // Any nonzero result counts as failure, and the buffer is left as it was in that case.
            if (CardCommunication5422(1, READ_MIFARE_CARD) > 0) return 1;

            i = 0;

            // A non-hex character among the first 32 makes Convert.ToByte throw a FormatException
            // instead of returning 1.
            if (ReadData.Length < 32) return 1;

            // i advances by two per byte, so byte j is parsed from characters 2j and 2j+1.
            for (int j = 0; j < 16; j++)
            {
                szBlockRWData[j] = Convert.ToByte(ReadData.Substring(i, 2), 16);
                i += 2;
            }

            return 0;
        }

        /// <summary>
        /// Writes szBlockRWData[0..15] to one block through a shown Form_Omnikey dialog and returns
        /// the form's result, which callers treat as failure when above 0. Each byte becomes two
        /// uppercase hex digits, so a buffer starting 0x00, 0x01, 0x06, 0x02 makes WriteData start
        /// with "00010602", 32 characters in all.
        /// </summary>
        private int DataWrite(byte Block, ref byte[] szBlockRWData)
        {
            WriteData = "";

            WriteData = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2}{7:X2}{8:X2}{9:X2}{10:X2}{11:X2}{12:X2}{13:X2}{14:X2}{15:X2}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3], szBlockRWData[4], szBlockRWData[5], szBlockRWData[6], szBlockRWData[7], szBlockRWData[8], szBlockRWData[9], szBlockRWData[10], szBlockRWData[11], szBlockRWData[12], szBlockRWData[13], szBlockRWData[14], szBlockRWData[15]);

            StartBlock = Block;
            EndBlock = Block;
            // Every single-block write sends 1; only KarteLoeschen sends 0 through this field.
            DoNotChangeKeys = 1;
            // Silent = 0 with a write command always reaches ShowDialog, so each call blocks until
            // the form closes.
            return CardCommunication5422(0, WRITE_MIFARE_CARD);
        }

        /// <summary>
        /// A new Form_Omnikey is built for every call, so no reader state is carried between calls
        /// except what is copied in and out here.
        /// </summary>
        private int CardCommunication5422(byte Silent, ushort command)
        {
            // The branches below are tried in order: presence check, card-in-slot check, silent
            // read, then the dialog path for everything else, and each decides which values are
            // copied back.
            Form_Omnikey OmnikeyForm = new Form_Omnikey(Silent, command);
            // Reset right after construction so that only a write, which copies the field further
            // down, can pass a nonzero value.
            OmnikeyForm.DoNotChangeKeys = 0;

            // Both early checks return before StartBlock and EndBlock are copied, so they never
            // receive a block range.
            if (command == IS_5X22_PRESENT)
            {
                return OmnikeyForm.Is_5x22_Present();
            }

            if (command == IS_CARD_IN_SLOT)
            {
                OmnikeyForm.IsCardInSlot();
                // CardStatus is the only value besides the result copied back from a card-in-slot
                // check.
                CardStatus = OmnikeyForm.CardStatus;
                return OmnikeyForm.CardCommunicationResult;
            }

            // From here the block range applies to reads, writes and CHANGEKEYS alike.
            OmnikeyForm.StartBlock = StartBlock;
            OmnikeyForm.EndBlock = EndBlock;

            // A read with Silent above 0 runs silently with no dialog. DataRead always
            // passes 1, so its reads never block on a modal window.
            if (command == READ_MIFARE_CARD && Silent > 0)
            {
                ushort cmdResult = OmnikeyForm.ReadBlocksSilent();
                // ReadData is taken from the form even when cmdResult reports failure; DataRead
                // checks the result first, so that text is then never parsed.
                ReadData = OmnikeyForm.CardMemory;
                return cmdResult;
            }

            if (command == WRITE_MIFARE_CARD)
            {
                // WriteData must hold 32 hex characters per block from StartBlock to EndBlock, as
                // DataWrite and KarteLoeschen build it.
                OmnikeyForm.CardMemory = WriteData;
                OmnikeyForm.DoNotChangeKeys = DoNotChangeKeys;
            }

            // Non-silent reads, writes and CHANGEKEYS all wait here until the dialog closes.
            OmnikeyForm.ShowDialog();

            CardStatus = OmnikeyForm.CardStatus;
            // A read with Silent = 0 takes this path, so its ReadData is copied only after the
            // dialog has closed.
            if (command == READ_MIFARE_CARD) ReadData = OmnikeyForm.CardMemory;
            // ChangeKeys runs after ShowDialog has returned, on the same form instance, and its
            // effect is complete before the result is returned.
            if (command == CHANGEKEYS) OmnikeyForm.ChangeKeys();

            OmnikeyForm.Dispose();
            return OmnikeyForm.CardCommunicationResult;
        }

        #region Service-Karte
        /// <summary>
        /// Writes a service card for one installation: looks up Impulswertigkeit, ZStand1 and
        /// Tarif1 in PM_Anlagen by AnlagenNr, then writes blocks 1, 4, 6, 8 and 12 in that order,
        /// returning false at the first failure and leaving earlier blocks written. ServiceInit,
        /// ServiceTarif and ServiceUpdate only set flag bits in block 4, and AnlagenTyp "Wasser"
        /// switches a header byte in block 1 and the tariff scale in block 8. progressBarKarten is
        /// used only on the direct-reader path.
        /// </summary>
        public bool ServiceKarteWrite(bool ServiceInit, bool ServiceTarif, bool ServiceUpdate, string AnlagenNr, string AnlagenTyp, ref ProgressBar progressBarKarten)
        {
            // These zero defaults are what reach the card for any value the lookup did not get to
            // when the write goes on after a failed lookup.
            ushort Impulswertigkeit=0;
            ushort ZStand1 = 0;
            Single Tarif1 = 0;
            Single Tarif2 = 0;
            Single ZStand2 = 0;
            Single Einlagen = 0;

            //DB Prüfen
            OleDbDataReader oleAnlage = null;
            try
            {
                // Like with a parameter and no added wildcards matches AnlagenNr as given, except
                // that any % or _ inside it act as wildcards; only the first returned row is used,
                // and column 0 is not read.
                OleDbCommand csAnlagenId = new OleDbCommand("Select ID,Impulswertigkeit,ZStand1,ZStand2,Tarif1,Tarif2 from PM_Anlagen Where AnlagenNr Like ?", con);
                csAnlagenId.Parameters.AddWithValue("@AnlagenNr", AnlagenNr);
                oleAnlage = csAnlagenId.ExecuteReader();
                // If no row matches, the column reads below throw and control passes to the catch.
                oleAnlage.Read();
                // Each value goes through ToString and Convert, so a DBNull column becomes an
                // empty string and throws, and a ZStand1 above 65535 throws OverflowException;
                // both land in the catch. The Single conversions use the current culture.
                Impulswertigkeit = Convert.ToUInt16(oleAnlage[1].ToString());
                ZStand1 = Convert.ToUInt16(oleAnlage[2].ToString());
                ZStand2 = Convert.ToSingle(oleAnlage[3].ToString());
                Tarif1 = Convert.ToSingle(oleAnlage[4].ToString());
                Tarif2 = Convert.ToSingle(oleAnlage[5].ToString());
                oleAnlage.Close();
            }
            catch
            {
                // Any failure ends here, whether a missing table, a missing row or a bad value;
                // values assigned before the failure keep what was read and the rest stay 0.
                if (oleAnlage != null)
                    oleAnlage.Close();
                // Only with ServiceInit or ServiceTarif does a failed lookup stop the write; with
                // ServiceUpdate alone the card is written with whatever values were read.
                if (ServiceInit || ServiceTarif)
                {
                    MessageBox.Show("Tabelle PM_Anlagen konnte nicht gefunden werden.", "Datenbank", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                if (CardCommunication5422(0, CHANGEKEYS) > 0) return false;

                byte[] szBlockRWData = new byte[16];
                Encoding Asciiencoding = Encoding.ASCII;
                Encoding uniEncoding = Encoding.Unicode;

                // Block 1 header: bytes 0–2 are 00 01 06, byte 3 is 0x04 when AnlagenTyp is
                // exactly "Wasser" (ordinal, case-sensitive) and 0x02 for any other value, bytes
                // 4–10 are zero.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x01;
                szBlockRWData[2] = 0x06;
                if (AnlagenTyp == "Wasser") szBlockRWData[3] = 0x04;
                else szBlockRWData[3] = 0x02;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                // Bytes 11–15 hold minute, hour, day, month and year minus 2000 from the local
                // clock, one byte each.
                DateTime datetimeNow = DateTime.Now;
                szBlockRWData[11] = (byte)datetimeNow.Minute;
                szBlockRWData[12] = (byte)datetimeNow.Hour;
                szBlockRWData[13] = (byte)datetimeNow.Day;
                szBlockRWData[14] = (byte)datetimeNow.Month;
                szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);

                if (DataWrite(1, ref szBlockRWData) > 0) return false;

                // Block 4 reuses the buffer, and all 16 of its bytes are assigned below, so
                // nothing from block 1 remains.
                BitConverter.GetBytes(BetreiberNr).CopyTo(szBlockRWData, 0);
                // BitConverter writes in the machine's byte order; SwapBytes4 is then applied in
                // place to bytes 0–3, and every multi-byte value written to the card here follows
                // the same pattern.
                MifareCardRW.SwapBytes4(ref szBlockRWData, 0);
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                // Byte 6 is built as 3 shifted left by four bits plus 10: 0x30 + 0x0A = 0x3A, the
                // same on service and customer cards.
                szBlockRWData[6] = 3;
                szBlockRWData[6] <<= 4;
                szBlockRWData[6] = (byte)(szBlockRWData[6] + 10);
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                // ZStand1 is a ushort, so it fills only bytes 9–10 and goes through SwapBytes2.
                BitConverter.GetBytes(ZStand1).CopyTo(szBlockRWData, 9);
                MifareCardRW.SwapBytes2(ref szBlockRWData, 9);
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                // Bit 0 is always set on a service card; KarteStornieren refuses any card whose
                // byte 13 has this bit set.
                szBlockRWData[13] = 0B00000001;

                // ServiceInit sets bit 1, ServiceTarif bit 5 and ServiceUpdate bit 7 on top of bit
                // 0; for example Init plus Update gives 0b10000011 = 0x83.
                if (ServiceInit)
                    szBlockRWData[13] |= 0B00000010;
                if (ServiceTarif)
                    szBlockRWData[13] |= 0B00100000;
                if (ServiceUpdate)
                    szBlockRWData[13] |= 0B10000000;

                // Byte 14 is 18 on service cards and 2 on customer cards.
                szBlockRWData[14] = 18;

                // Einlagen is still 0, so the ZStand2 read from the database is replaced by 0, and
                // Tarif2 is then replaced by Tarif1; these are the values blocks 8 and 12 receive.
                ZStand2 = Einlagen;

                Tarif2 = Tarif1;

                szBlockRWData[15] = 0x00;

                if (DataWrite(4, ref szBlockRWData) > 0) return false;

                // Cleared first so that the ASCII name is followed by zero bytes up to the end of
                // the block.
                for (int i = 0; i < 16; i++)
                {
                    szBlockRWData[i] = 0x00;
                }

                // Converting to ASCII turns characters outside ASCII into '?'; the result must fit
                // in 16 bytes, otherwise CopyTo throws an ArgumentException before block 6 is
                // written.
                byte[] NameBytes = uniEncoding.GetBytes(AnlagenNr);

                Encoding.Convert(uniEncoding, Asciiencoding, NameBytes).CopyTo(szBlockRWData, 0);

                if (DataWrite(6, ref szBlockRWData) > 0) return false;

                // The tariff is stored as an integer: times 1000 for "Wasser", times 100
                // otherwise, truncated toward zero by the cast; for example 1.5 becomes 1500 or
                // 150.
                int Faktor;
                if (AnlagenTyp == "Wasser")
                    Faktor = (int)(Tarif1 * 1000);
                else
                    Faktor = (int)(Tarif1 * 100);

                // Block 8: bytes 0–3 hold the scaled Tarif1, 4–7 the scaled Tarif2 (equal to
                // Tarif1 at this point), 8–9 Impulswertigkeit, and the rest is zero.
                BitConverter.GetBytes(Faktor).CopyTo(szBlockRWData, 0);

                MifareCardRW.SwapBytes4(ref szBlockRWData, 0);

                if (AnlagenTyp == "Wasser")
                    Faktor = (int)(Tarif2 * 1000);
                else
                    Faktor = (int)(Tarif2 * 100);

                BitConverter.GetBytes(Faktor).CopyTo(szBlockRWData, 4);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 4);
                BitConverter.GetBytes(Impulswertigkeit).CopyTo(szBlockRWData, 8);
                MifareCardRW.SwapBytes2(ref szBlockRWData, 8);
                szBlockRWData[10] = 0x00;
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                szBlockRWData[13] = 0x00;
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(8, ref szBlockRWData) > 0) return false;

                // Block 12 stores ZStand2 in bytes 6–9 and Tarif2 in bytes 10–13 as raw four-byte
                // floats, not as scaled integers like block 8.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[2] = 0x00;
                szBlockRWData[3] = 0x00;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                BitConverter.GetBytes(ZStand2).CopyTo(szBlockRWData, 6);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 6);
                BitConverter.GetBytes(Tarif2).CopyTo(szBlockRWData, 10);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 10);
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(12, ref szBlockRWData) > 0) return false;

                // Reached only after the key change and all five block writes returned 0.
                return true;
            }
            else
            {

                // Eleven steps: one for the key change plus an authenticate step and a write step
                // for each of the five blocks.
                progressBarKarten.Maximum = 11;

                //Mifare Karte
                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    //Key ändern
                    if (MifareCardRW.ChangeKeys() < 1)
                    {
                        MessageBox.Show("Fehler bei Key ändern!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        progressBarKarten.Value = 0;
                        return false;
                    }

                    progressBarKarten.PerformStep();

                    // The buffer is pinned once and written through the same pointer for all five
                    // blocks; every change is made in place, so the pointer always sees the
                    // current bytes, and assigning a new array to szBlockRWData here would leave
                    // the pointer on the old one.
                    unsafe
                    {
                        //Block Manager Data
                        byte[] szBlockRWData = new byte[16];
                        Encoding Asciiencoding = Encoding.ASCII;
                        Encoding uniEncoding = Encoding.Unicode;

                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {

                            //Block 4
                            byte Block = 1;
                            // Each block is authenticated right before its write; an authenticate
                            // or write failure shows a message, resets the bar to 0 and returns
                            // false, with earlier blocks already written.
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            // Same block 1 layout as the dialog path, with byte 3 chosen by
                            // AnlagenTyp and the local timestamp in bytes 11–15.
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x01;
                            szBlockRWData[2] = 0x06;
                            if (AnlagenTyp == "Wasser") szBlockRWData[3] = 0x04;
                            else szBlockRWData[3] = 0x02;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            DateTime datetimeNow = DateTime.Now;
                            szBlockRWData[11] = (byte)datetimeNow.Minute;
                            szBlockRWData[12] = (byte)datetimeNow.Hour;
                            szBlockRWData[13] = (byte)datetimeNow.Day;
                            szBlockRWData[14] = (byte)datetimeNow.Month;
                            szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            //Block 16
                            Block = 4;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            // Same block 4 content as the dialog path, including byte 6 = 0x3A and
                            // the service flag byte 13.
                            BitConverter.GetBytes(BetreiberNr).CopyTo(szBlockRWData, 0);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 0);
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 3;
                            szBlockRWData[6] <<= 4;
                            szBlockRWData[6] = (byte)(szBlockRWData[6] + 10);
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            BitConverter.GetBytes(ZStand1).CopyTo(szBlockRWData, 9);
                            MifareCardRW.SwapBytes2(ref szBlockRWData, 9);
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0B00000001;

                            if (ServiceInit)
                                szBlockRWData[13] |= 0B00000010;
                            if (ServiceTarif)
                                szBlockRWData[13] |= 0B00100000;
                            if (ServiceUpdate)
                                szBlockRWData[13] |= 0B10000000;

                            szBlockRWData[14] = 18;

                            // As on the dialog path, ZStand2 becomes 0 and Tarif2 becomes Tarif1
                            // before blocks 8 and 12 are built.
                            ZStand2 = Einlagen;

                            Tarif2 = Tarif1;

                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            //Block 24
                            Block = 6;

                            // Cleared before authenticating so the name block is zero-padded.
                            for (int i = 0; i < 16; i++)
                            {
                                szBlockRWData[i] = 0x00;
                            }
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            // A name longer than 16 ASCII bytes makes CopyTo throw here, after
                            // block 6 was authenticated but before it is written.
                            byte[] NameBytes = uniEncoding.GetBytes(AnlagenNr);

                            Encoding.Convert(uniEncoding, Asciiencoding, NameBytes).CopyTo(szBlockRWData, 0);
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            //Block 32
                            Block = 8;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            // Same scaling as on the dialog path: times 1000 for "Wasser", times
                            // 100 otherwise.
                            int Faktor;
                            if (AnlagenTyp == "Wasser")
                                Faktor = (int)(Tarif1 * 1000);
                            else
                                Faktor = (int)(Tarif1 * 100);

                            BitConverter.GetBytes(Faktor).CopyTo(szBlockRWData, 0);

                            MifareCardRW.SwapBytes4(ref szBlockRWData, 0);

                            if (AnlagenTyp == "Wasser")
                                Faktor = (int)(Tarif2 * 1000);
                            else
                                Faktor = (int)(Tarif2 * 100);

                            BitConverter.GetBytes(Faktor).CopyTo(szBlockRWData, 4);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 4);
                            BitConverter.GetBytes(Impulswertigkeit).CopyTo(szBlockRWData, 8);
                            MifareCardRW.SwapBytes2(ref szBlockRWData, 8);
                            szBlockRWData[10] = 0x00;
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0x00;
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            Block = 12;

                            //Block 48
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            // Same block 12 layout as on the dialog path, with raw floats at bytes
                            // 6 and 10.
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[2] = 0x00;
                            szBlockRWData[3] = 0x00;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            BitConverter.GetBytes(ZStand2).CopyTo(szBlockRWData, 6);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 6);
                            BitConverter.GetBytes(Tarif2).CopyTo(szBlockRWData, 10);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 10);
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                        }
                    }

                    // Reached only after all five blocks were authenticated and written.
                    return true;
                }
            }
        }
        #endregion

        #region Kunden-Karte

        /// <summary>
        /// Prepares a customer card: reads block 0 and records its first four bytes as hex in
        /// strArrayStorno[0], changes the keys, then writes a header to block 1, operator number,
        /// balance and flags to block 4, 16 random bytes to block 5, zeros to blocks 6 and 9,
        /// Reserve to block 8 and SchiffsKennzeichen to block 21. strArrayStorno must have at least
        /// one element; it is filled before the key change, so it holds the new ID even if a later
        /// step fails. Returns false at the first failing step.
        /// </summary>
        public bool KundenKarteWrite(ref string[] strArrayStorno, float Guthaben, float Reserve, bool KarteNeu, string AnlagenTyp, string SchiffsKennzeichen, ref ProgressBar progressBarKarten)
        {

            // One buffer serves every block, and each block's 16 bytes are fully set before that
            // block is written.
            byte[] szBlockRWData = new byte[16];

            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                if (DataRead(0, ref szBlockRWData) > 0) return false;

                //Storno-Daten sichern
                strArrayStorno[0] = string.Format("{0:X}{1:X}{2:X}{3:X}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3]);

                // CHANGEKEYS is sent after block 0 has been read, so the ID is captured before the
                // key change.
                if (CardCommunication5422(0, CHANGEKEYS) > 0) return false;

                Encoding Asciiencoding = Encoding.ASCII;
                Encoding uniEncoding = Encoding.Unicode;

                // Same header as on service cards, with byte 3 chosen by AnlagenTyp and the local
                // timestamp in bytes 11–15.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x01;
                szBlockRWData[2] = 0x06;
                if (AnlagenTyp == "Wasser") szBlockRWData[3] = 0x04;
                else szBlockRWData[3] = 0x02;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                DateTime datetimeNow = DateTime.Now;
                szBlockRWData[11] = (byte)datetimeNow.Minute;
                szBlockRWData[12] = (byte)datetimeNow.Hour;
                szBlockRWData[13] = (byte)datetimeNow.Day;
                szBlockRWData[14] = (byte)datetimeNow.Month;
                szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);

                if (DataWrite(1, ref szBlockRWData) > 0) return false;

                BitConverter.GetBytes(BetreiberNr).CopyTo(szBlockRWData, 0);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 0);
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 3;
                szBlockRWData[6] <<= 4;
                szBlockRWData[6] = (byte)(szBlockRWData[6] + 10);
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;

                // Guthaben is stored as a raw four-byte float in bytes 9–12, the position
                // KarteStornieren reads and rewrites the balance at.
                BitConverter.GetBytes(Guthaben).CopyTo(szBlockRWData, 9);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                // Only bit 1 is set and bit 0 stays clear, which lets KarteStornieren accept this
                // card later.
                szBlockRWData[13] = 0B00000010;
                // Byte 14 is 2 here and 18 on service cards.
                szBlockRWData[14] = 2;
                szBlockRWData[15] = 0x00;

                if (DataWrite(4, ref szBlockRWData) > 0) return false;

                //Seriennummer
                RNGCryptoServiceProvider rndKey = new RNGCryptoServiceProvider();
                // All 16 bytes of block 5 are replaced with cryptographically random values, so
                // each card written gets fresh random content there.
                rndKey.GetBytes(szBlockRWData);

                if (DataWrite(5, ref szBlockRWData) > 0) return false;

                // Block 6 is written as all zeros.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[2] = 0x00;
                szBlockRWData[3] = 0x00;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                szBlockRWData[13] = 0x00;
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(6, ref szBlockRWData) > 0) return false;

                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[2] = 0x00;
                szBlockRWData[3] = 0x00;
                // Block 8 holds Reserve as a raw float in bytes 4–7, with every other byte zero.
                BitConverter.GetBytes(Reserve).CopyTo(szBlockRWData, 4);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 4);
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                szBlockRWData[13] = 0x00;
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(8, ref szBlockRWData) > 0) return false;

                // Block 9 is written as all zeros.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[2] = 0x00;
                szBlockRWData[3] = 0x00;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                szBlockRWData[13] = 0x00;
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(9, ref szBlockRWData) > 0) return false;

                for (int i = 0; i < 16; i++)
                {
                    szBlockRWData[i] = 0x00;
                }

                // SchiffsKennzeichen goes to block 21 as ASCII, zero-padded; characters outside
                // ASCII become '?', and more than 16 characters makes CopyTo throw.
                byte[] NameBytes = uniEncoding.GetBytes(SchiffsKennzeichen);

                Encoding.Convert(uniEncoding, Asciiencoding, NameBytes).CopyTo(szBlockRWData, 0);
                if (DataWrite(21, ref szBlockRWData) > 0) return false;

                return true;
            }
            else
            {
                //Bei KundenKarten Kennnummer lesen.

                progressBarKarten.Maximum = 13;

                //Mifare Karte

                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // Block 0 is authenticated and read before ChangeKeys runs, matching the order
                    // on the dialog path.
                    if (!MifareCardRW.MifareAuthenticate(0x00))
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Blocks 0x00 !", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    unsafe
                    {
                        // This fixed block pins the buffer only for the block 0 read; it is pinned
                        // again below for the writes.
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {
                            if (!MifareCardRW.MifareReadBlock(0x00, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }
                    //Storno-Daten sichern
                    strArrayStorno[0] = string.Format("{0:X}{1:X}{2:X}{3:X}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3]);

                    //Key ändern
                    if (MifareCardRW.ChangeKeys() < 1)
                    {
                        MessageBox.Show("Fehler bei Key ändern!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        progressBarKarten.Value = 0;
                        return false;
                    }

                    progressBarKarten.PerformStep();
                    unsafe
                    {
                        //Block Manager Data
                        Encoding Asciiencoding = Encoding.ASCII;
                        Encoding uniEncoding = Encoding.Unicode;
                        // Seven blocks are written in the order 1, 4, 5, 6, 8, 9, 21 through this
                        // one pinned pointer; any failure resets the bar to 0 and returns false.
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {

                            //Block 4
                            byte Block = 0x01;

                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x01;
                            szBlockRWData[2] = 0x06;
                            if (AnlagenTyp == "Wasser") szBlockRWData[3] = 0x04;
                            else szBlockRWData[3] = 0x02;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            DateTime datetimeNow = DateTime.Now;
                            szBlockRWData[11] = (byte)datetimeNow.Minute;
                            szBlockRWData[12] = (byte)datetimeNow.Hour;
                            szBlockRWData[13] = (byte)datetimeNow.Day;
                            szBlockRWData[14] = (byte)datetimeNow.Month;
                            szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();



                            //Block 16
                            Block = 0x04;

                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            BitConverter.GetBytes(BetreiberNr).CopyTo(szBlockRWData, 0);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 0);
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 3;
                            szBlockRWData[6] <<= 4;
                            szBlockRWData[6] = (byte)(szBlockRWData[6] + 10);
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            BitConverter.GetBytes(Guthaben).CopyTo(szBlockRWData, 9);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                            szBlockRWData[13] = 0B00000010;
                            szBlockRWData[14] = 0x02;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            //Block 20
                            Block = 0x05;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            //Seriennummer
                            RNGCryptoServiceProvider rndKey = new RNGCryptoServiceProvider();
                            // The random bytes replace the whole block 4 content still in the
                            // buffer.
                            rndKey.GetBytes(szBlockRWData);

                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            //Block 24
                            Block = 0x06;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[2] = 0x00;
                            szBlockRWData[3] = 0x00;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0x00;
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            //Block 32
                            Block = 0x08;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[2] = 0x00;
                            szBlockRWData[3] = 0x00;
                            BitConverter.GetBytes(Reserve).CopyTo(szBlockRWData, 4);
                            MifareCardRW.SwapBytes4(ref szBlockRWData, 4);
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0x00;
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            //Block 36
                            Block = 0x09;
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[2] = 0x00;
                            szBlockRWData[3] = 0x00;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0x00;
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;

                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();


                            // 0x15 is block 21, the same block the dialog path writes
                            // SchiffsKennzeichen to.
                            Block = 0x15;

                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            for (int i = 0; i < 16; i++)
                            {
                                szBlockRWData[i] = 0x00;
                            }

                            byte[] NameBytes = uniEncoding.GetBytes(SchiffsKennzeichen);

                            Encoding.Convert(uniEncoding, Asciiencoding, NameBytes).CopyTo(szBlockRWData, 0);
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                        }
                    }

                    return true;
                }
            }
        }
        #endregion

        #region Historie-Daten löschen
        /// <summary>
        /// Clears logged history: block 61 keeps only its bytes 2 and 3, and blocks 22 to 58 are
        /// overwritten with zeros, skipping every block whose number plus one is a multiple of
        /// four. Returns false at the first failed read, authenticate or write, and blocks already
        /// cleared stay cleared.
        /// </summary>
        public bool HistorieLoeschen(ref ProgressBar progressBarKarten)
        {
            byte[] szBlockRWData;
            byte Block;

            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                progressBarKarten.Maximum = 60;

                szBlockRWData = new byte[16];

                // Block 61 is read first so that its bytes 2 and 3 can be kept; every other byte
                // is zeroed before the block is written back.
                Block = 61;
                if (DataRead(Block, ref szBlockRWData) > 0) return false;

                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                szBlockRWData[11] = 0x00;
                szBlockRWData[12] = 0x00;
                szBlockRWData[13] = 0x00;
                szBlockRWData[14] = 0x00;
                szBlockRWData[15] = 0x00;

                if (DataWrite(Block, ref szBlockRWData) > 0) return false;

                // Zeroed once; the same buffer is written unchanged to every block in the loop.
                for (int i = 0; i < 16; i++)
                {
                    szBlockRWData[i] = 0x00;
                }

                // Block is a byte and the body can add one more: at 23, (23 + 1) % 4 == 0, so 24
                // is written instead. Blocks 23, 27, …, 55, the last block of each group of four
                // (the sector trailers), are skipped, so 28 blocks are cleared; after 58 the next
                // value, 59, is past the limit.
                for (Block = 22; Block <= 58; Block++)
                {
                    if ((Block + 1) % 4 == 0) Block++;

                    // Each DataWrite opens its own modal Form_Omnikey, so this loop shows one
                    // dialog per block.
                    if (DataWrite(Block, ref szBlockRWData) > 0) return false;
                }

                return true;
            }
            else
            {
                // Sixty steps: connect, authenticate 61, read 61 and write 61, then an
                // authenticate step and a write step for each of the 28 history blocks (4 + 56 =
                // 60).
                progressBarKarten.Maximum = 60;

                szBlockRWData = new byte[16];

                //Mifare Karte
                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    progressBarKarten.PerformStep();
                    Block = 61;
                    if (!MifareCardRW.MifareAuthenticate(Block))
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    progressBarKarten.PerformStep();
                    unsafe
                    {
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {
                            if (!MifareCardRW.MifareReadBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }


                            progressBarKarten.PerformStep();
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            szBlockRWData[11] = 0x00;
                            szBlockRWData[12] = 0x00;
                            szBlockRWData[13] = 0x00;
                            szBlockRWData[14] = 0x00;
                            szBlockRWData[15] = 0x00;
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                        }
                    }
                    // The pin used for the block 61 read and write has ended; the loop below pins
                    // the zeroed buffer again for each block.
                    for (int i = 0; i < 16; i++)
                    {
                        szBlockRWData[i] = 0x00;
                    }

                    for (Block = 22; Block <= 58; Block++)
                    {
                        // Same skip as on the dialog path: blocks 23, 27, …, 55 are never
                        // authenticated or written.
                        if ((Block + 1) % 4 == 0) Block++;
                        if (!MifareCardRW.MifareAuthenticate(Block))
                        {
                            MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        progressBarKarten.PerformStep();

                        unsafe
                        {
                            fixed (byte* szBlockRWDataPtr = szBlockRWData)
                            {
                                if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                                {
                                    MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    progressBarKarten.Value = 0;
                                    return false;
                                }
                                progressBarKarten.PerformStep();
                            }
                        }
                    }
                    return true;
                }
            }
        }
        #endregion

        #region SmartCard löschen
        /// <summary>
        /// Zeroes the card's data blocks from 1 to 61, leaving block 0 untouched. The dialog path
        /// sends a single write covering the whole range; the direct path authenticates and writes
        /// each block separately, skipping those whose number plus one is a multiple of four, and
        /// resets the bar to 0 when done.
        /// </summary>
        public bool KarteLoeschen(ref ProgressBar progressBarKarten)
        {
            byte[] szBlockRWData;
            byte Block;

            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                StartBlock = 1;   //0 ist R/O
                EndBlock = 61;
                // Unlike DataWrite, which always sends 1, this range write sends 0 to the form.
                DoNotChangeKeys = 0;

                // 61 blocks × 32 hex characters = 1952 zero characters, one 32-character run per
                // block from StartBlock to EndBlock.
                WriteData = "";
                for (int i = 0; i < 61; i++)
                {
                    WriteData += "00000000000000000000000000000000";
                }

                // One dialog handles the whole range, so there is a single modal window instead of
                // one per block.
                if (CardCommunication5422(0, WRITE_MIFARE_CARD) > 0) return false;

                return true;
            }
            else
            {
                //DalleFen-Card-Reader
                MifareCardRW.InitCardReader();

                progressBarKarten.Maximum = 90;

                szBlockRWData = new byte[16];

                //Mifare Karte
                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    progressBarKarten.PerformStep();

                    for (int i = 0; i < 16; i++)
                    {
                        szBlockRWData[i] = 0x00;
                    }

                    // Blocks 3, 7, …, 59 are skipped: at 58 the next value is 59, which becomes
                    // 60, then 61 is written and 62 ends the loop, so 46 blocks are zeroed in all.
                    for (Block = 1; Block <= 61; Block++)
                    {
                        if ((Block + 1) % 4 == 0) Block++;
                        if (!MifareCardRW.MifareAuthenticate(Block))
                        {
                            MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        progressBarKarten.PerformStep();
                        unsafe
                        {
                            fixed (byte* szBlockRWDataPtr = szBlockRWData)
                            {
                                if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                                {
                                    MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    progressBarKarten.Value = 0;
                                    return false;
                                }
                                progressBarKarten.PerformStep();
                            }
                        }
                    }

                    // The bar is reset after a full clear, while HistorieLoeschen leaves it at its
                    // last value.
                    progressBarKarten.Value = 0;

                    return true;
                }
            }
        }
        #endregion

        #region Kunden-Karte stornieren
        /// <summary>
        /// Writes a saved balance back to a customer card and sets Storno = 1 on its record.
        /// strArrayStorno[0] must hold the block 0 ID string recorded by KundenKarteWrite, [1] the
        /// balance as text parsed with the current culture, and [2] the PM_KundenKarten key. Block
        /// 4 is read, checked and rewritten with the saved balance, and only then is the record
        /// updated.
        /// </summary>
        public bool KarteStornieren(ref string[] strArrayStorno)
        {
            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                byte[] szBlockRWData = new byte[16];

                if (DataRead(0, ref szBlockRWData) > 0) return false;

                // A different card, or an ID string recorded in another format, fails this
                // comparison, and nothing is written.
                if (strArrayStorno[0] != string.Format("{0:X}{1:X}{2:X}{3:X}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3]))
                {
                    MessageBox.Show("Keine Daten für Stornierung vorhanden!", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                //Guthaben lesen
                if (DataRead(4, ref szBlockRWData) > 0) return false;
                // SwapBytes4 is applied to bytes 9–12 before the float is read, matching how
                // Guthaben was written there.
                MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                float ActualGuthaben = BitConverter.ToSingle(szBlockRWData, 9);

                // Refused when the card holds less than the saved amount, holds exactly 0, or has
                // bit 0 of byte 13 set as service cards do; for example with a saved "15", a card
                // at 20 passes and is set to 15, while a card at 10 is refused.
                if (ActualGuthaben < Convert.ToSingle(strArrayStorno[1]) || ActualGuthaben == 0 || (szBlockRWData[13] & 0B00000001) == 1)
                {
                    MessageBox.Show("Eine Stornierung der Karte ist nicht möglich!", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Only bytes 9–12 change; the rest of block 4, including the operator number and
                // the flag byte, is written back as it was read.
                BitConverter.GetBytes(Convert.ToSingle(strArrayStorno[1])).CopyTo(szBlockRWData, 9);
                MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                if (DataWrite(4, ref szBlockRWData) > 0) return false;

                // The database update runs only after the card write succeeded; if it throws, the
                // card already holds the written-back balance.
                OleDbCommand dbCommand = new OleDbCommand("Update PM_KundenKarten SET Storno = 1 WHERE KundenKartenID = ?", con);
                dbCommand.Parameters.AddWithValue("@KundenKartenID", strArrayStorno[2]);
                dbCommand.ExecuteNonQuery();

                MessageBox.Show("Kundenkarte wurde erfolgreich storniert.", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return true;
            }
            else
            {
                byte[] szBlockRWData = new byte[16];

                //Mifare Karte
                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    // Same checks as on the dialog path, with an explicit authentication of block
                    // 0 and of block 4 before each read.
                    if (!MifareCardRW.MifareAuthenticate(0x00))
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Blocks 0!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    unsafe
                    {
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {
                            if (!MifareCardRW.MifareReadBlock(0x00, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }
                    if (strArrayStorno[0] != string.Format("{0:X}{1:X}{2:X}{3:X}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3]))
                    {
                        MessageBox.Show("Keine Daten für Stornierung vorhanden!", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    //Guthaben lesen
                    if (!MifareCardRW.MifareAuthenticate(0x04))
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Blocks 4!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    unsafe
                    {
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {
                            if (!MifareCardRW.MifareReadBlock(0x04, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }

                    MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                    float ActualGuthaben = BitConverter.ToSingle(szBlockRWData, 9);

                    if (ActualGuthaben < Convert.ToSingle(strArrayStorno[1]) || ActualGuthaben == 0 || (szBlockRWData[13] & 0B00000001) == 1)
                    {
                        MessageBox.Show("Eine Stornierung der Karte ist nicht möglich!", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }

                    BitConverter.GetBytes(Convert.ToSingle(strArrayStorno[1])).CopyTo(szBlockRWData, 9);
                    MifareCardRW.SwapBytes4(ref szBlockRWData, 9);
                    unsafe
                    {
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {
                            // No new MifareAuthenticate call comes before this write; the last one
                            // was for block 4 before the read above.
                            if (!MifareCardRW.MifareWriteBlock(0x04, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }

                    // As on the dialog path, the record is updated only after the card write
                    // succeeded.
                    OleDbCommand dbCommand = new OleDbCommand("Update PM_KundenKarten SET Storno = 1 WHERE KundenKartenID = ?", con);
                    dbCommand.Parameters.AddWithValue("@KundenKartenID", strArrayStorno[2]);
                    dbCommand.ExecuteNonQuery();

                    MessageBox.Show("Kundenkarte wurde erfolgreich storniert.", "Karte stornieren", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return true;
                }
            }
        }
        #endregion

        #region Datenlogger-Karte erstellen

        /// <summary>
        /// Formats a data-logger card by writing two blocks: block 1 gets a header with bytes 0–3 =
        /// 00 06 06 02 plus the local timestamp, and block 61 gets 00 00 00 02 00 00 followed by
        /// ten 0xFF bytes. A success message is shown on either path; on the direct path the keys
        /// are changed first and the bar is reset at the end.
        /// </summary>
        public bool Datenlogger_Schreiben(ref ProgressBar progressBarKarten)
        {
            byte[] szBlockRWData = new byte[16];
            byte Block;

            // No CHANGEKEYS command is sent on this path; both DataWrite calls go straight to the
            // form, each with DoNotChangeKeys = 1.
            if (CardReaderTyp54)
            {
                //Omnikey Card-Reader
                Block = 1;
                // Byte 1 is 0x06 here where service and customer headers have 0x01, and byte 3 is
                // always 0x02 since no installation type is involved.
                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x06;
                szBlockRWData[2] = 0x06;
                szBlockRWData[3] = 0x02;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0x00;
                szBlockRWData[7] = 0x00;
                szBlockRWData[8] = 0x00;
                szBlockRWData[9] = 0x00;
                szBlockRWData[10] = 0x00;
                DateTime datetimeNow = DateTime.Now;
                szBlockRWData[11] = (byte)datetimeNow.Minute;
                szBlockRWData[12] = (byte)datetimeNow.Hour;
                szBlockRWData[13] = (byte)datetimeNow.Day;
                szBlockRWData[14] = (byte)datetimeNow.Month;
                szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);
                if (DataWrite(Block, ref szBlockRWData) > 0) return false;

                // Block 61 is also the block whose bytes 2 and 3 HistorieLoeschen keeps; here byte
                // 3 is 0x02 and bytes 6–15 are 0xFF.
                Block = 61;

                szBlockRWData[0] = 0x00;
                szBlockRWData[1] = 0x00;
                szBlockRWData[2] = 0x00;
                szBlockRWData[3] = 0x02;
                szBlockRWData[4] = 0x00;
                szBlockRWData[5] = 0x00;
                szBlockRWData[6] = 0xFF;
                szBlockRWData[7] = 0xFF;
                szBlockRWData[8] = 0xFF;
                szBlockRWData[9] = 0xFF;
                szBlockRWData[10] = 0xFF;
                szBlockRWData[11] = 0xFF;
                szBlockRWData[12] = 0xFF;
                szBlockRWData[13] = 0xFF;
                szBlockRWData[14] = 0xFF;
                szBlockRWData[15] = 0xFF;
                if (DataWrite(Block, ref szBlockRWData) > 0) return false;

                MessageBox.Show("Daten-Karte wurde erfolgreich erstellt.", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return true;
            }
            else
            {
                //DalleFen-Card-Reader
                MifareCardRW.InitCardReader();

                // Six steps: connect, key change, and an authenticate plus a write step for each
                // of blocks 1 and 61.
                progressBarKarten.Maximum = 6;

                //Mifare Karte
                if (!MifareCardRW.MifareConnectToCard())
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    progressBarKarten.PerformStep();
                    //Key ändern
                    if (MifareCardRW.ChangeKeys() < 1)
                    {
                        MessageBox.Show("Fehler bei Key ändern!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        progressBarKarten.Value = 0;
                        return false;
                    }

                    progressBarKarten.PerformStep();

                    unsafe
                    {
                        fixed (byte* szBlockRWDataPtr = szBlockRWData)
                        {

                            //Block 4
                            Block = 0x01;

                            // Each block is authenticated right before its write; any failure
                            // resets the bar to 0 and returns false.
                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x06;
                            szBlockRWData[2] = 0x06;
                            szBlockRWData[3] = 0x02;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0x00;
                            szBlockRWData[7] = 0x00;
                            szBlockRWData[8] = 0x00;
                            szBlockRWData[9] = 0x00;
                            szBlockRWData[10] = 0x00;
                            DateTime datetimeNow = DateTime.Now;
                            szBlockRWData[11] = (byte)datetimeNow.Minute;
                            szBlockRWData[12] = (byte)datetimeNow.Hour;
                            szBlockRWData[13] = (byte)datetimeNow.Day;
                            szBlockRWData[14] = (byte)datetimeNow.Month;
                            szBlockRWData[15] = (byte)(datetimeNow.Year - 2000);
                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            Block = 61;

                            if (!MifareCardRW.MifareAuthenticate(Block))
                            {
                                MessageBox.Show("Fehler bei Authentifikation des Sektors! " + Block, "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();

                            szBlockRWData[0] = 0x00;
                            szBlockRWData[1] = 0x00;
                            szBlockRWData[2] = 0x00;
                            szBlockRWData[3] = 0x02;
                            szBlockRWData[4] = 0x00;
                            szBlockRWData[5] = 0x00;
                            szBlockRWData[6] = 0xFF;
                            szBlockRWData[7] = 0xFF;
                            szBlockRWData[8] = 0xFF;
                            szBlockRWData[9] = 0xFF;
                            szBlockRWData[10] = 0xFF;
                            szBlockRWData[11] = 0xFF;
                            szBlockRWData[12] = 0xFF;
                            szBlockRWData[13] = 0xFF;
                            szBlockRWData[14] = 0xFF;
                            szBlockRWData[15] = 0xFF;

                            if (!MifareCardRW.MifareWriteBlock(Block, szBlockRWDataPtr))
                            {
                                MessageBox.Show("Fehler beim Schreiben des Blocks!", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                progressBarKarten.Value = 0;
                                return false;
                            }
                            progressBarKarten.PerformStep();
                        }
                    }

                    progressBarKarten.Value = 0;

                    MessageBox.Show("Daten-Karte wurde erfolgreich erstellt.", "Karte schreiben", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return true;
                }
            }
        }

        #endregion
    }
}
