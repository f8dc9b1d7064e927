// Stand-in for the maker's reader library MifareCardInterface.MifareCardRW (a device). Its card is
// a 1024-byte image file: 64 blocks of 16 bytes, block 0 holding the card's serial number. The
// reader is attached while the environment variable MIFARE_CARD_FILE names such a file's path, and
// the card lies on the reader while that file exists. Reads and writes go to the file; block 0 is
// read-only, as on a real card. The application keys are the maker's and are not checked here.
using System;
using System.IO;

namespace MifareCardInterface
{
    public class MifareCardRW
    {
        private const int BLOCKS = 64;
        private const int BLOCKSIZE = 16;

        public string strKartenleser = "";

        private string CardFile
        {
            get { return Environment.GetEnvironmentVariable("MIFARE_CARD_FILE") ?? ""; }
        }

        private bool CardPresent
        {
            get { return CardFile.Length > 0 && File.Exists(CardFile) && new FileInfo(CardFile).Length == BLOCKS * BLOCKSIZE; }
        }

        public bool InitCardReader()
        {
            if (CardFile.Length == 0)
            {
                strKartenleser = "";
                return false;
            }
            strKartenleser = "Kartenleser-Stand-in (Kartenabbild " + CardFile + ")";
            return true;
        }

        public bool MifareConnectToCard()
        {
            return CardPresent;
        }

        public bool MifareAuthenticate(byte block)
        {
            return block < BLOCKS && CardPresent;
        }

        public unsafe bool MifareReadBlock(byte block, byte* data)
        {
            if (block >= BLOCKS || !CardPresent)
            {
                return false;
            }
            byte[] image = File.ReadAllBytes(CardFile);
            for (int i = 0; i < BLOCKSIZE; i++)
            {
                data[i] = image[block * BLOCKSIZE + i];
            }
            return true;
        }

        public unsafe bool MifareWriteBlock(byte block, byte* data)
        {
            if (block == 0 || block >= BLOCKS || !CardPresent)
            {
                return false;
            }
            using (FileStream image = new FileStream(CardFile, FileMode.Open, FileAccess.Write))
            {
                image.Seek(block * BLOCKSIZE, SeekOrigin.Begin);
                for (int i = 0; i < BLOCKSIZE; i++)
                {
                    image.WriteByte(data[i]);
                }
            }
            return true;
        }

        /// <summary>Puts the application keys into the sector trailers: 1 done, 0 no card.</summary>
        public int ChangeKeys()
        {
            return CardPresent ? 1 : 0;
        }

        public void SwapBytes2(ref byte[] value, int index)
        {
            Array.Reverse(value, index, 2);
        }

        public void SwapBytes4(ref byte[] value, int index)
        {
            Array.Reverse(value, index, 4);
        }
    }
}
