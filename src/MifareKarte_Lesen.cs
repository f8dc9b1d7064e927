/*
 * Reads a contactless card through one of two reader paths, picked by CardReaderTyp54, and decodes
 * its 16-byte blocks into public fields, text reports or caller arrays. On the CardReaderTyp54
 * path, StartBlock, EndBlock, ReadData and WriteData carry each request to CardCommunication5422
 * and carry the reply back as a hex string, which DataRead turns into bytes. The other path calls
 * MifareConnectToCard, MifareAuthenticate and MifareReadBlock on MifareCardRW for each block.
 * Karte_Lesen fills the card fields from fixed blocks plus the header in block 61. Ringdaten_Lesen
 * uses that header with GetNextHistoryBlock, whose static counter it resets first, to walk up to
 * 14 two-block history entries. Datenlogger_Lesen unpacks eight-byte log records into the arrays
 * the caller passes in.
 */
using System;
using System.Windows.Forms;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Data.SqlClient;
using MifareCardInterface;
using System.Resources;

namespace Dallefen
{
    /// <summary>
    /// Holds the values decoded from the last card read in public fields. Each read method
    /// overwrites only the fields for the blocks it reaches, so after an early return the fields
    /// mix new and older values.
    /// </summary>
    internal class MifareKarte_Lesen
    {
        #region Membervariablen

        /// <summary>
        /// The four codes are separate powers of two, but CardCommunication5422 compares them with
        /// ==. Each call therefore passes exactly one code. A combined value matches neither early
        /// branch and falls into the block transfer branch as if it were a dialog read.
        /// </summary>
        private const UInt16 IS_CARD_IN_SLOT = (1);
        private const UInt16 READ_MIFARE_CARD = (2);
        private const UInt16 WRITE_MIFARE_CARD = (4);
        private const UInt16 IS_5X22_PRESENT = (8);

        /// <summary>
        /// Built from block 1 as day.month.year hour:minute, with the year byte stored as an offset
        /// from 2000.
        /// </summary>
        public string Datum;
        /// <summary>
        /// Filled from block 6 one character per byte, stopping at the first zero byte or after 16
        /// bytes. It is read only when KartenTyp has bit 0x01 set.
        /// </summary>
        public string AnlagenNr;
        /// <summary>
        /// Set from the block 61 header with a byte order that differs from Datum: byte 8 is the
        /// day, 7 the month, 6 the year offset, 9 the hour and 10 the minute.
        /// </summary>
        public string AccountDat;
        /// <summary>
        /// GetAnlagenTyp queries the database only when this equals "Access" exactly.
        /// </summary>
        public string strDBType;
        /// <summary>
        /// Byte 13 of block 4. Bit 0x01 selects the counter fields (Impulse, AnlagenNr, ZStand1/2,
        /// AnlagenID, tariffs). Bit 0x02 selects the credit fields (Guthaben, Reserve,
        /// Schiffskennzeichen). If both bits are set, bit 0x01 wins.
        /// </summary>
        public byte KartenTyp;
        public byte Betriebsart;
        public byte KartenStatus;
        /// <summary>
        /// ActiveEntry and NoOfEntries come from bytes 0 and 1 of block 61 and steer
        /// GetNextHistoryBlock. A value of 255 in either one means the history walk yields no
        /// block.
        /// </summary>
        public byte ActiveEntry;
        public byte NoOfEntries;
        public byte AccountStatus;
        public Single Guthaben;
        public Single Reserve;
        /// <summary>
        /// ZStand1 and ZStand2 are signed 32-bit raw counts from block 8 divided by 100; for
        /// example, a raw 123456 becomes 1234.56.
        /// </summary>
        public Single ZStand1;
        public Single ZStand2;
        public Single Tarif1;
        public Single Tarif2;
        public UInt16 Impulse;
        public UInt16 AnlagenID;
        /// <summary>
        /// Set to 6 only when block 1 begins with bytes 0x00, 0x06. The read methods never reset
        /// it, so it keeps the value from any earlier read.
        /// </summary>
        public UInt16 CardSelect;
        public UInt16 UsageNo;
        public UInt16 AnlagenNo;
        /// <summary>
        /// Only the first Karte_Lesen overload sets this, because only it reads up to block 21.
        /// </summary>
        public string Schiffskennzeichen;

        /// <summary>
        /// Counts how many history entries GetNextHistoryBlock has handed out. It is static, so
        /// every instance shares it, and each walk has to reset it to 0 before its first call.
        /// </summary>
        private static byte AktuellHistoryBlock;

        /// <summary>
        /// GetAnlagenTyp runs its query on this connection. If the connection is not open,
        /// ExecuteReader throws, the exception is caught and the lookup reports false.
        /// </summary>
        public OleDbConnection con = new OleDbConnection();
        public SqlConnection sqlcon = new SqlConnection();
        /// <summary>
        /// Used on both reader paths, because the SwapBytes2 and SwapBytes4 calls that come before
        /// each BitConverter read go through it. It must therefore be assigned before any read
        /// method runs.
        /// </summary>
        public MifareCardInterface.MifareCardRW MifareCardRW;

        /// <summary>
        /// True routes every read through DataRead or CardCommunication5422. False uses the direct
        /// connect, authenticate and read calls.
        /// </summary>
        public bool CardReaderTyp54;
        /// <summary>
        /// Two hex characters per byte, so one block is 32 characters. DataRead needs at least 32
        /// characters before it decodes anything.
        /// </summary>
        public string ReadData;
        public string WriteData;
        public byte CardStatus;
        /// <summary>
        /// Every caller here sets StartBlock and EndBlock to the same block, so each exchange moves
        /// exactly one block.
        /// </summary>
        public byte StartBlock;
        public byte EndBlock;
        /// <summary>
        /// DataWrite sets this to 1. CardCommunication5422 passes it to the form only for writes,
        /// and every other command leaves the form's value at 0.
        /// </summary>
        public byte DoNotChangeKeys;

        #endregion

        #region Delay
        /// <summary>
        /// Waits by polling DateTime.Now until the target tick count is reached, so the calling
        /// thread stays busy for the whole delay.
        /// </summary>
        public void Sleep(Int32 msec)
        {
            long StartTicks;
            DateTime dt;

            dt = DateTime.Now;
            StartTicks = dt.Ticks;
            // One millisecond is 10,000 ticks, so Sleep(1000), as used in the authentication
            // retry, waits for 10,000,000 ticks.
            StartTicks += (msec)*10000;

            do
            {
                dt = DateTime.Now;
            } while (dt.Ticks < StartTicks);
        }
        #endregion

        #region Anlagen-Typ ermitteln
        /// <summary>
        /// Looks up a plant's number text and type by its numeric ID. Ringdaten_Lesen uses the
        /// returned type to choose between m³ and kWh scaling.
        /// </summary>
        private bool GetAnlagenTyp(UInt16 Nr, ref string AnlagenNr, ref string Typ)
        {
            if (strDBType == "Access")
            {
                try
                {
                    // The single ? is a positional placeholder. OleDb binds parameters by order,
                    // so the name "@ID" is only a label.
                    OleDbCommand cmd = new OleDbCommand("Select AnlagenNr, Typ from PM_Anlagen where ID Like ?", con);
                    cmd.Parameters.AddWithValue("@ID", Nr.ToString());
                    OleDbDataReader reader;
                    reader = cmd.ExecuteReader();

                    // Only the first matching row is used; when no row matches, the reader is
                    // closed and the lookup reports false.
                    if (reader.Read())
                    {
                        AnlagenNr = reader[0].ToString();
                        Typ = reader[1].ToString();
                    }
                    else
                    {
                        reader.Close();
                        return false;
                    }

                    reader.Close();
                }
                catch
                {
                    // Any exception in the query, including a closed connection or a missing
                    // table, makes the lookup report false. The caller then shows "?" for both
                    // values.
                    return false;
                }
            }

            // Reached after a successful Access lookup, and also for any other strDBType. In that
            // case the ref strings stay as the caller passed them, which in Ringdaten_Lesen are
            // empty strings.
            return true;
        }
        #endregion

        #region History-Block ermitteln
        /// <summary>
        /// Returns the first block of the next history entry, or 0 when the walk is over. With n as
        /// the entry number, the block is 57 - 2*(n-1) - (2n-1)/3 in integer arithmetic. Each entry
        /// occupies that block and the next usable block after it.
        /// </summary>
        private byte GetNextHistoryBlock()
        {
            byte NextHistoryBlock;

            // 255 in the header is treated as an empty history, so the walk ends before the first
            // entry.
            if (ActiveEntry == 255 || NoOfEntries == 255)
                return 0;

            // This branch applies only when the ring holds all 14 entries and the walk has already
            // passed ActiveEntry. It then continues with n = 14 - (AktuellHistoryBlock -
            // ActiveEntry). For ActiveEntry 3, calls 0 to 2 give n = 3, 2, 1, and calls 3 to 13
            // give n = 14 down to 4, which is 14 entries in all.
            if (NoOfEntries == 14 && ActiveEntry < 14 && ActiveEntry - AktuellHistoryBlock < 1)  // 14 Belegungen 
            {
                // After 14 entries in the full-ring case, the counter exceeds 13 and the walk
                // stops.
                if (AktuellHistoryBlock > 13)
                    return 0;

                // At the wrap point n is 14: 57 - 26 - 27/3 = 22, the lowest block the ring uses.
                // The next call gives n = 13: 57 - 24 - 25/3 = 25.
                NextHistoryBlock = (byte)(57 - 2 * (14 - (AktuellHistoryBlock - ActiveEntry) - 1) - (2 * (14 - (AktuellHistoryBlock - ActiveEntry)) - 1) / 3);
            }
            else
            {
                // Without wraparound, the walk ends after exactly ActiveEntry entries. ActiveEntry
                // 0 therefore yields nothing.
                if (AktuellHistoryBlock >= ActiveEntry)
                    return 0;

                // n runs from ActiveEntry down to 1. For example, n = 1 gives 57, n = 2 gives 54,
                // n = 3 gives 52, n = 4 gives 49 and n = 5 gives 46. These starts leave room for
                // each entry's second block and skip any block number b with b % 4 == 3.
                NextHistoryBlock = (byte)(57 - 2 * (ActiveEntry - AktuellHistoryBlock - 1) - (2 * (ActiveEntry - AktuellHistoryBlock) - 1) / 3);
            }

            // The counter is advanced only when a block is returned, so every later call to this
            // method depends on how many entries were handed out before.
            AktuellHistoryBlock++;
            return NextHistoryBlock;
        }
        #endregion

        #region Anzahl Datensätze begrenzen
        /// <summary>
        /// Caps the record count at the shortest of the three caller arrays, so a loop over the
        /// result cannot index past any of them. For example, count 20 with array lengths 16, 16
        /// and 10 gives 10.
        /// </summary>
        private byte LimitEntries(byte count, UInt16[] ID, Single[] ZStand, string[] Datum)
        {
            int max = Math.Min(ID.Length, Math.Min(ZStand.Length, Datum.Length));
            return (count > max) ? (byte)max : count;
        }
        #endregion

        #region 5422 Communication
        /// <summary>
        /// Runs one exchange with the 5x22 reader through Form_Omnikey. Presence and slot checks
        /// return directly. A read with Silent &gt; 0 runs silently without a dialog. Every
        /// other read or write opens the form modally and copies the status back after it closes.
        /// </summary>
        private Int32 CardCommunication5422(byte Silent, UInt16 command)
        {
            // A new form is built for every exchange. Block numbers and data are copied into it,
            // and results are copied out, because the form holds its own state.
            Form_Omnikey OmnikeyForm = new Form_Omnikey(Silent, command);

            // Reset to 0 so that only the write branch below hands the field's DoNotChangeKeys
            // value to the form.
            OmnikeyForm.DoNotChangeKeys = 0;

            if (command == IS_5X22_PRESENT)
            {
                return OmnikeyForm.Is_5x22_Present();
            }
            else if (command == IS_CARD_IN_SLOT)
            {
                // Only CardStatus and the form's result are copied back; StartBlock, EndBlock and
                // ReadData are left as they were.
                OmnikeyForm.IsCardInSlot();
                CardStatus = OmnikeyForm.CardStatus;
                return (OmnikeyForm.CardCommunicationResult);
            }
            else
            {
                OmnikeyForm.StartBlock = StartBlock;
                OmnikeyForm.EndBlock = EndBlock;

                if (command == READ_MIFARE_CARD && Silent > 0)
                {
                    // The silent read returns without showing the form, so ReadData is taken
                    // straight from the form's memory after ReadBlocksSilent.
                    UInt16 res = OmnikeyForm.ReadBlocksSilent();
                    ReadData = OmnikeyForm.CardMemory;
                    return(res);
                }
                else
                {
                    if (command == WRITE_MIFARE_CARD)
                    {
                        // A write hands the hex text in WriteData to the form before the dialog
                        // opens.
                        OmnikeyForm.CardMemory = WriteData;
                        OmnikeyForm.DoNotChangeKeys = DoNotChangeKeys;
                    }

                    // ShowDialog blocks until the form closes, so CardStatus and ReadData below
                    // hold the values the form had when it closed.
                    OmnikeyForm.ShowDialog();
                    CardStatus = OmnikeyForm.CardStatus;               

                    if (command == READ_MIFARE_CARD)
                        ReadData = OmnikeyForm.CardMemory;

                    OmnikeyForm.Dispose();
                    return (OmnikeyForm.CardCommunicationResult);
                }
            }
        }
        #endregion

        #region 5422 Read/Write
        /// <summary>
        /// Reads one 16-byte block through the modal dialog path (Silent 0). Returns 1 on
        /// failure. If fewer than 32 hex characters come back, it still returns 0 and the buffer
        /// keeps its previous contents.
        /// </summary>
        private Int32 DataRead(byte Block, ref byte[] szBlockRWData)
        {
            // Callers treat any return value above 0 as failure. This method passes on only that
            // case as 1, and a successful exchange gives 0 even when the data is short.
            int i = 0;

            StartBlock = Block;
            EndBlock = Block;

            if (CardCommunication5422(0, READ_MIFARE_CARD) > 0)
                return 1;			        // Card Communication Failed

            i = 0;
            // Each pair of hex characters becomes one byte. For example, text starting "0A1F"
            // gives buffer[0] = 10 and buffer[1] = 31. The caller's buffer is filled in place and
            // reused by the next read.
            if (ReadData.Length >= 32)
                for (int j = 0; j < 16; j++)
                {
                    szBlockRWData[j] = System.Convert.ToByte(ReadData.Substring(i, 2), 16);
                    i += 2;
                }

            return 0;
        }

        /// <summary>
        /// Writes one block by turning the 16 bytes into 32 uppercase hex characters (byte 10
        /// becomes "0A") and sending them through the dialog path. DoNotChangeKeys is set to 1, and
        /// CardCommunication5422 passes that value to the form only for writes. The return value is
        /// that method's result, where 0 means success.
        /// </summary>
        private Int32 DataWrite(byte Block, ref byte[] szBlockRWData)
        {
            WriteData = "";

            WriteData = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2}{7:X2}{8:X2}{9:X2}{10:X2}{11:X2}{12:X2}{13:X2}{14:X2}{15:X2}", szBlockRWData[0], szBlockRWData[1], szBlockRWData[2], szBlockRWData[3], szBlockRWData[4], szBlockRWData[5], szBlockRWData[6], szBlockRWData[7], szBlockRWData[8], szBlockRWData[9], szBlockRWData[10], szBlockRWData[11], szBlockRWData[12], szBlockRWData[13], szBlockRWData[14], szBlockRWData[15]);

            StartBlock = Block;
            EndBlock = Block;
            DoNotChangeKeys = 1;

            return CardCommunication5422(0, WRITE_MIFARE_CARD);
        }
        #endregion

        #region Karte Lesen
        /// <summary>
        /// Reads the card's fixed blocks and the block 61 header into the public fields, using
        /// whichever reader path CardReaderTyp54 selects. It returns false on a communication
        /// failure. It returns true after a full read, after detecting a card with CardSelect 6,
        /// and after reporting an invalid card.
        /// </summary>
        public bool Karte_Lesen(ref ProgressBar progressBarKarten)
        {
            // The loop is inclusive, so blocks 0 to 21 are read, which is 22 blocks.
            const byte MAXBLOCKS = 21;
            Int32 temp;
            byte data_index;
            // One buffer is reused for every block. Each block must be decoded in the same
            // iteration, before the next read overwrites it, and SwapBytes calls on it affect any
            // later decoding of the same bytes.
            byte[] bBlocksData = new byte[16];

            // Cleared first, so a return before block 4 leaves the card type and mode at 0.
            KartenTyp = 0;
            Betriebsart = 0;
            KartenStatus = 0;

            if (CardReaderTyp54)        // Reader SCR1054
            {
                for (data_index = 0; data_index <= MAXBLOCKS; data_index++)
                {
                    if (DataRead(data_index, ref bBlocksData) > 0)
                        return false;

                    if (data_index == 1)
                    {
                        // A block 1 that starts with 0x00, 0x06 stops the read at once. Only
                        // CardSelect changes, and the method reports success.
                        if (bBlocksData[0] == 0 && bBlocksData[1] == 6)
                        {
                            CardSelect = 6;
                            progressBarKarten.Value = 0;
                            return true;                            
                        }

                        Datum = "";
                        // Bytes 13, 14 and 15 give the day, month and year offset, and bytes 12
                        // and 11 give the hour and minute. Each part is padded to two digits, and
                        // the year to four digits after adding 2000.
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[13], bBlocksData[14], (bBlocksData[15] + 2000), bBlocksData[12], bBlocksData[11]);

                        try
                        {
                            // The parse result is thrown away and any exception is swallowed.
                            // Datum keeps the formatted text whether or not it parses as a date.
                            System.Convert.ToDateTime(Datum);
                        }
                        catch
                        {                            
                        }
                    }

                    if (data_index == 4)
                    {
                        // Bytes 13 to 15 of block 4 give the type, operating mode and status. The
                        // type byte decides which value at offset 9 is decoded.
                        KartenTyp = bBlocksData[13];
                        Betriebsart = bBlocksData[14];
                        KartenStatus = bBlocksData[15];

                        // Bit 0x01 is tested first. A type byte of 0x03 therefore reads a 16-bit
                        // Impulse from bytes 9 and 10 and never reads Guthaben.
                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes2(ref bBlocksData, 9);
                            Impulse = BitConverter.ToUInt16(bBlocksData, 9);
                        }
                        else if ((KartenTyp & 0x02) == 0x02)
                        {
                            // For credit cards, bytes 9 to 12 hold a 32-bit float, which is
                            // swapped in place before BitConverter reads it.
                            MifareCardRW.SwapBytes4(ref bBlocksData, 9);
                            Guthaben = BitConverter.ToSingle(bBlocksData, 9);
                        }
                        else
                        {
                            // A type byte with neither bit set shows a message and still returns
                            // true. Fields from later blocks and the header keep their old values.
                            progressBarKarten.Value = 0;
                            MessageBox.Show("Ungültige oder leere Karte.", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                    }

                    if (data_index == 6 && ((KartenTyp & 0x01) == 0x01))
                    {
                        AnlagenNr = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            AnlagenNr += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }

                    // On counter cards, bytes 0 to 3 and 4 to 7 hold the two raw counts and bytes
                    // 8 and 9 hold AnlagenID. On credit cards, only bytes 4 to 7 are read, as the
                    // float Reserve.
                    if (data_index == 8)
                    {
                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                            temp = BitConverter.ToInt32(bBlocksData, 0);
                            ZStand1 = temp;
                            // Dividing the float by 100 gives two decimal places; for example, a
                            // raw 250075 becomes 2500.75.
                            ZStand1 /= 100;

                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            temp = BitConverter.ToInt32(bBlocksData, 4);
                            ZStand2 = temp;
                            ZStand2 /= 100;

                            MifareCardRW.SwapBytes2(ref bBlocksData, 8);
                            AnlagenID = BitConverter.ToUInt16(bBlocksData, 8);
                        }
                        else
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            Reserve = BitConverter.ToSingle(bBlocksData, 4);
                        }
                    }

                    // Block 12 holds two floats for counter cards: Tarif2 at bytes 6 to 9 and
                    // Tarif1 at bytes 10 to 13.
                    if (data_index == 12 && ((KartenTyp & 0x01) == 0x01))
                    {
                        MifareCardRW.SwapBytes4(ref bBlocksData, 6);
                        Tarif2 = BitConverter.ToSingle(bBlocksData, 6);

                        MifareCardRW.SwapBytes4(ref bBlocksData, 10);
                        Tarif1 = BitConverter.ToSingle(bBlocksData, 10);
                    }
                    
                    // Decoded like AnlagenNr, but from block 21 and only for cards with bit 0x02
                    // set.
                    if (data_index == 21 && ((KartenTyp & 0x02) == 0x02))
                    {
                        Schiffskennzeichen = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            Schiffskennzeichen += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }
                }

                // Block 61 holds the history header. A failure here returns false even though all
                // the fixed blocks were already decoded.
                if (DataRead(61, ref bBlocksData) > 0)
                    return false;

                ActiveEntry = bBlocksData[0];
                NoOfEntries = bBlocksData[1];
                // UsageNo comes from bytes 2 and 3 and AnlagenNo from bytes 4 and 5; byte 11 gives
                // AccountStatus.
                MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                AccountDat = "";
                AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);

                AccountStatus = bBlocksData[11];
                progressBarKarten.Value = 0;
                return true;
            }

            else                // Reader CM5321, CM5121, ...
            {
                // One progress step per block, so the maximum matches the 22 blocks of the loop.
                progressBarKarten.Maximum = MAXBLOCKS + 1;
                if (MifareCardRW.MifareConnectToCard() == false)
                {
                    progressBarKarten.Value = 0;
                    MessageBox.Show("Keine Karte im Bereich!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                for (data_index = 0; data_index <= MAXBLOCKS; data_index++)
                {
                    progressBarKarten.PerformStep();
                    // If authentication fails, the method waits one second, reconnects and tries
                    // once more. Only a second failure, or a failed reconnect, ends the read.
                    if (MifareCardRW.MifareAuthenticate(data_index) == false)
                    {
                        bool Error = false;
                        Sleep(1000);

                        if (MifareCardRW.MifareConnectToCard() == true)
                        {
                            if (MifareCardRW.MifareAuthenticate(data_index) == false)
                                Error = true;
                        }
                        else
                            Error = true;

                        if (Error)
                        {
                            progressBarKarten.Value = 0;
                            MessageBox.Show("Fehler bei Authentifikation des Blocks! " + data_index.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }

                    // fixed pins the buffer so that the pointer passed to MifareReadBlock stays
                    // valid for the whole call. The pointer refers to element 0 of the 16-byte
                    // buffer.
                    unsafe
                    {
                        fixed (byte* pbBlocksDATA = &bBlocksData[0])
                        {
                            if (MifareCardRW.MifareReadBlock(data_index, pbBlocksDATA) == false)
                            {
                                progressBarKarten.Value = 0;
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                        }
                    }

                    // From here on the decoding matches the CardReaderTyp54 branch line for line.
                    // A change to the block layout has to be made in both branches and in the
                    // second overload.
                    if (data_index == 1)
                    {
                        if (bBlocksData[0] == 0 && bBlocksData[1] == 6)
                        {
                            CardSelect = 6;
                            progressBarKarten.Value = 0;
                            return true;
                        }

                        Datum = "";
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[13], bBlocksData[14], (bBlocksData[15] + 2000), bBlocksData[12], bBlocksData[11]);

                        try
                        {
                            System.Convert.ToDateTime(Datum);
                        }
                        catch
                        {
                        }
                    }

                    if (data_index == 4)
                    {
                        KartenTyp = bBlocksData[13];
                        Betriebsart = bBlocksData[14];
                        KartenStatus = bBlocksData[15];

                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes2(ref bBlocksData, 9);
                            Impulse = BitConverter.ToUInt16(bBlocksData, 9);
                        }
                        else if ((KartenTyp & 0x02) == 0x02)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 9);
                            Guthaben = BitConverter.ToSingle(bBlocksData, 9);
                        }
                        else
                        {
                            progressBarKarten.Value = 0;
                            MessageBox.Show("Ungültige oder leere Karte.", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return true;
                        }
                    }

                    if (data_index == 6 && ((KartenTyp & 0x01) == 0x01))
                    {
                        AnlagenNr = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            AnlagenNr += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }

                    if (data_index == 8)
                    {
                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                            temp = BitConverter.ToInt32(bBlocksData, 0);
                            ZStand1 = temp;
                            ZStand1 /= 100;

                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            temp = BitConverter.ToInt32(bBlocksData, 4);
                            ZStand2 = temp;
                            ZStand2 /= 100;

                            MifareCardRW.SwapBytes2(ref bBlocksData, 8);
                            AnlagenID = BitConverter.ToUInt16(bBlocksData, 8);
                        }
                        else
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            Reserve = BitConverter.ToSingle(bBlocksData, 4);
                        }
                    }

                    if (data_index == 12 && ((KartenTyp & 0x01) == 0x01))
                    {
                        MifareCardRW.SwapBytes4(ref bBlocksData, 6);
                        Tarif2 = BitConverter.ToSingle(bBlocksData, 6);

                        MifareCardRW.SwapBytes4(ref bBlocksData, 10);
                        Tarif1 = BitConverter.ToSingle(bBlocksData, 10);
                    }

                    if (data_index == 21 && ((KartenTyp & 0x02) == 0x02))
                    {
                        Schiffskennzeichen = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            Schiffskennzeichen += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }
                }

                // 0x3d is 61, the same header block the other path reads with DataRead(61).
                if (MifareCardRW.MifareAuthenticate(0x3d) == false)
                {            // Sector 0x0A
                    progressBarKarten.Value = 0;
                    MessageBox.Show("Fehler bei Authentifikation des Sektors 0x0A!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                unsafe
                {
                    fixed (byte* pbBlocksDATA = &bBlocksData[0])
                    {
                        if (MifareCardRW.MifareReadBlock(0x3d, pbBlocksDATA) == false)
                        {            // Sector 0x0A
                            progressBarKarten.Value = 0;
                            MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }

                // The header layout here is the same as in the CardReaderTyp54 branch: active
                // entry, entry count, UsageNo, AnlagenNo, AccountDat and AccountStatus.
                ActiveEntry = bBlocksData[0];
                NoOfEntries = bBlocksData[1];
                MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                AccountDat = "";
                AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);

                AccountStatus = bBlocksData[11];

                progressBarKarten.Value = 0;
                return true;
            }
        }
        #endregion

        #region Karte Lesen mit Zustand
        /// <summary>
        /// Variant for repeated checks: it reports through CardIn whether a usable card was read
        /// and shows no message boxes. CardIn ends false for a CardSelect 6 card, an invalid type
        /// and any failure on the direct path, and true after a full read. A read failure on the
        /// CardReaderTyp54 path returns false without changing CardIn.
        /// </summary>
        public bool Karte_Lesen(ref ProgressBar progressBarKarten, ref bool CardIn, bool ShowProgressbar)
        {
            // Reads only blocks 0 to 12, so Schiffskennzeichen is not read here.
            const byte MAXBLOCKS = 12;
            Int32 temp;
            byte data_index;
            byte[] bBlocksData = new byte[16];

            KartenTyp = 0;
            Betriebsart = 0;
            KartenStatus = 0;

            if (CardReaderTyp54)        // Reader SCR1054
            {
                for (data_index = 0; data_index <= MAXBLOCKS; data_index++)
                {
                    if (DataRead(data_index, ref bBlocksData) > 0)
                        return false;

                    if (data_index == 1)
                    {
                        if (bBlocksData[0] == 0 && bBlocksData[1] == 6)
                        {
                            CardSelect = 6;
                            // A CardSelect 6 card gives CardIn false but a return value of true,
                            // which tells it apart from a failed read.
                            CardIn = false;
                            return true;
                        }

                        Datum = "";
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[13], bBlocksData[14], (bBlocksData[15] + 2000), bBlocksData[12], bBlocksData[11]);

                        try
                        {
                            System.Convert.ToDateTime(Datum);
                        }
                        catch
                        {
                        }
                    }

                    if (data_index == 4)
                    {
                        KartenTyp = bBlocksData[13];
                        Betriebsart = bBlocksData[14];
                        KartenStatus = bBlocksData[15];

                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes2(ref bBlocksData, 9);
                            Impulse = BitConverter.ToUInt16(bBlocksData, 9);
                        }
                        else if ((KartenTyp & 0x02) == 0x02)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 9);
                            Guthaben = BitConverter.ToSingle(bBlocksData, 9);
                        }
                        else
                        {
                            // Unlike the first overload, an invalid type byte returns false here,
                            // without a message.
                            CardIn = false;
                            return false;
                        }
                    }

                    if (data_index == 6 && ((KartenTyp & 0x01) == 0x01))
                    {
                        AnlagenNr = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            AnlagenNr += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }

                    if (data_index == 8)
                    {
                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                            temp = BitConverter.ToInt32(bBlocksData, 0);
                            ZStand1 = temp;
                            ZStand1 /= 100;

                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            temp = BitConverter.ToInt32(bBlocksData, 4);
                            ZStand2 = temp;
                            ZStand2 /= 100;

                            MifareCardRW.SwapBytes2(ref bBlocksData, 8);
                            AnlagenID = BitConverter.ToUInt16(bBlocksData, 8);
                        }
                        else
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            Reserve = BitConverter.ToSingle(bBlocksData, 4);
                        }
                    }

                    if (data_index == 12 && ((KartenTyp & 0x01) == 0x01))
                    {
                        MifareCardRW.SwapBytes4(ref bBlocksData, 6);
                        Tarif2 = BitConverter.ToSingle(bBlocksData, 6);

                        MifareCardRW.SwapBytes4(ref bBlocksData, 10);
                        Tarif1 = BitConverter.ToSingle(bBlocksData, 10);
                    }
                }

                // On this path a failed header read is tolerated. The header fields keep their
                // previous values and the method still reports success with CardIn true.
                if (DataRead(61, ref bBlocksData) == 0)
                {
                    ActiveEntry = bBlocksData[0];
                    NoOfEntries = bBlocksData[1];
                    MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                    UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                    MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                    AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                    AccountDat = "";
                    AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);

                    AccountStatus = bBlocksData[11];
                }

                CardIn = true;
                return true;
            }

            else  // Reader CM5321, CM5121, ...
            {
                progressBarKarten.Maximum = MAXBLOCKS + 1;
                if (MifareCardRW.MifareConnectToCard() == false)
                {
                    // The progress bar is hidden on every failure exit of this path, so the caller
                    // does not need to hide it.
                    CardIn = false;
                    progressBarKarten.Visible = false;
                    return false;
                }

                for (data_index = 0; data_index <= MAXBLOCKS; data_index++)
                {
                    // ShowProgressbar controls only the stepping; the bar's visibility is still
                    // set below regardless.
                    if (ShowProgressbar == true)
                        progressBarKarten.PerformStep();

                    // No retry here, unlike the first overload. A single failed authentication
                    // ends the read with CardIn false.
                    if (MifareCardRW.MifareAuthenticate(data_index) == false)
                    {
                        CardIn = false;
                        progressBarKarten.Visible = false;
                        return false;
                    }

                    unsafe
                    {
                        fixed (byte* pbBlocksDATA = &bBlocksData[0])
                        {
                            if (MifareCardRW.MifareReadBlock(data_index, pbBlocksDATA) == false)
                            {
                                CardIn = false;
                                progressBarKarten.Visible = false;
                                return false;
                            }
                        }
                    }

                    if (data_index == 1)
                    {
                        if (bBlocksData[0] == 0 && bBlocksData[1] == 6)
                        {
                            CardSelect = 6;
                            progressBarKarten.Value = 0;
                            CardIn = false;
                            return true;
                        }

                        // The bar becomes visible only after block 1 shows a normal card, so a
                        // CardSelect 6 card never shows it.
                        progressBarKarten.Visible = true;
                        Datum = "";
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[13], bBlocksData[14], (bBlocksData[15] + 2000), bBlocksData[12], bBlocksData[11]);

                        try
                        {
                            System.Convert.ToDateTime(Datum);
                        }
                        catch
                        {
                        }
                    }

                    if (data_index == 4)
                    {
                        KartenTyp = bBlocksData[13];
                        Betriebsart = bBlocksData[14];
                        KartenStatus = bBlocksData[15];

                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes2(ref bBlocksData, 9);
                            Impulse = BitConverter.ToUInt16(bBlocksData, 9);
                        }
                        else if ((KartenTyp & 0x02) == 0x02)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 9);
                            Guthaben = BitConverter.ToSingle(bBlocksData, 9);
                        }
                        else
                        {
                            // An invalid type byte ends the read like a communication failure:
                            // CardIn false, bar hidden, result false.
                            CardIn = false;
                            progressBarKarten.Visible = false;
                            return false;
                        }
                    }

                    if (data_index == 6 && ((KartenTyp & 0x01) == 0x01))
                    {
                        AnlagenNr = "";
                        for (int i = 0; i < 16; i++)
                        {
                            if (bBlocksData[i] == 0)
                                break;

                            AnlagenNr += System.Convert.ToChar(bBlocksData[i]);
                        }
                    }

                    if (data_index == 8)
                    {
                        if ((KartenTyp & 0x01) == 0x01)
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                            temp = BitConverter.ToInt32(bBlocksData, 0);
                            ZStand1 = temp;
                            ZStand1 /= 100;

                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            temp = BitConverter.ToInt32(bBlocksData, 4);
                            ZStand2 = temp;
                            ZStand2 /= 100;

                            MifareCardRW.SwapBytes2(ref bBlocksData, 8);
                            AnlagenID = BitConverter.ToUInt16(bBlocksData, 8);
                        }
                        else
                        {
                            MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                            Reserve = BitConverter.ToSingle(bBlocksData, 4);
                        }
                    }

                    if (data_index == 12 && ((KartenTyp & 0x01) == 0x01))
                    {
                        MifareCardRW.SwapBytes4(ref bBlocksData, 6);
                        Tarif2 = BitConverter.ToSingle(bBlocksData, 6);

                        MifareCardRW.SwapBytes4(ref bBlocksData, 10);
                        Tarif1 = BitConverter.ToSingle(bBlocksData, 10);
                    }
                }

                // The header block is required on this path. Its failure returns false, while the
                // CardReaderTyp54 branch above ignores it.
                if (MifareCardRW.MifareAuthenticate(0x3d) == false)
                {            // Sector 0x0A
                    CardIn = false;
                    progressBarKarten.Visible = false;
                    return false;
                }

                unsafe
                {
                    fixed (byte* pbBlocksDATA = &bBlocksData[0])
                    {
                        if (MifareCardRW.MifareReadBlock(0x3d, pbBlocksDATA) == false)
                        {            // Sector 0x0A
                            CardIn = false;
                            progressBarKarten.Visible = false;
                            return false;
                        }
                    }
                }

                ActiveEntry = bBlocksData[0];
                NoOfEntries = bBlocksData[1];
                MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                AccountDat = "";
                AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);

                AccountStatus = bBlocksData[11];
                progressBarKarten.Value = 0;
                // A full read resets and hides the bar and reports the card as present.
                progressBarKarten.Visible = false;
                CardIn = true;
                return true;
            }
        }
        #endregion

        #region Ringdaten Lesen
        /// <summary>
        /// Builds one text report per history entry into StrArray. It first reads the block 61
        /// header, then asks GetNextHistoryBlock for each entry's first block and reads the entry's
        /// second block right after it. StrArray needs at least as many elements as the walk yields
        /// entries, which is at most 14.
        /// </summary>
        public bool Ringdaten_Lesen(ref ProgressBar progressBarKarten, ref string[] StrArray)
        {
            // Used as a block number: 61 is the header block that the Karte_Lesen methods also
            // read.
            const byte MAXSECTOR = 61;
            byte data_index;
            byte[] bBlocksData = new byte[16];
            bool ausgebucht = false;

            if (CardReaderTyp54)        // Reader SCR1054
            {
                Int32 temp;

                if (DataRead(MAXSECTOR, ref bBlocksData) > 0)
                    return false;

                ActiveEntry = bBlocksData[0];
                NoOfEntries = bBlocksData[1];
                MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                AccountDat = "";
                AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);
                AccountStatus = bBlocksData[11];

                // Resetting the shared static counter is required. Without it, a count left from
                // an earlier walk would end this walk early or start it on the wrong entry.
                AktuellHistoryBlock = 0;
                for (byte anzblock = 0; anzblock < 14; anzblock++)
                {
                    // A return of 0 ends the listing. Slots after the last entry keep whatever the
                    // caller put in them.
                    data_index = GetNextHistoryBlock();
                    if (data_index == 0)
                        break;

                    StartBlock = data_index;
                    EndBlock = data_index;
                    // The first block of each entry is read silently (Silent 1), while the second
                    // block below goes through DataRead and the dialog.
                    if (CardCommunication5422(1, READ_MIFARE_CARD) > 0)
                        return false;

                    temp = 0;
                    // Unlike DataRead, short data here ends the whole listing with false.
                    if (ReadData.Length < 32)
                        return false;

                    for (int j = 0; j < 16; j++)
                    {
                        bBlocksData[j] = System.Convert.ToByte(ReadData.Substring(temp, 2), 16);
                        temp += 2;
                    }

                    // An entry with status 0xAA whose check-out year, month or day byte is zero
                    // gets only a space added to its slot. Its second block is not read, but its
                    // slot index is still used.
                    if (bBlocksData[13] == 0xAA)
                    {
                        if (bBlocksData[8] == 0x00 || bBlocksData[9] == 0x00 || bBlocksData[10] == 0x00)
                        {
                            StrArray[anzblock] += string.Format(" ", 0);
                            continue;
                        }
                    }

                    // This local hides the string field AnlagenNr, which the listing leaves
                    // unchanged; bytes 0 and 1 give the plant ID used for the lookup.
                    UInt16 AnlagenNr;
                    string AnlagenNrStr = "";
                    string TypStr = "";

                    MifareCardRW.SwapBytes2(ref bBlocksData, 0);
                    AnlagenNr = BitConverter.ToUInt16(bBlocksData, 0);
                    // If the lookup fails, both the plant number and the type show "?". Any type
                    // other than "Wasser" is then scaled as kWh further down.
                    if (GetAnlagenTyp(AnlagenNr, ref AnlagenNrStr, ref TypStr))
                    {
                    }
                    else
                    {
                        AnlagenNrStr = "?";
                        TypStr = "?";
                    }

                    StrArray[anzblock] = "";
                    StrArray[anzblock] = string.Format("AnlagenNr:\t\t{0:s}\r\n", AnlagenNrStr);
                    // This local hides the field Datum. The check-in time comes from bytes 4, 3
                    // and 2 (day, month, year offset), then 5 and 6 (hour, minute).
                    string Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[4], bBlocksData[3], (bBlocksData[2] + 2000), bBlocksData[5], bBlocksData[6]);
                    StrArray[anzblock] += string.Format("Datum Einbuchung:\t{0:D}\r\n", Datum);

                    bool invalid = false;
                    // A zero in any check-out date byte (8 year, 9 month, 10 day) marks the
                    // check-out as missing. The check-out date and the booking count then show
                    // "-", and so does the check-out credit.
                    if (bBlocksData[8] == 0x00 || bBlocksData[9] == 0 || bBlocksData[10] == 0)
                        invalid = true;

                    if (invalid)
                        Datum = "-";
                    else
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[10], bBlocksData[9], (bBlocksData[8] + 2000), bBlocksData[11], bBlocksData[12]);

                    StrArray[anzblock] += string.Format("Datum Ausbuchung:\t{0:D}\r\n", Datum);
                    StrArray[anzblock] += "Status Buchung:\t\t";

                    ausgebucht = false;
                    // Byte 13 is the booking status; only 0xAA sets ausgebucht, and that enables
                    // the check-out credit and the consumption lines.
                    switch (bBlocksData[13])
                    {
                        case 0x11:
                            StrArray[anzblock] += "Eingebucht.\r\n";
                            break;
                        case 0x55:
                            StrArray[anzblock] += "Ausb. nicht abgeschlossen!\r\n";
                            break;
                        case 0xAA:
                            StrArray[anzblock] += "Ausgebucht.\r\n";
                            ausgebucht = true;
                            break;
                        default:
                            StrArray[anzblock] += "???\r\n";
                            break;
                    }

                    // Bytes 14 and 15 give the booking count, which reuses the AnlagenNr local.
                    MifareCardRW.SwapBytes2(ref bBlocksData, 14);
                    AnlagenNr = BitConverter.ToUInt16(bBlocksData, 14);
                    if (invalid)
                        StrArray[anzblock] += string.Format("Anz. Buchungen (Anl.):\t-\r\n", AnlagenNr);
                    else
                        StrArray[anzblock] += string.Format("Anz. Buchungen (Anl.):\t{0:D}\r\n", AnlagenNr);

                    // Moves to the entry's second block and skips block numbers where (b + 1) % 4
                    // == 0. For example, an entry at 54 continues at 56, and one at 57 continues
                    // at 58.
                    data_index++;

                    if ((data_index + 1) % 4 == 0)
                        data_index++;
                    
                    if (DataRead(data_index, ref bBlocksData) > 0)
                        return false;

                    // Bytes 0 to 3 and 4 to 7 of the second block are floats, formatted with the
                    // current culture's currency format.
                    MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                    Single Guthaben = BitConverter.ToSingle(bBlocksData, 0);

                    StrArray[anzblock] += string.Format("Guthaben Einb.:\t\t{0:C}\r\n", Guthaben);

                    MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                    Guthaben = BitConverter.ToSingle(bBlocksData, 4);
                    if (ausgebucht == true && !invalid)
                        StrArray[anzblock] += string.Format("Guthaben Aus.:\t\t{0:C}\r\n", Guthaben);
                    else
                        StrArray[anzblock] += string.Format("Guthaben Aus.:\t\t-\r\n", Guthaben);

                    UInt32 Zaehlerstand;
                    UInt32 Verbrauch;

                    // Bytes 8 to 11 and 12 to 15 are unsigned raw counts for the meter reading and
                    // the consumption.
                    MifareCardRW.SwapBytes4(ref bBlocksData, 8);
                    Zaehlerstand = BitConverter.ToUInt32(bBlocksData, 8);

                    MifareCardRW.SwapBytes4(ref bBlocksData, 12);
                    Verbrauch = BitConverter.ToUInt32(bBlocksData, 12);

                    if (ausgebucht == true)
                    {
                        // For water, the raw count is divided by 1000 and shown in m³; otherwise
                        // it is divided by 100 and shown in kWh. A raw 123456 shows as 123.46 m³
                        // or as 1234.56 kWh.
                        if (TypStr == "Wasser")
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} m³\r\n", (Zaehlerstand / 1000.0));
                            StrArray[anzblock] += string.Format("Verbrauch:\t\t{0:F} m³\r\n", (Verbrauch / 1000.0));
                        }
                        else
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} kWh\r\n", (Zaehlerstand / 100.0));
                            StrArray[anzblock] += string.Format("Verbrauch:\t\t{0:F} kWh\r\n", (Verbrauch / 100.0));
                        }
                    }
                    else
                    {
                        if (TypStr == "Wasser")
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} m³\r\n", (Zaehlerstand / 1000.0));
                        }
                        else
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} kWh\r\n", (Zaehlerstand / 100.0));
                        }

                        StrArray[anzblock] += string.Format("Verbrauch:\t\t-\r\n");
                    }
                    // A dashed line ends each entry's text, so the caller can join the slots
                    // without adding separators.
                    StrArray[anzblock] += string.Format("------------------------------------------\r\n");
                }
                progressBarKarten.Value = 0;
                return true;
            }

            else  // Reader CM5321, CM5121, ...
            {
                progressBarKarten.Maximum = 3;
                // Every failure on this path shows a message and returns false. Slots filled
                // before the failure keep their text.
                if (MifareCardRW.MifareConnectToCard() == false)
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                if (MifareCardRW.MifareAuthenticate(MAXSECTOR) == false)
                {
                    MessageBox.Show("Fehler bei Authentifikation des Sektors! " + MAXSECTOR.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                unsafe
                {
                    fixed (byte* pbBlocksDATA = &bBlocksData[0])
                    {
                        if (MifareCardRW.MifareReadBlock(MAXSECTOR, pbBlocksDATA) == false)
                        {
                            MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return false;
                        }
                    }
                }

                ActiveEntry = bBlocksData[0];
                NoOfEntries = bBlocksData[1];
                MifareCardRW.SwapBytes2(ref bBlocksData, 2);
                UsageNo = BitConverter.ToUInt16(bBlocksData, 2);
                MifareCardRW.SwapBytes2(ref bBlocksData, 4);
                AnlagenNo = BitConverter.ToUInt16(bBlocksData, 4);

                AccountDat = "";
                AccountDat = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[8], bBlocksData[7], (bBlocksData[6] + 2000), bBlocksData[9], bBlocksData[10]);
                AccountStatus = bBlocksData[11];

                AktuellHistoryBlock = 0;
                for (byte anzblock = 0; anzblock < 14; anzblock++)
                {
                    // Same walk as the CardReaderTyp54 branch. Each block is authenticated before
                    // it is read, and the entry's second block gets its own authentication below.
                    data_index = GetNextHistoryBlock();
                    if (data_index == 0)
                        break;

                    if (MifareCardRW.MifareAuthenticate(data_index) == false)
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Sektors! " + data_index.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    unsafe
                    {
                        fixed (byte* pbBlocksDATA = &bBlocksData[0])
                        {
                            if (MifareCardRW.MifareReadBlock(data_index, pbBlocksDATA) == false)
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                        }
                    }

                    // Same skip rule as above: a checked-out entry with a zero check-out date byte
                    // gets only a space.
                    if (bBlocksData[13] == 0xAA)
                    {
                        if (bBlocksData[8] == 0x00 || bBlocksData[9] == 0x00 || bBlocksData[10] == 0x00)
                        {
                            StrArray[anzblock] += string.Format(" ", 0);
                            continue;
                        }
                    }

                    UInt16 AnlagenNr;
                    string AnlagenNrStr = "";
                    string TypStr = "";

                    MifareCardRW.SwapBytes2(ref bBlocksData, 0);
                    AnlagenNr = BitConverter.ToUInt16(bBlocksData, 0);
                    if (GetAnlagenTyp(AnlagenNr, ref AnlagenNrStr, ref TypStr))
                    {
                    }
                    else
                    {
                        AnlagenNrStr = "?";
                        TypStr = "?";
                    }

                    StrArray[anzblock] = "";
                    StrArray[anzblock] = string.Format("AnlagenNr:\t\t{0:s}\r\n", AnlagenNrStr);

                    string Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[4], bBlocksData[3], (bBlocksData[2] + 2000), bBlocksData[5], bBlocksData[6]);
                    StrArray[anzblock] += string.Format("Datum Einbuchung:\t{0:D}\r\n", Datum);
                    bool invalid = false;
                    if (bBlocksData[8] == 0x00 || bBlocksData[9] == 0 || bBlocksData[10] == 0)
                        invalid = true;

                    if (invalid)
                        Datum = "-";
                    else
                        Datum = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", bBlocksData[10], bBlocksData[9], (bBlocksData[8] + 2000), bBlocksData[11], bBlocksData[12]);

                    StrArray[anzblock] += string.Format("Datum Ausbuchung:\t{0:D}\r\n", Datum);

                    StrArray[anzblock] += "Status Buchung:\t\t";

                    ausgebucht = false;
                    switch (bBlocksData[13])
                    {
                        case 0x11:
                            StrArray[anzblock] += "Eingebucht.\r\n";
                            break;
                        case 0x55:
                            StrArray[anzblock] += "Ausb. nicht abgeschlossen!\r\n";
                            break;
                        case 0xAA:
                            StrArray[anzblock] += "Ausgebucht.\r\n";
                            ausgebucht = true;
                            break;
                        default:
                            StrArray[anzblock] += "???\r\n";
                            break;
                    }

                    MifareCardRW.SwapBytes2(ref bBlocksData, 14);
                    AnlagenNr = BitConverter.ToUInt16(bBlocksData, 14);
                    if (invalid)
                        StrArray[anzblock] += string.Format("Anz. Buchungen (Anl.):\t-\r\n", AnlagenNr);
                    else
                        StrArray[anzblock] += string.Format("Anz. Buchungen (Anl.):\t{0:D}\r\n", AnlagenNr);

                    // Same step as above, skipping block numbers where (b + 1) % 4 == 0 before
                    // authenticating the second block.
                    data_index++;

                    if ((data_index + 1) % 4 == 0)
                        data_index++;

                    if (MifareCardRW.MifareAuthenticate(data_index) == false)
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Sektors! " + data_index.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }

                    unsafe
                    {
                        fixed (byte* pbBlocksDATA = &bBlocksData[0])
                        {
                            if (MifareCardRW.MifareReadBlock(data_index, pbBlocksDATA) == false)
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                        }
                    }

                    MifareCardRW.SwapBytes4(ref bBlocksData, 0);
                    Single Guthaben = BitConverter.ToSingle(bBlocksData, 0);

                    StrArray[anzblock] += string.Format("Guthaben Einb.:\t\t{0:C}\r\n", Guthaben);

                    MifareCardRW.SwapBytes4(ref bBlocksData, 4);
                    Guthaben = BitConverter.ToSingle(bBlocksData, 4);
                    if (ausgebucht == true && !invalid)
                        StrArray[anzblock] += string.Format("Guthaben Aus.:\t\t{0:C}\r\n", Guthaben);
                    else
                        StrArray[anzblock] += string.Format("Guthaben Aus.:\t\t-\r\n", Guthaben);

                    UInt32 Zaehlerstand;
                    UInt32 Verbrauch;

                    MifareCardRW.SwapBytes4(ref bBlocksData, 8);
                    Zaehlerstand = BitConverter.ToUInt32(bBlocksData, 8);

                    MifareCardRW.SwapBytes4(ref bBlocksData, 12);
                    Verbrauch = BitConverter.ToUInt32(bBlocksData, 12);

                    if (ausgebucht == true)
                    {
                        if (TypStr == "Wasser")
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} m³\r\n", (Zaehlerstand / 1000.0));
                            StrArray[anzblock] += string.Format("Verbrauch:\t\t{0:F} m³\r\n", (Verbrauch / 1000.0));
                        }
                        else
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} kWh\r\n", (Zaehlerstand / 100.0));
                            StrArray[anzblock] += string.Format("Verbrauch:\t\t{0:F} kWh\r\n", (Verbrauch / 100.0));
                        }
                    }
                    else
                    {
                        if (TypStr == "Wasser")
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} m³\r\n", (Zaehlerstand / 1000.0));
                        }
                        else
                        {
                            StrArray[anzblock] += string.Format("Zählerstand:\t\t{0:F} kWh\r\n", (Zaehlerstand / 100.0));
                        }

                        StrArray[anzblock] += string.Format("Verbrauch:\t\t-\r\n");
                    }
                    StrArray[anzblock] += string.Format("------------------------------------------\r\n");
                }
                progressBarKarten.Value = 0;
                return true;
            }
        }
        #endregion

        #region Datenlogger Lesen
        /// <summary>
        /// Reads the log records into ID, ZStand and Datum and returns 0 on success, 1 on a
        /// communication failure, or 2 when the header reports no records. AnzahlDS receives the
        /// number of records actually stored, capped by the array lengths.
        /// </summary>
        public UInt16 Datenlogger_Lesen(ref ProgressBar progressBarKarten, ref byte AnzahlDS, ref UInt16[] ID, ref Single[] ZStand, ref string[] Datum)
        {
            const byte MAXSECTOR = 61;            
            byte data_index;
            byte[] bBlocksData = new byte[16];

            if (CardReaderTyp54)                    // Reader SCR1054
            {
                if (DataRead(MAXSECTOR, ref bBlocksData) > 0)
                    return 1;

                NoOfEntries = bBlocksData[1];
                // AnzahlDS is set before the empty check, so a return of 2 leaves it at 0.
                AnzahlDS = LimitEntries(NoOfEntries, ID, ZStand, Datum);

                if (NoOfEntries < 1)
                    return 2;

                for (byte j = 1; j <= AnzahlDS; j++)
                {
                    // Two records share a block, and the block number drops by one more every six
                    // records. For j = 1 to 6 this gives 58, 58, 57, 57, 56, 56, and for j = 7 it
                    // gives 54, skipping 55.
                    data_index = (byte)(58 - (j - 1) / 2 - (j - 1) / 6);

                    if (DataRead(data_index, ref bBlocksData) > 0)
                        return 1;

                    byte index = 0;

                    // Odd j reads the record in bytes 8 to 15, even j the record in bytes 0 to 7.
                    // Each record is a 2-byte ID, a 4-byte count and a 2-byte packed date.
                    if (j % 2 > 0)
                    {                                                                         // ungerade j
                        index += 8;
                    }

                    MifareCardRW.SwapBytes2(ref bBlocksData, index);
                    ID[j-1] = BitConverter.ToUInt16(bBlocksData, index);
                    index += 2;
                    MifareCardRW.SwapBytes4(ref bBlocksData, index);
                    UInt32 Stand = BitConverter.ToUInt32(bBlocksData, index);
                    // The unsigned count is stored as a float and divided by 100; for example, a
                    // raw 4200 becomes 42.
                    ZStand[j-1] = Stand;
                    ZStand[j-1] /= 100;
                    index += 4;
                    MifareCardRW.SwapBytes2(ref bBlocksData, index);
                    UInt16 datumdata = BitConverter.ToUInt16(bBlocksData, index);
                    // The day is in bits 0 to 4, the month in bits 5 to 8 and the year in bits 9
                    // to 15. For example, 15503 splits into day 15, month 4 and year 30, shown as
                    // 15.04.2030.
                    byte mday = (byte)(datumdata & 0x001F);
                    byte mmon = (byte)((datumdata >> 5) & 0x000F);
                    byte myear = (byte)((datumdata >> 9) & 0x007F);
                    Datum[j-1] = string.Format("{0:D2}.{1:D2}.20{2:D2}", mday, mmon, myear);
                }

                return 0;
            }

            else  // Reader CM5321, CM5121, ...
            {
                // Only this method calls InitCardReader before connecting; the other read methods
                // connect directly.
                MifareCardRW.InitCardReader();

                if (MifareCardRW.MifareConnectToCard() == false)
                {
                    MessageBox.Show("Keine Karte im Bereich!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return 1;
                }

                if (MifareCardRW.MifareAuthenticate(MAXSECTOR) == false)
                {
                    MessageBox.Show("Fehler bei Authentifikation des Sektors! " + MAXSECTOR.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return 1;
                }

                unsafe
                {
                    fixed (byte* pbBlocksDATA = &bBlocksData[0])
                    {
                        if (MifareCardRW.MifareReadBlock(MAXSECTOR, pbBlocksDATA) == false)
                        {
                            MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return 1;
                        }
                    }
                }

                NoOfEntries = bBlocksData[1];
                AnzahlDS = LimitEntries(NoOfEntries, ID, ZStand, Datum);

                if (NoOfEntries < 1)
                    return 2;

                // The bar's maximum equals the number of records to read, and the loop steps it by
                // one per record.
                progressBarKarten.Maximum = AnzahlDS;
                for (byte j = 1; j <= AnzahlDS; j++)
                {
                    data_index = (byte)(58 - (j - 1) / 2 - (j - 1) / 6);

                    // Each record's block is authenticated and read again, even when two
                    // consecutive records share the same block.
                    if (MifareCardRW.MifareAuthenticate(data_index) == false)
                    {
                        MessageBox.Show("Fehler bei Authentifikation des Sektors! " + data_index.ToString(), "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return 1;
                    }

                    unsafe
                    {
                        fixed (byte* pbBlocksDATA = &bBlocksData[0])
                        {
                            if (MifareCardRW.MifareReadBlock(data_index, pbBlocksDATA) == false)
                            {
                                MessageBox.Show("Fehler beim Lesen des Blocks!", "Karte lesen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return 1;
                            }
                        }
                    }

                    byte index = 0;

                    if (j % 2 > 0)
                    {                                                                         // ungerade j
                        index += 8;
                    }

                    MifareCardRW.SwapBytes2(ref bBlocksData, index);
                    ID[j - 1] = BitConverter.ToUInt16(bBlocksData, index);
                    index += 2;
                    MifareCardRW.SwapBytes4(ref bBlocksData, index);
                    UInt32 Stand = BitConverter.ToUInt32(bBlocksData, index);
                    ZStand[j - 1] = Stand;
                    ZStand[j - 1] /= 100;
                    index += 4;
                    MifareCardRW.SwapBytes2(ref bBlocksData, index);
                    UInt16 datumdata = BitConverter.ToUInt16(bBlocksData, index);
                    byte mday = (byte)(datumdata & 0x001F);
                    byte mmon = (byte)((datumdata >> 5) & 0x000F);
                    byte myear = (byte)((datumdata >> 9) & 0x007F);
                    Datum[j - 1] = string.Format("{0:D2}.{1:D2}.20{2:D2}", mday, mmon, myear);
                    progressBarKarten.Increment(1);
                }
                // The bar is reset to 0 only after a full read; a failure exit leaves it at the
                // last record reached.
                progressBarKarten.Value = 0;

                return 0;
            }
        }
        #endregion
    }
}
