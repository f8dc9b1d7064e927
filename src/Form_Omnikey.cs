/*
 * Runs card jobs against an Omnikey reader through the PC/SC functions of winscard: finding the
 * reader by name, checking for a card, reading a block range into hex text, writing hex text back
 * and rewriting sector trailers. Each job opens a context and a card handle with Connect,
 * exchanges APDUs through Transmit, and releases both with Disconnect before it returns.
 * Authenticate loads KeyA into the reader and authenticates a block before ReadBlock or WriteBlock
 * uses it. When shown, the form checks for a card, runs the job picked by the constructor's
 * command, then closes and leaves the results in its public fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Dallefen
{
    /// <summary>
    /// Card jobs through an Omnikey 5x22 reader over PC/SC (winscard; under Mono mapped to
    /// pcsc-lite in Dallefen.exe.config) with the storage-card commands of PC/SC part 3.
    /// ShowDialog carries out the command the form was built with: 2 read, 4 write, 10 change keys.
    /// </summary>
    public partial class Form_Omnikey : Form
    {
        private const UInt16 READ_MIFARE_CARD = 2;
        private const UInt16 WRITE_MIFARE_CARD = 4;
        private const UInt16 CHANGEKEYS = 10;

        /// <summary>
        /// Set to 0x01 only by IsCardInSlot when a connection to the card succeeds; otherwise it is
        /// 0x00.
        /// </summary>
        public byte CardStatus;
        /// <summary>
        /// 0 means success and 1 means failure. Form_Omnikey_Shown stores the read or write result
        /// here, and ChangeKeys sets it itself.
        /// </summary>
        public Int32 CardCommunicationResult;
        /// <summary>
        /// StartBlock and EndBlock bound an inclusive range of card blocks for reading and writing.
        /// </summary>
        public byte StartBlock;
        public byte EndBlock;
        /// <summary>
        /// Hex text with 32 characters per block; the first pair is the first byte of StartBlock.
        /// </summary>
        public String CardMemory = "";
        /// <summary>
        /// Any nonzero value makes WriteBlocks skip sector trailers, so their contents on the card
        /// stay as they are.
        /// </summary>
        public byte DoNotChangeKeys;

        /// <summary>
        /// Set only by the two-argument constructor. The parameterless one leaves it at 0, which
        /// matches no command in Form_Omnikey_Shown.
        /// </summary>
        private readonly UInt16 Command;
        private String ReaderName = "";

        // The sources hold no application key: the transport key and the default access bits.
        private readonly byte[] KeyA = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        private readonly byte[] AccessBits = { 0xFF, 0x07, 0x80, 0x69 };
        private readonly byte[] KeyB = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        #region PC/SC
        // DWORD, LONG and the handles are pointer-sized in pcsc-lite on 64-bit Linux.
        [StructLayout(LayoutKind.Sequential)]
        private struct SCARD_IO_REQUEST
        {
            public IntPtr dwProtocol;
            public IntPtr cbPciLength;
        }

        [DllImport("winscard.dll")]
        private static extern IntPtr SCardEstablishContext(IntPtr dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        [DllImport("winscard.dll")]
        private static extern IntPtr SCardReleaseContext(IntPtr hContext);

        [DllImport("winscard.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr SCardListReaders(IntPtr hContext, String mszGroups, byte[] mszReaders, ref IntPtr pcchReaders);

        [DllImport("winscard.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr SCardConnect(IntPtr hContext, String szReader, IntPtr dwShareMode, IntPtr dwPreferredProtocols, out IntPtr phCard, out IntPtr pdwActiveProtocol);

        [DllImport("winscard.dll")]
        private static extern IntPtr SCardDisconnect(IntPtr hCard, IntPtr dwDisposition);

        [DllImport("winscard.dll")]
        private static extern IntPtr SCardTransmit(IntPtr hCard, ref SCARD_IO_REQUEST pioSendPci, byte[] pbSendBuffer, IntPtr cbSendLength, IntPtr pioRecvPci, byte[] pbRecvBuffer, ref IntPtr pcbRecvLength);

        private const int SCARD_SCOPE_SYSTEM = 2;
        private const int SCARD_SHARE_SHARED = 2;
        private const int SCARD_PROTOCOL_T0_T1 = 3;

        /// <summary>
        /// Connect fills Context and Card and Disconnect releases them; each job opens its own
        /// pair.
        /// </summary>
        private IntPtr Context = IntPtr.Zero;
        private IntPtr Card = IntPtr.Zero;
        /// <summary>
        /// Connect fills this with the protocol the reader chose, and Transmit passes it on every
        /// exchange.
        /// </summary>
        private SCARD_IO_REQUEST SendPci;
        #endregion

        public Form_Omnikey()
        {
            InitializeComponent();
        }

        public Form_Omnikey(byte Silent, UInt16 command) : this()
        {
            Command = command;
        }

        /// <summary>Above 0 when a reader whose name holds 5x22 or 5422 is attached.</summary>
        public Int32 Is_5x22_Present()
        {
            // Cleared first so that a failed lookup leaves no old name for Connect or for the
            // error text in Form_Omnikey_Shown.
            ReaderName = "";
            // A missing winscard library or entry point is caught below and reported as no reader.
            try
            {
                if (SCardEstablishContext((IntPtr)SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out Context) != IntPtr.Zero)
                {
                    return 0;
                }
                IntPtr length = (IntPtr)4096;
                byte[] readers = new byte[4096];
                IntPtr result = SCardListReaders(Context, null, readers, ref length);
                // The context is needed only for the listing, so it is released before the result
                // is checked.
                SCardReleaseContext(Context);
                if (result != IntPtr.Zero)
                {
                    return 0;
                }
                // The list holds reader names separated by NUL characters, and length counts the
                // characters written. The empty pieces left by the split match neither pattern.
                foreach (String reader in Encoding.ASCII.GetString(readers, 0, (int)length).Split('\0'))
                {
                    if (reader.Contains("5x22") || reader.Contains("5422"))
                    {
                        ReaderName = reader;
                        return 1;
                    }
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
            return 0;
        }

        private bool Connect()
        {
            // The reader is looked up only while no name is stored; a name from an earlier call is
            // reused without checking it again.
            if (ReaderName.Length == 0 && Is_5x22_Present() == 0)
            {
                return false;
            }
            if (SCardEstablishContext((IntPtr)SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out Context) != IntPtr.Zero)
            {
                return false;
            }
            IntPtr protocol;
            // Offering T=0 or T=1 lets the reader choose, and the choice comes back in protocol.
            // On failure the new context is released so that none stays open.
            if (SCardConnect(Context, ReaderName, (IntPtr)SCARD_SHARE_SHARED, (IntPtr)SCARD_PROTOCOL_T0_T1, out Card, out protocol) != IntPtr.Zero)
            {
                SCardReleaseContext(Context);
                return false;
            }
            SendPci.dwProtocol = protocol;
            // Marshal.SizeOf gives 8 in a 32-bit process and 16 in a 64-bit one, matching the two
            // pointer-sized fields.
            SendPci.cbPciLength = (IntPtr)Marshal.SizeOf(typeof(SCARD_IO_REQUEST));
            return true;
        }

        private void Disconnect()
        {
            SCardDisconnect(Card, IntPtr.Zero);
            SCardReleaseContext(Context);
        }

        /// <summary>Sends one APDU; the response data without the status word, or null unless it ends in 90 00.</summary>
        private byte[] Transmit(params byte[] apdu)
        {
            // 258 bytes hold up to 256 data bytes plus the two-byte status word.
            byte[] response = new byte[258];
            IntPtr length = (IntPtr)response.Length;
            if (SCardTransmit(Card, ref SendPci, apdu, (IntPtr)apdu.Length, IntPtr.Zero, response, ref length) != IntPtr.Zero)
            {
                return null;
            }
            int n = (int)length;
            // A reply of 18 bytes ending in 90 00 gives 16 data bytes. A reply shorter than two
            // bytes, or one with any other status word, returns null.
            if (n < 2 || response[n - 2] != 0x90 || response[n - 1] != 0x00)
            {
                return null;
            }
            byte[] data = new byte[n - 2];
            Array.Copy(response, data, n - 2);
            return data;
        }

        private bool Authenticate(byte Block)
        {
            // Eleven bytes: a five-byte header followed by the six KeyA bytes that are loaded into
            // the reader.
            byte[] loadKey = new byte[11];
            new byte[] { 0xFF, 0x82, 0x00, 0x00, 0x06 }.CopyTo(loadKey, 0);
            KeyA.CopyTo(loadKey, 5);
            // The second command authenticates Block with the loaded key. The && skips it when
            // loading fails, and either failure returns false.
            return Transmit(loadKey) != null && Transmit(0xFF, 0x86, 0x00, 0x00, 0x05, 0x01, 0x00, Block, 0x60, 0x00) != null;
        }

        private byte[] ReadBlock(byte Block)
        {
            // Asks for 16 bytes, one whole block; a reply of any other length counts as failure.
            byte[] data = Transmit(0xFF, 0xB0, 0x00, Block, 0x10);
            return (data != null && data.Length == 16) ? data : null;
        }

        private bool WriteBlock(byte Block, byte[] data)
        {
            // Five header bytes plus 16 data bytes, so data is expected to be exactly one 16-byte
            // block.
            byte[] apdu = new byte[21];
            new byte[] { 0xFF, 0xD6, 0x00, Block, 0x10 }.CopyTo(apdu, 0);
            data.CopyTo(apdu, 5);
            return Transmit(apdu) != null;
        }

        private byte[] Trailer()
        {
            // Layout: bytes 0-5 hold KeyA, bytes 6-9 hold AccessBits, bytes 10-15 hold KeyB.
            byte[] trailer = new byte[16];
            KeyA.CopyTo(trailer, 0);
            AccessBits.CopyTo(trailer, 6);
            KeyB.CopyTo(trailer, 10);
            return trailer;
        }

        private static bool IsTrailer(int Block)
        {
            // Every fourth block ends a group of four: 3, 7, 11 and so on. For block 7, (7 + 1) %
            // 4 is 0.
            return (Block + 1) % 4 == 0;
        }

        public void IsCardInSlot()
        {
            // Starts from failure values, so only a successful Connect turns them into 0x01 and 0.
            CardStatus = 0x00;
            CardCommunicationResult = 1;
            try
            {
                // The connection is dropped again at once; each later job connects again.
                if (Connect())
                {
                    Disconnect();
                    CardStatus = 0x01;
                    CardCommunicationResult = 0;
                }
            }
            catch (DllNotFoundException)
            {
            }
        }

        /// <summary>Reads StartBlock to EndBlock into CardMemory without a window: 0 done.</summary>
        public UInt16 ReadBlocksSilent()
        {
            StringBuilder memory = new StringBuilder();
            CardMemory = "";
            try
            {
                if (!Connect())
                {
                    return 1;
                }
                // If StartBlock is greater than EndBlock, nothing is read and 0 is returned with
                // an empty CardMemory.
                for (int Block = StartBlock; Block <= EndBlock; Block++)
                {
                    // Authentication is renewed at the first block and at every block divisible by
                    // 4. For StartBlock 5 and EndBlock 9 it runs at 5 and 8.
                    if (Block == StartBlock || Block % 4 == 0)
                    {
                        if (!Authenticate((byte)Block))
                        {
                            Disconnect();
                            return 1;
                        }
                    }
                    byte[] data = ReadBlock((byte)Block);
                    if (data == null)
                    {
                        Disconnect();
                        return 1;
                    }
                    // BitConverter gives uppercase pairs such as 0A-FF, and dropping the dashes
                    // leaves 32 characters per block. Trailer blocks inside the range are read and
                    // appended as well.
                    memory.Append(BitConverter.ToString(data).Replace("-", ""));
                    progressBar1.Increment(1);
                }
                Disconnect();
            }
            catch (DllNotFoundException)
            {
                return 1;
            }
            // CardMemory is set only after every block has succeeded; on any failure it stays
            // empty.
            CardMemory = memory.ToString();
            return 0;
        }

        /// <summary>Writes CardMemory to StartBlock..EndBlock; a sector trailer never gets data.</summary>
        private UInt16 WriteBlocks()
        {
            try
            {
                // CardMemory must hold 32 hex characters per block, for example 96 for blocks 4 to
                // 6. Connect runs only after this length check passes.
                if (CardMemory.Length < (EndBlock - StartBlock + 1) * 32 || !Connect())
                {
                    return 1;
                }
                for (int Block = StartBlock; Block <= EndBlock; Block++)
                {
                    // Block 0 is never written. Trailers are skipped only when DoNotChangeKeys is
                    // nonzero.
                    if (Block == 0 || (IsTrailer(Block) && DoNotChangeKeys != 0))
                    {
                        continue;
                    }
                    // A trailer block is written with the built trailer; any other block has it
                    // overwritten by its slice of CardMemory.
                    byte[] data = Trailer();
                    if (!IsTrailer(Block))
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            // The slice is counted from StartBlock, so skipped blocks still use up
                            // their 32 characters; with StartBlock 4, block 5 reads characters 32
                            // to 63. Non-hex text throws FormatException, which the catch below
                            // does not handle.
                            data[i] = Convert.ToByte(CardMemory.Substring((Block - StartBlock) * 32 + i * 2, 2), 16);
                        }
                    }
                    // Authentication is repeated before every block, not only once per group of
                    // four.
                    if (!Authenticate((byte)Block) || !WriteBlock((byte)Block, data))
                    {
                        Disconnect();
                        return 1;
                    }
                    progressBar1.Increment(1);
                }
                Disconnect();
            }
            catch (DllNotFoundException)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>Writes every sector trailer with the keys and access bits the form holds.</summary>
        public Int32 ChangeKeys()
        {
            CardCommunicationResult = 1;
            try
            {
                if (!Connect())
                {
                    return CardCommunicationResult;
                }
                // Visits blocks 3, 7, and so on up to 63: sixteen trailers, which fits a card of
                // 64 blocks.
                for (int Block = 3; Block < 64; Block += 4)
                {
                    // Each trailer is authenticated with KeyA and then overwritten. A failure
                    // stops the loop at that trailer, and the trailers before it stay written.
                    if (!Authenticate((byte)Block) || !WriteBlock((byte)Block, Trailer()))
                    {
                        Disconnect();
                        return CardCommunicationResult;
                    }
                }
                Disconnect();
                CardCommunicationResult = 0;
            }
            catch (DllNotFoundException)
            {
            }
            return CardCommunicationResult;
        }

        private void Form_Omnikey_Shown(object sender, EventArgs e)
        {
            // Max keeps the bar's maximum at 1 or more when the range is empty or reversed.
            progressBar1.Maximum = Math.Max(EndBlock - StartBlock + 1, 1);
            // Refresh paints the window before the blocking card calls that follow on the UI
            // thread.
            Refresh();
            IsCardInSlot();
            if (CardStatus != 0x01)
            {
                // An empty ReaderName after IsCardInSlot means no matching reader was found;
                // otherwise the reader exists but Connect failed.
                label_Status.Text = ReaderName.Length == 0 ? "Kein Omnikey 5x22 Kartenleser gefunden!" : "Keine Karte im Bereich!";
                MessageBox.Show(label_Status.Text, "Omnikey", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (Command == READ_MIFARE_CARD)
            {
                CardCommunicationResult = ReadBlocksSilent();
            }
            else if (Command == WRITE_MIFARE_CARD)
            {
                CardCommunicationResult = WriteBlocks();
            }
            else if (Command == CHANGEKEYS)
            {
                // ChangeKeys writes CardCommunicationResult itself, so its return value is not
                // needed here.
                ChangeKeys();
            }
            // The form closes in every case, and the results remain in the public fields after the
            // dialog returns.
            Close();
        }
    }
}
