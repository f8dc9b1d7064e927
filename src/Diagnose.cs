/*
 * Decodes a fixed-layout binary diagnostic record of up to 1000 bytes into label/value rows in the
 * first table of a DataSet. The bytes come either from an array the caller supplies or from a
 * file. ConvertDiagnoseData then moves one cursor through the buffer field by field, using the
 * small helpers to reorder multi-byte values, convert BCD clock bytes, render flag bytes as bit
 * strings and append rows. The layout depends on the system string: "pms410" records carry extra
 * sections, read their port and clock bytes from a fixed offset, and scale some values
 * differently. The swap helpers change the buffer in place, so each multi-byte field must be
 * swapped exactly once, at the same offset it is then read from.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Data;


namespace Dallefen
{
    /// <summary>
    /// Holds no fields, so every call to ConvertDiagnoseData works only on its own local buffer and
    /// the DataSet passed in.
    /// </summary>
    class Diagnose
    {

        /// <summary>
        /// Reverses the four bytes at Index..Index+3 in place, so 12 34 56 78 becomes 78 56 34 12.
        /// BitConverter reads in the machine's byte order, so on a little-endian machine this lets
        /// it read a value stored most-significant byte first. A second call on the same offset
        /// restores the original order, which is why each field is swapped only once.
        /// </summary>
        private void SwapBytes4(ref byte[] value, Int32 Index)
        {
            byte hilf;

            hilf = value[Index];
            value[Index] = value[Index + 3];
            value[Index + 3] = hilf;

            hilf = value[Index + 1];
            value[Index + 1] = value[Index + 2];
            value[Index + 2] = hilf;
        }
        /// <summary>
        /// Exchanges the two bytes at Index and Index+1 in place, the 16-bit counterpart of
        /// SwapBytes4; the same swap-once rule applies.
        /// </summary>
        private void SwapBytes2(ref byte[] value, Int32 Index)
        {
            byte Hilf;

            Hilf = value[Index];

            value[Index] = value[Index + 1];
            value[Index + 1] = Hilf;
        }
        /// <summary>
        /// Treats the high nibble as tens and the low nibble as units, so 0x59 gives 5*10+9 = 59.
        /// Nibbles above 9 are not rejected: 0x1A gives 10+10 = 20.
        /// </summary>
        private byte BCD2Dez(byte BCD)
        {
            byte Hilf;

            Hilf = (byte)(((BCD >>4) & 0x0F) * 10);
            Hilf += (byte)(BCD & 0x0F);

            return Hilf;
        }
        /// <summary>
        /// Builds the eight bits most significant first, with a space between the nibbles, so 0xA5
        /// gives "1010 0101".
        /// </summary>
        private string strHex2Binary(byte hex)
        {
            string s;

            if ((hex & 0x80) >> 7 == 1)
                s = "1";
            else
                s = "0";

            if ((hex & 0x40) >> 6 == 1)
                s += "1";
            else
                s += "0";

            if ((hex & 0x20) >> 5 == 1)
                s += "1";
            else
                s += "0";

            if ((hex & 0x10) >> 4 == 1)
                s += "1";
            else
                s += "0";

            // The leading space in this branch is what separates the high nibble from the low
            // nibble.
            if ((hex & 8) >> 3 == 1)
                s += " 1";
            else
                s += " 0";

            if ((hex & 4) >> 2 == 1)
                s += "1";
            else
                s += "0";

            if ((hex & 2) >> 1 == 1)
                s += "1";
            else
                s += "0";

            if ((hex & 1) == 1)
                s += "1";
            else
                s += "0";

            return s;
        }

        /// <summary>
        /// Appends one row to the first table of the DataSet, with the label in column 0 and the
        /// value in column 1, so that table must exist and have at least two columns. Rows are only
        /// appended here, so rows already in the table are kept.
        /// </summary>
        private void AddNewRow(string text1, string text2, ref DataSet dsDiagnose)
        {

            DataRow aNewRow = dsDiagnose.Tables[0].NewRow();
            aNewRow[0] = text1;
            aNewRow[1] = text2;
            dsDiagnose.Tables[0].Rows.Add(aNewRow);
        }

        /// <summary>
        /// Mode &gt; 0 takes the bytes from DiagDaten, and any other Mode reads them from
        /// strDiagnoseFile. Mode &lt; 2 also marks the final clock bytes as BCD. The system string
        /// "pms410" switches several offsets, scalings and optional sections.
        /// </summary>
        public void ConvertDiagnoseData(ref DataSet dsDiagnose, string strDiagnoseFile, Int32 Mode, ref Array DiagDaten,
                                        string system)
        {
            // The new array is zero-filled, so input shorter than 1000 bytes leaves its tail at
            // zero. Every offset read below stays within these 1000 bytes.
            Byte[] bDiagnoseDaten = new Byte[1000];
            Int32 Zeiger;
            Int16 i16Hilf;
            Int32 i32Hilf;
            Single fHilf;
            string strHilf;
            Int32 Rows;
            String strDatum;
            Single fMaximum;

            Int16 Impulsfaktor, Wandler;


            if (Mode > 0)
            {
                // Array.CopyTo copies every element of DiagDaten starting at index 0, so DiagDaten
                // must hold byte-compatible elements and must not be longer than 1000, or the copy
                // throws.
                DiagDaten.CopyTo(bDiagnoseDaten, 0);
            }
            else
            {
                BinaryReader br = null;
                try
                {
                    // Opens the file with FileMode.Open, so a missing file throws and ends up in
                    // the catch below.
                    br = new BinaryReader(File.Open(strDiagnoseFile, FileMode.Open));

                    // Each pass reads into the buffer starting at index 0, until PeekChar reports
                    // that no data is left.
                    while (br.PeekChar() >= 0)
                    {

                        br.Read(bDiagnoseDaten, 0, bDiagnoseDaten.Length);
                    }
                    br.Close();

                }

                catch (System.Exception e)
                {
                    // On any failure the reader is closed if it was opened, the message is shown,
                    // and the method returns before any row is added.
                    if (br != null)
                        br.Close();

                    MessageBox.Show(e.Message.ToString(), "Datenbank Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }

            // Zeiger is the single read cursor. Each field below advances it by that field's byte
            // width, and any skipped reserved bytes are added separately, so every later offset
            // depends on all earlier advances.
            Zeiger = 0;

            // Example: the stored bytes 00 01 E2 40 are reversed, read as 123456 and divided by
            // 10000, giving 12.3456.
            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Akt. Guthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // Same 4-byte integer read as above, but scaled by 100, so a stored 250 becomes 2.5.
            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Rückstand", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // Both impulse counters are shown as raw 32-bit integers without scaling.
            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            AddNewRow("Akt. Impulse HT", i32Hilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            AddNewRow("Akt. Impulse NT", i32Hilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            AddNewRow("Anz. Verbrauch", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

            // Shows the state byte bit by bit through strHex2Binary, e.g. 0x81 gives "1000 0001".
            AddNewRow("Systemzustand", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);

            // The 16-bit value at offset +3 is printed first, followed by bytes +2, +1 and +0
            // joined by colons. For example, bytes 05 1E 0C 00 07 give "07 12:30:05 ".
            SwapBytes2(ref bDiagnoseDaten, Zeiger + 3);
            strHilf = string.Format("{0:D2} ", BitConverter.ToInt16(bDiagnoseDaten, Zeiger + 3));
            strHilf += string.Format("{0:D2}:{1:D2}:{2:D2} ", bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger]);

            AddNewRow("System Zeit", strHilf, ref dsDiagnose);
            Zeiger += 5;

            // Nine-byte block: five bytes at +0..+4 are printed as [2].[3].[4] [1]:[0], and the
            // 4-byte integer at +5 is divided by 10. This first text is only provisional, because
            // the value needs Impulsfaktor and Wandler, which are read further on.
            SwapBytes4(ref bDiagnoseDaten, Zeiger + 5);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger + 5);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10F;
            strHilf = string.Format("{5:N2} {0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3],
                                                 bDiagnoseDaten[Zeiger + 4], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger], fHilf);
            AddNewRow("Maximum", strHilf, ref dsDiagnose);

            // The row count right after adding the Maximum row gives that row's position (Rows -
            // 1), so it can be rewritten once the scaling factors are known.
            Rows = dsDiagnose.Tables[0].Rows.Count;

            // Keeps just the date part, starting with a space, so it can be appended to the
            // rescaled value later.
            strDatum = string.Format(" {0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3],
                                                 bDiagnoseDaten[Zeiger + 4], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger]);
            fMaximum = fHilf;
            // Advances past the 5 date bytes and the 4 value bytes read above.
            Zeiger += 9;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Tägl. Guthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("ZStand HT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("ZStand NT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // A signed 16-bit counter after a 2-byte swap.
            SwapBytes2(ref bDiagnoseDaten, Zeiger);
            i16Hilf = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
            AddNewRow("Anzahl Powerfails", i16Hilf.ToString(), ref dsDiagnose);
            Zeiger += 2;

            // Two bytes are skipped without being shown.
            Zeiger += 2;

            strHilf = "";
            // Collects up to 16 bytes as characters, one char per byte code, and stops at the
            // first zero byte. The cursor below still advances the full 16 bytes, however short
            // the text was.
            for (int i = 0; i < 16; i++)
            {
                if (bDiagnoseDaten[Zeiger + i] == 0)
                    break;
                strHilf += Convert.ToChar(bDiagnoseDaten[Zeiger + i]).ToString();
            }

            AddNewRow("Kundennummer", strHilf, ref dsDiagnose);
            Zeiger += 16;

            strHilf = "";
            for (int i = 0; i < 16; i++)
            {
                if (bDiagnoseDaten[Zeiger + i] == 0)
                    break;
                strHilf += Convert.ToChar(bDiagnoseDaten[Zeiger + i]).ToString();
            }

            AddNewRow("Zählernummer", strHilf, ref dsDiagnose);
            Zeiger += 16;

            // Five single-byte values are shown as plain numbers, and the byte after them is
            // skipped.
            AddNewRow("NTZeit1", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
            AddNewRow("NTZeit2", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
            AddNewRow("KZeit1", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
            AddNewRow("KZeit2", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
            AddNewRow("Kredit Wochenende", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
            Zeiger++;

            // Bits 0-1 pick the first code, bits 2-3 pick one of four codes, and bits 4-7 pick the
            // currency. For example, 0x15 gives "CH F CHF" and 0x00 gives "D D EUR".
            if ((bDiagnoseDaten[Zeiger] & 3) == 1)
                strHilf = "CH ";
            else
                strHilf = "D ";
            if ((bDiagnoseDaten[Zeiger] >> 2 & 03) == 0)
                strHilf += "D ";
            else if ((bDiagnoseDaten[Zeiger] >> 2 & 03) == 1)
                strHilf += "F ";
            else if ((bDiagnoseDaten[Zeiger] >> 2 & 03) == 2)
                strHilf += "E ";
            else if ((bDiagnoseDaten[Zeiger] >> 2 & 03) == 3)
                strHilf += "I ";

            if ((bDiagnoseDaten[Zeiger] >> 4 & 15) == 1)
                strHilf += "CHF";
            else
                strHilf += "EUR";

            AddNewRow("Ländereinstellung", strHilf, ref dsDiagnose);

            // Advances past the settings byte and six more unshown bytes.
            Zeiger++;
            Zeiger += 6;

            AddNewRow("Betriebsart", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

            // Shows the high nibble and the low nibble as two numbers, so 0x3A gives "03 / 10".
            strHilf = string.Format("{0:D2} / {1:D2}", (bDiagnoseDaten[Zeiger] >> 4 & 15), (bDiagnoseDaten[Zeiger] & 15));
            AddNewRow("Umschaltung So/Wi", strHilf, ref dsDiagnose);

            Zeiger++;

            AddNewRow("Anzahl Ringspeicher", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

            // These four fields are IEEE single-precision floats, read directly after the byte
            // swap with no scaling, unlike the integer fields that are divided by 100 or 10000.
            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
            AddNewRow("Guthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
            AddNewRow("Kredit", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
            AddNewRow("Limit", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
            AddNewRow("Gesamtguthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // The five tariff and cost fields are 4-byte integers scaled by 10000, so a stored
            // 2150 becomes 0.215.
            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Grundkosten", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("TarifHT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("TarifNT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Extratarif", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Tagesrate", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // Impulsfaktor and Wandler are kept in variables because both Maximum values use them
            // as divisor and multiplier.
            SwapBytes2(ref bDiagnoseDaten, Zeiger);
            Impulsfaktor = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
            AddNewRow("Impulse", Impulsfaktor.ToString(), ref dsDiagnose);
            Zeiger += 2;

            // For pms410 the stored value holds tenths, so a stored 25 is displayed as 2.5. Other
            // systems show the raw value.
            SwapBytes2(ref bDiagnoseDaten, Zeiger);
            Wandler = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
            if (system=="pms410")
                AddNewRow("Wandler", (Wandler / 10d).ToString(), ref dsDiagnose);
            else
                AddNewRow("Wandler", Wandler.ToString(), ref dsDiagnose);
            Zeiger += 2;


            // Converts the stored maximum into its final unit. For example, 123.4 * 40 / 1000 * 10
            // / 10 gives 4.936 for pms410 when Impulsfaktor is 1000 and Wandler is 10. The
            // arithmetic is float, so an Impulsfaktor of 0 produces Infinity or NaN instead of an
            // exception. As for the backup Maximum, the division by 10 is applied only for pms410.
            if (system == "pms410")
                fMaximum = fMaximum * 40F / Impulsfaktor * Wandler / 10F;
            else
                fMaximum = fMaximum * 40F / Impulsfaktor * Wandler;

            // Replaces the provisional Maximum text. The new value uses default float formatting
            // rather than N2, followed by the date kept in strDatum.
            dsDiagnose.Tables[0].Rows[Rows - 1][1] = (fMaximum.ToString() + strDatum);

            // Three bytes are printed as day.month.year with a fixed century prefix, so bytes 05
            // 03 18 give "05.03.2018".
            strHilf = string.Format("{0:D2}.{1:D2}.20{2:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger + 2]);
            AddNewRow("Kredittag 1", strHilf, ref dsDiagnose);
            Zeiger += 3;

            strHilf = string.Format("{0:D2}.{1:D2}.20{2:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger + 2]);
            AddNewRow("Kredittag 2", strHilf, ref dsDiagnose);
            Zeiger += 3;

            // Fourteen bytes are skipped.
            Zeiger += 14;

            // Ten entries of 10 bytes each, 100 bytes in total: three date bytes, one skipped
            // byte, a 4-byte integer scaled by 10000, and two more skipped bytes.
            for (int i = 0; i < 10; i++)
            {
                strHilf = string.Format("{0:D2}.{1:D2}.{2:D2} ", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger+1],bDiagnoseDaten[Zeiger+2]);
                Zeiger += 4;
                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                fHilf = Convert.ToSingle(i32Hilf);
                fHilf /= 10000F;
                strHilf +=  fHilf.ToString();
                Zeiger += 4;
                Zeiger += 2;
                string strTypText = "Ringspeicher "+ (i + 1);
                AddNewRow(strTypText, strHilf, ref dsDiagnose);
            }

            // Seite 2

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            // This second block repeats the first block's layout and scaling with "Backup" labels.
            // The swap just above has already reordered these four bytes.
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Backup AktGuthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Backup Rückstand", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            AddNewRow("Backup Akt. Impulse HT", i32Hilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            AddNewRow("Backup Akt. Impulse NT", i32Hilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            AddNewRow("Backup Anz. Verbrauch", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

            AddNewRow("Backup Systemzustand", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);

            SwapBytes2(ref bDiagnoseDaten, Zeiger + 3);
            strHilf = string.Format("{0:D2} ", BitConverter.ToInt16(bDiagnoseDaten, Zeiger + 3));
            strHilf += string.Format("{0:D2}:{1:D2}:{2:D2} ", bDiagnoseDaten[Zeiger + 2],
                                     bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger]);
            AddNewRow("Backup System Zeit", strHilf, ref dsDiagnose);

            Zeiger += 5;

            // Unlike the main Maximum, this value is scaled right away, because Impulsfaktor and
            // Wandler are known by now. It uses the same formula as the main Maximum and is shown
            // with N2.
            SwapBytes4(ref bDiagnoseDaten, Zeiger + 5);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger + 5);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10F;
            if (system == "pms410")
                fHilf = fHilf * 40F / Impulsfaktor * Wandler / 10F;
            else
                fHilf = fHilf * 40F / Impulsfaktor * Wandler;

            strHilf = string.Format("{5:N2} {0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3],
                                                 bDiagnoseDaten[Zeiger + 4], bDiagnoseDaten[Zeiger + 1], bDiagnoseDaten[Zeiger], fHilf);
            AddNewRow("Backup Maximum", strHilf, ref dsDiagnose);
            Zeiger += 9;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Backup Tägl. Guthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Backup ZStand HT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Backup ZStand NT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes2(ref bDiagnoseDaten, Zeiger);
            i16Hilf = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
            AddNewRow("Backup Anz. Powerfails", i16Hilf.ToString(), ref dsDiagnose);
            Zeiger += 2;

            Zeiger += 2;

            // Prints the first three bytes in reverse order, then bytes 3 and 4 as the time, so 18
            // 03 05 0C 1E gives "05.03.18 12:30".
            strHilf = string.Format("{2:D2}.{1:D2}.{0:D2} {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1],
                                                 bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3], bDiagnoseDaten[Zeiger + 4]);
            AddNewRow("Manipulation Zeit", strHilf, ref dsDiagnose);
            Zeiger += 5;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Manipulation ZStand HT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Manipulation ZStand NT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // Seven consecutive 4-byte integers scaled by 10000, 28 bytes in total.
            for (int i = 0; i < 7; i++)
            {
                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                fHilf = Convert.ToSingle(i32Hilf);
                fHilf /= 10000F;
                strHilf =  fHilf.ToString();
                Zeiger += 4;
                string strTypText = "Verbrauch kWh  "+ (i + 1);
                AddNewRow(strTypText, strHilf, ref dsDiagnose);
            }

            // Eighteen bytes are skipped before the holiday tables.
            Zeiger += 16;
            Zeiger += 2;

            // Two holiday tables of 21 bytes each: one year byte shown with a "20" prefix, then
            // ten day/month byte pairs.
            strHilf = string.Format("20{0:D2}", bDiagnoseDaten[Zeiger++]);
            AddNewRow("Feiertage", strHilf, ref dsDiagnose);
            for (int i = 0; i < 10; i++)
            {
				string strTypText = "Tag "+ (i + 1);
                // C# evaluates the arguments left to right, so the first Zeiger++ supplies {0} and
                // the second supplies {1}, taken from consecutive bytes.
                strHilf = string.Format("{0:D2}.{1:D2}.", bDiagnoseDaten[Zeiger++], bDiagnoseDaten[Zeiger++]);
                
                AddNewRow(strTypText, strHilf, ref dsDiagnose);
            }
            strHilf = string.Format("20{0:D2}", bDiagnoseDaten[Zeiger++]);
            AddNewRow("Feiertage", strHilf, ref dsDiagnose);
            for (int i = 0; i < 10; i++)
            {
				string strTypText = "Tag "+ (i + 1);
                strHilf = string.Format("{0:D2}.{1:D2}.", bDiagnoseDaten[Zeiger++], bDiagnoseDaten[Zeiger++]);
                AddNewRow(strTypText, strHilf, ref dsDiagnose);
            }

            // Uses the same reversed-date layout as the manipulation time above.
            strHilf = string.Format("{2:D2}.{1:D2}.{0:D2} {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1],
                                                 bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3], bDiagnoseDaten[Zeiger + 4]);
            AddNewRow("Letzte Abschaltung", strHilf, ref dsDiagnose);

            Zeiger += 5;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            // A raw 32-bit integer with no scaling.
            AddNewRow("BetreiberNr", i32Hilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Quartal Rückstand", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 10000F;
            AddNewRow("Quartal RestGuthaben", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Quartal ZStand NT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            SwapBytes4(ref bDiagnoseDaten, Zeiger);
            i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
            fHilf = Convert.ToSingle(i32Hilf);
            fHilf /= 100F;
            AddNewRow("Quartal ZStandHT", fHilf.ToString(), ref dsDiagnose);
            Zeiger += 4;

            // pms410 records store three bytes here and other systems store two. In both cases the
            // second byte is printed first.
            if (system == "pms410")
            {
                strHilf = string.Format("{1:D2}.{0:D2}.{2:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1],
                                                bDiagnoseDaten[Zeiger + 2]);
                Zeiger += 3;
            }
            else
            {
                strHilf = string.Format("{1:D2}.{0:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1]);
                Zeiger += 2;
            }

            AddNewRow("Quartal Datum", strHilf, ref dsDiagnose);

            // Everything in this block exists only in pms410 records. Other systems skip straight
            // to the port bytes.
            if (system == "pms410")
            {
                // Three bytes are skipped before the tariff-change block.
                Zeiger += 3;

                // The block is decoded only when its first date byte is non-zero. The 23-byte skip
                // equals 3 date bytes plus five 4-byte floats, so the cursor ends at the same
                // offset either way.
                if (bDiagnoseDaten[Zeiger] > 0)
                {
                    strHilf = string.Format("{0:D2}.{1:D2}.{2:D2}", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1],
                                                            bDiagnoseDaten[Zeiger + 2]);
                    AddNewRow("Tarifänderung Datum", strHilf, ref dsDiagnose);
                    Zeiger += 3;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Tarifänderung Grundkosten", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Tarifänderung TarifHT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Tarifänderung TarifNT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Tarifänderung Extratarif", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Tarifänderung Tagesrate", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;
                }
                else
                {
                    Zeiger += 23;
                }

                // Also gated on a non-zero first byte. The 20-byte skip equals 4 date bytes plus
                // four 4-byte values.
                if (bDiagnoseDaten[Zeiger] > 0)
                {
                    // Four bytes are shown as two day.month pairs, so 01 04 30 09 gives "01.04 -
                    // 30.09.".
                    strHilf = string.Format("{0:D2}.{1:D2} - {2:D2}.{3:D2}.", bDiagnoseDaten[Zeiger], bDiagnoseDaten[Zeiger + 1],
                                            bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 3]);
                    Zeiger += 4;
                    AddNewRow("Sommertarif Datum", strHilf, ref dsDiagnose);

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Sommertarif TarifHT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                    AddNewRow("Sommertarif TarifNT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    // The two winter values are scaled integers, unlike the two summer values just
                    // before them, which are floats.
                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                    fHilf = Convert.ToSingle(i32Hilf);
                    fHilf /= 10000F;
                    AddNewRow("Wintertarif TarifHT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;

                    SwapBytes4(ref bDiagnoseDaten, Zeiger);
                    i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                    fHilf = Convert.ToSingle(i32Hilf);
                    fHilf /= 10000F;
                    AddNewRow("Wintertarif TarifNT", fHilf.ToString(), ref dsDiagnose);
                    Zeiger += 4;
                }
                else
                {
                    Zeiger += 20;
                }
                // Eighteen bytes in total are skipped before the billing time.
                Zeiger += 3;
                Zeiger += 3;
                Zeiger += 7;
                Zeiger += 5;

                // Prints bytes +2, +1 and +0 without zero padding, so 09 07 05 gives "5:7:9".
                AddNewRow("Verrechnungszeit", bDiagnoseDaten[Zeiger + 2].ToString() + ":" + bDiagnoseDaten[Zeiger + 1].ToString()
                                              + ":" + bDiagnoseDaten[Zeiger].ToString(), ref dsDiagnose);
                Zeiger += 3;
                AddNewRow("Stackoverflow", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
                // Seven bytes are skipped after the single-byte value.
                Zeiger++;
                Zeiger += 5;
                Zeiger++;
                AddNewRow("TAN Faktor", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
                // Three bytes are skipped before the CS data fields.
                Zeiger += 3;
                AddNewRow("CS Daten - Modus", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);
                AddNewRow("CS Daten - Register", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

                SwapBytes2(ref bDiagnoseDaten, Zeiger);
                i16Hilf = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
                AddNewRow("CS Daten - Periode", i16Hilf.ToString(), ref dsDiagnose);
                Zeiger += 2;

                AddNewRow("CS Daten - CSReg010", bDiagnoseDaten[Zeiger++].ToString(), ref dsDiagnose);

                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                fHilf = Convert.ToSingle(i32Hilf);
                fHilf /= 100F;
                AddNewRow("CS Daten - CSReg12x", fHilf.ToString(), ref dsDiagnose);
                Zeiger += 4;

                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                fHilf = Convert.ToSingle(i32Hilf);
                fHilf /= 10000F;
                AddNewRow("CS Daten - TarifKW", fHilf.ToString(), ref dsDiagnose);
                Zeiger += 4;

                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                fHilf = Convert.ToSingle(i32Hilf);
                fHilf /= 100F;
                AddNewRow("CS Daten - SumLV24h", fHilf.ToString(), ref dsDiagnose);
                Zeiger += 4;

                // The version float is kept in FWVers because it decides below whether the
                // optional booking fields exist.
                SwapBytes4(ref bDiagnoseDaten, Zeiger);
                fHilf = BitConverter.ToSingle(bDiagnoseDaten, Zeiger);
                AddNewRow("Firmware Version", fHilf.ToString(), ref dsDiagnose);
                Zeiger += 4;
                float FWVers = fHilf; 

                SwapBytes2(ref bDiagnoseDaten, Zeiger);
                i16Hilf = BitConverter.ToInt16(bDiagnoseDaten, Zeiger);
                AddNewRow("Geräte Typ", i16Hilf.ToString(), ref dsDiagnose);
                Zeiger += 2;
                // Five bytes are skipped after the device type.
                Zeiger += 5;

                // The extra fields are present only from version 1.04 on. A record reporting 1.03
                // skips straight to the fixed port offset.
                if(FWVers>=1.04f)
                {
                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 100F;
                        AddNewRow("ZStand HT Anfang", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;

                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 100F;
                        AddNewRow("ZStand NT Anfang", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;

                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 100F;
                        AddNewRow("ZStand HT Ende", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;

                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 100F;
                        AddNewRow("ZStand NT Ende", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;


                        // Seventeen bytes are skipped.
                        Zeiger += 17; 

                        // Seven-byte block shown as [4].[5].[6]  [2]:[1]; bytes 0 and 3 are read
                        // past but not displayed.
                        strHilf = string.Format("{0:D2}.{1:D2}.{2:D2}  {3:D2}:{4:D2}", bDiagnoseDaten[Zeiger+4], bDiagnoseDaten[Zeiger + 5],
                                                 bDiagnoseDaten[Zeiger + 6], bDiagnoseDaten[Zeiger + 2], bDiagnoseDaten[Zeiger + 1]); 
                        AddNewRow("Datum/Uhrzeit Letzte Verbuchung", strHilf, ref dsDiagnose);
                        Zeiger += 7;

                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 10000F;
                        AddNewRow("Guthaben vor Verbuchung", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;

                        SwapBytes4(ref bDiagnoseDaten, Zeiger);
                        i32Hilf = BitConverter.ToInt32(bDiagnoseDaten, Zeiger);
                        fHilf = Convert.ToSingle(i32Hilf);
                        fHilf /= 10000F;
                        AddNewRow("Guthaben nach Verbuchung", fHilf.ToString(), ref dsDiagnose);
                        Zeiger += 4;
                     }

                     // Sets the cursor to the fixed offset 768, whichever optional blocks were
                     // decoded, so pms410 port and clock bytes always come from 768 onward.
                     Zeiger = 768; 
                     
            }
            else
            {
                // Without pms410 the port bytes follow right after two skipped bytes.
                Zeiger += 2;
            }

            // Each of the four port bytes is rendered as a bit string.
            AddNewRow("Port 1", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);
            AddNewRow("Port 3", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);
            AddNewRow("Port 4", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);
            AddNewRow("Port 5", strHex2Binary(bDiagnoseDaten[Zeiger++]), ref dsDiagnose);

            // Seven clock bytes: seconds, minutes and hours, then weekday and month in an order
            // that depends on the system, then day and year.
            Byte BHours, BMinutes, BSeconds, BDayOfWeek, BDay, BMonth, BYear;
            BSeconds = bDiagnoseDaten[Zeiger++];
            BMinutes = bDiagnoseDaten[Zeiger++];
            BHours = bDiagnoseDaten[Zeiger++];
            if (system == "pms410")
            {
                BDayOfWeek = bDiagnoseDaten[Zeiger++];
                BMonth = bDiagnoseDaten[Zeiger++];
            }
            else
            {
                BMonth = bDiagnoseDaten[Zeiger++];
                BDayOfWeek = bDiagnoseDaten[Zeiger++];
            }
            BDay = bDiagnoseDaten[Zeiger++];
            BYear = bDiagnoseDaten[Zeiger++];

            // Mode 0 and Mode 1 data carry these values as BCD, so 0x45 becomes 45. From Mode 2
            // upward the bytes are used as they are.
            if (Mode < 2)
            {
                BSeconds=BCD2Dez(BSeconds);
                BMinutes = BCD2Dez(BMinutes);
                BHours = BCD2Dez(BHours);
                BDayOfWeek = BCD2Dez(BDayOfWeek);
                BMonth = BCD2Dez(BMonth);
                BDay = BCD2Dez(BDay);
                BYear = BCD2Dez(BYear);
            }

            // Weekday numbers 0 to 6 map to the German short names, starting with Sunday as 0.
            switch (BDayOfWeek)
            {
                case 0:
                    strHilf = "So";
                    break;
                case 1:
                    strHilf = "Mo";
                    break;
                case 2:
                    strHilf = "Di";
                    break;
                case 3:
                    strHilf = "Mi";
                    break;
                case 4:
                    strHilf = "Do";
                    break;
                case 5:
                    strHilf = "Fr";
                    break;
                case 6:
                    strHilf = "Sa";
                    break;
            }
            // The date is printed as month.day.year, followed by the time as
            // hours:minutes:seconds.
            strHilf += string.Format(" {0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}", BMonth, BDay, BYear, BHours, BMinutes, BSeconds);
            AddNewRow("RTC Zeit", strHilf, ref dsDiagnose);
        }


    }
}
