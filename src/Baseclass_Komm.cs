/*
 * Sends framed binary commands to a device over one static SerialPort, parses the replies, and
 * uploads firmware block by block to the device's bootloader. InitComPort must open the port
 * before any command is sent. Each command method builds a frame of STX, a length byte, a command
 * byte, the payload, an XOR checksum of everything after STX, and ETX. It writes the frame and
 * then blocks on Read until a fixed-size reply arrives. Multi-byte fields go most significant byte
 * first via SwapBytes2/SwapBytes4, and RWBetreiberNr, which AnlagenInfo fills from the device
 * reply, is embedded in the InitAnlage, UhrStellen and SetUpdateModus headers. Commands return 1
 * on ACK, -2 on a non-ACK reply and -1 when Read throws.
 */
#region Using directives

using System;
using System.Text;
using System.IO;
using System.Data;
using System.IO.Ports;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

#endregion

namespace Dallefen {
//--------------------------------------------------------------------------------------------
public class Baseclass_Komm {
	// Kommandos
	const byte	CMD_ANLAGEN_INFO		= 0x20 ;
	const byte	CMD_INIT			= 0x21 ;
	const byte	CMD_SET_REGNR		= 0x22 ;
	const byte	CMD_SET_DATETIME		= 0x23 ;
	const byte	CMD_SET_UPDATE_MODUS	= 0x24 ;
	const byte	CMD_ECHO			= 0x25 ;
//--- Konstanten --------------------
	const byte	STX	= 0x02 ;
	const byte	ETX	= 0x03 ;
	const byte	ACK	= 0x06 ;
	const byte	NAK	= 0x15 ;
//--- Membervariablen -----------------------
	public int	Baudrate ;				// nur beim PC !!
	public String AnlagenTyp ;			//"Wasser" , "Strom" , "Wärme o. Gas"
	public String AnlagenNr ;			//bis 32 beliebige Zeichen
	public ushort AnlagenID ;			//1 ... 9999 1 ... FFFE
	public ushort Impulse ;			// 1 ... 9999
	public float Tarif ;				// 0,0000001 .. 99,9999999
	public float ZStand ;				// in m³ || 0,0000001 .. 99,9999999
	public uint RWBetreiberNr ;		//read/write-Gerät Betreibernr
	public ushort RWDeviceType ;		//read/write-Gerät Devicetyp
	public float RWFirmwareVer ;		//read/write-Gerätefirmwareversion
	public float RWKernelVer	;		//read/write-Gerätekernelversion
	public String ComPort ;			// Port für serielle Schnittstelle
	/// <summary>
	/// Static, so every instance shares this one port; InitComPort configures and opens it, and all
	/// command methods write and read through it.
	/// </summary>
	public static SerialPort serialport = new System.IO.Ports.SerialPort() ;
	/// <summary>
	/// Not used.
	/// </summary>
	private ArrayList lines = new ArrayList() ;

	public Baseclass_Komm() { }
//-----------------------------------------------------------------------------
	void CRCheck ( byte Zeichen, ref ushort BCS) {
		for (byte Zaehler = 8 ;  Zaehler > 0 ; Zaehler--) {
			if (((Zeichen ^ (byte) BCS) & 0x01) == 1) {		// lsb = 1
				BCS >>= 1 ;					// BCS bitweise nach rechts schieben
				BCS ^= 0x8400 ;
			} else {
				BCS >>= 1 ;
			}
			Zeichen >>= 1 ;
		}
	}
//-----------------------------------------------------------------------------
	void SwapBytes4 (ref byte[] value, int Index ) {
		byte TmpByte ;
		byte TmpByte2 ;
		TmpByte = value[Index] ;
		TmpByte2 = value[Index+1] ;
		value[Index  ] = value[Index+3] ;
		value[Index+1] = value[Index+2] ;
		value[Index+2] = TmpByte2 ;
		value[Index+3] = TmpByte ;
	}
//-----------------------------------------------------------------------------
	void SwapBytes2 (ref byte[] value, int Index ) {
		byte TmpByte ;
		TmpByte = value[Index] ;
		value[Index  ] = value[Index+1] ;
		value[Index+1] = TmpByte ;
	}
//-----------------------------------------------------------------------------
	public void Sleep( int msec) {
		long Target ;
		DateTime Start = DateTime.Now ;
		Target = Start.Ticks + (msec * 10000) ;
		do {	Start = DateTime.Now ;
		} while (Start.Ticks < Target) ;
	}
//-----------------------------------------------------------------------------
	public string[] GetAvailablePorts() {
		return SerialPort.GetPortNames() ;
	}
//-----------------------------------------------------------------------------
	public bool IsOpen() {
		return serialport.IsOpen ;
	}
//-----------------------------------------------------------------------------
	public bool InitComPort(ref string message) {
		try {	// bei Portwechsel gabs in einem Testrechner ohne com-Ports einen Absturz
			serialport.PortName = ComPort ;
		} catch {
			return false ;
		}
		serialport.BaudRate = Baudrate ;
		serialport.DataBits = 8 ;
		serialport.Parity = Parity.None ;
		serialport.StopBits = StopBits.One ;
		serialport.Handshake = Handshake.None ;
		serialport.DtrEnable = false ;
		serialport.RtsEnable = false ;
		// This 4000 ms limit is how long each command method waits for its reply before returning
		// -1.
		serialport.ReadTimeout =  4000 ;
		serialport.WriteTimeout=   500 ;		//wegen Absturz bei write in Firmwareupdate 
		try {
			serialport.Open() ;
		} catch (Exception e) {
			message = e.Message ;
			return false ;
		}
		if (serialport.IsOpen == false) {
			return false ;
		}
		serialport.DiscardInBuffer();		//für alte Firmware notwendig, sonst Timeout in Boot
		serialport.DiscardOutBuffer();
		return true ;
	}
//-----------------------------------------------------------------------------
	public void CloseComPort() {
		if (serialport.IsOpen == true) {
			serialport.Dispose() ;
			serialport.Close() ;
		}
	}
//-----------------------------------------------------------------------------
	public short InitAnlage() {
		byte[] SBuffer = new byte[128];
		byte[] TmpBuf ;
		Encoding eAscii = Encoding.ASCII;
		Encoding eUnicode = Encoding.Unicode;
		uint TmpUint ;
//------- packen zum senden ----------
		SBuffer[0] = STX ;
		// Counts the bytes from the command byte through the last payload byte: 63 covers indices
		// 2..64, followed by the checksum at 65 and ETX at 66.
		SBuffer[1] = 0x3F ;
		SBuffer[2] = CMD_INIT ;
		// RWBetreiberNr at 3..6; bytes 3..10 form the same header in UhrStellen and
		// SetUpdateModus.
		BitConverter.GetBytes(RWBetreiberNr).CopyTo( SBuffer, 3) ;
		SwapBytes4 (ref SBuffer, 3) ;
		SBuffer[7] = 0x06 ;
		// Byte 8 is 4 only when AnlagenTyp is exactly "Wasser" (case-sensitive); "Strom", any
		// other text and null give 2.
		if (AnlagenTyp == "Wasser") {
			SBuffer[8] = 4 ; 
		} else {
			SBuffer[8] = 2 ; 
		}
	SBuffer[9] = 0 ;
		SBuffer[10] = 0 ;
		int i = 11 ;
		SBuffer[i++] = 0x00 ;			
		SBuffer[i++] = 0x00 ;
		SBuffer[i++] = 0x12 ;
		SBuffer[i++] = 0x00 ;
		// (3 << 4) + 10 = 48 + 10 = 58 (0x3A): high nibble 3, low nibble 10.
		SBuffer[i] = 3 ;
		SBuffer[i] <<= 4 ;
		SBuffer[i++] +=10 ;
		// AnlagenNr goes to 16..31 as ASCII, so non-ASCII characters become '?', and a shorter
		// number leaves the rest zero from the new buffer; a null AnlagenNr throws here.
		TmpBuf = eUnicode.GetBytes(AnlagenNr);
		Encoding.Convert( eUnicode, eAscii, TmpBuf).CopyTo( SBuffer, i )  ;
		i += 16 ;
		// AnlagenID at 32..33 and Impulse at 34..35, both high byte first.
		BitConverter.GetBytes(AnlagenID).CopyTo( SBuffer, i ) ;		//Anlagen-ID
		SwapBytes2(ref SBuffer, i ) ;
		i += 2 ;
		BitConverter.GetBytes(Impulse).CopyTo( SBuffer, i ) ;		//Impulswertigkeit
		SwapBytes2(ref SBuffer, i ) ;
		i += 2 ;
		// The meter reading is scaled and truncated to an integer: 12.3456 becomes 12345 for
		// "Wasser" and 1234 otherwise.
		if (AnlagenTyp == "Wasser") {
			TmpUint = (uint)(ZStand*1000) ;		// Wasserstand in l
		} else {
			TmpUint = (uint)(ZStand*100) ;		//Strom,Gas, Wärme in [1/10Wh]
		}
		BitConverter.GetBytes(TmpUint).CopyTo( SBuffer, i ) ;	//Startstand
		SwapBytes4(ref SBuffer, i ) ;
		i += 4 ;
		if (AnlagenTyp == "Wasser") {
			TmpUint = (uint)(ZStand*1000) ;		// Wasserstand in l
		} else {
			TmpUint = (uint)(ZStand*100) ;		//Strom,Gas, Wärme in [1/10Wh]
		}
		BitConverter.GetBytes(TmpUint).CopyTo( SBuffer, i ) ;	//Startstand
		SwapBytes4(ref SBuffer, i ) ;
		i += 4 ;
		SBuffer[i++] = 0 ;			//Abrechn.st.wert [1/1Wh]
		SBuffer[i++] = 0 ;
		SBuffer[i++] = 0 ;
		SBuffer[i++] = 0 ;
		// Tarif is sent as its raw 4-byte IEEE single, byte-reversed, at 48..51 and again at
		// 52..55.
		BitConverter.GetBytes(Tarif).CopyTo( SBuffer, i ) ;			//Tarif augenblicklich
		SwapBytes4(ref SBuffer, i ) ;
		i += 4 ;
		BitConverter.GetBytes(Tarif).CopyTo( SBuffer, i ) ;			//Tarif gesichert
		SwapBytes4(ref SBuffer, i ) ;
		i += 4 ;
		SBuffer[i++] = 0 ;			//Vorabzug in €
		SBuffer[i++] = 0 ;
		SBuffer[i++] = 0 ;
		// Bytes 59..64 carry the PC's local time as year minus 2000, month, day, hour, minute,
		// second.
		DateTime Now = DateTime.Now ;
		SBuffer[i++] = (byte) (Now.Year - 2000) ;	//Zeit
		SBuffer[i++] = (byte) (Now.Month) ;
		SBuffer[i++] = (byte) (Now.Day) ;
		SBuffer[i++] = (byte) (Now.Hour) ;
		SBuffer[i++] = (byte) (Now.Minute) ;
		SBuffer[i++] = (byte) (Now.Second) ;
	
		// Checksumme basteln
		byte BCK ;
		BCK = 0 ;
		// XOR over indices 1..64, from the length byte to the last time byte; STX is excluded.
		for (int j = 1; j < 65; j++) {
			BCK ^= SBuffer[j];
		}
		SBuffer[65] = BCK ;
		SBuffer[66] = ETX ;
		serialport.Write(SBuffer, 0, 67);
		// Antwort warten
		int RBPointer =0 ;
		do {
			try {
				RBPointer += serialport.Read( SBuffer , RBPointer , 5);
			} catch {
				return -1 ;		//Timeout
			}
		} while (RBPointer != 5);
		if (SBuffer[2] != ACK) return -2 ;			// negative Rückmeldung
		return 1 ;		//Ok
	}
//-----------------------------------------------------------------------------
	public short UhrStellen() {
		byte[] SBuffer = new byte[128];
//------- packen zum senden ----------
		SBuffer[0] = STX ;
		SBuffer[1] = 0x0F ;
		SBuffer[2] = CMD_SET_DATETIME ;

		BitConverter.GetBytes(RWBetreiberNr).CopyTo( SBuffer, 3) ;
		SwapBytes4 (ref SBuffer, 3) ;
		SBuffer[7] = 0x06 ;
		if (AnlagenTyp == "Wasser") {
			SBuffer[8] = 4 ; 
		} else { SBuffer[8] = 2 ; 
		}
//---
		SBuffer[9] = 0 ;
		SBuffer[10] = 0 ;
		DateTime Now = DateTime.Now ;
		SBuffer[11] = (byte) (Now.Year - 2000) ;	//Zeit
		SBuffer[12] = (byte) (Now.Month) ;
		SBuffer[13] = (byte) (Now.Day) ;
		SBuffer[14] = (byte) (Now.Hour) ;
		SBuffer[15] = (byte) (Now.Minute) ;
		SBuffer[16] = (byte) (Now.Second) ;
		// Checksumme basteln
		byte BCK ;
		BCK = 0 ;
		for (int i = 1; i < 17; i++) {
			BCK ^= SBuffer[i];
		}
		SBuffer[17] = BCK ;
		SBuffer[18] = ETX ;
		serialport.Write(SBuffer, 0, 19);
		// Antwort warten
		int RBPointer =0 ;
		do {
			try {
				RBPointer += serialport.Read( SBuffer , RBPointer , 5);
			} catch {
				return -1 ;		//Timeout
			}
		} while (RBPointer != 5);
		if (SBuffer[2] != ACK) return -2 ;			// negative Rückmeldung
		return 1 ;		//Ok
	}
//-----------------------------------------------------------------------------
	public short AnlagenInfo() {
		byte[] SBuffer = new byte[128];
//------- packen zum senden ----------
		SBuffer[0] = STX ;
		SBuffer[1] = 0x01 ;
		SBuffer[2] = CMD_ANLAGEN_INFO ;
		SBuffer[3] = (byte)(SBuffer[1] ^ SBuffer[2]) ;
		SBuffer[4] = ETX ;
		serialport.Write(SBuffer, 0, 5);
		// Antwort warten
		int RBPointer =0 ;
		do {
			try {
				RBPointer += serialport.Read( SBuffer , RBPointer , 19);
			} catch {
				return -1 ;		//Timeout
			}
		} while (RBPointer != 19);
		// On ACK the reply is decoded in place: 3..4 device type, 5..8 firmware and 9..12 kernel
		// version as floats, 13..16 operator number, each byte-reversed before BitConverter reads
		// it. On -1 or -2 the RW fields keep their previous values.
		if (SBuffer[2] != ACK) return -2 ;			// negative Rückmeldung
		int j = 3 ;
		SwapBytes2( ref SBuffer, j) ;
		RWDeviceType = BitConverter.ToUInt16(SBuffer, j) ;
		j += 2 ;
		SwapBytes4( ref SBuffer, j) ;
		RWFirmwareVer = BitConverter.ToSingle(SBuffer, j) ;
		j += 4 ;
		SwapBytes4( ref SBuffer, j) ;
		RWKernelVer = BitConverter.ToSingle(SBuffer, j) ;
		j += 4 ;
		SwapBytes4( ref SBuffer, j) ;
		// Overwrites RWBetreiberNr, which later command frames embed at bytes 3..6.
		RWBetreiberNr = BitConverter.ToUInt32(SBuffer, j) ;
		return 1 ;		//Ok
	}
//-----------------------------------------------------------------------------
	public short SetUpdateModus() {
		byte[] SBuffer = new byte[128];
//------- packen zum senden ----------
		SBuffer[0] = STX ;
		SBuffer[1] = 0x0A ;
		SBuffer[2] = CMD_SET_UPDATE_MODUS ;
		BitConverter.GetBytes(RWBetreiberNr).CopyTo( SBuffer, 3) ;
		SwapBytes4 (ref SBuffer, 3) ;
		SBuffer[7] = 0x06 ;
		if (AnlagenTyp == "Wasser") {
			SBuffer[8] = 4 ; 
		} else { SBuffer[8] = 2 ; 
		}
//---
		SBuffer[9] = 0 ;
		SBuffer[10] = 0 ;
		SBuffer[11] = 0xFE ;
		byte BCK ;
		BCK = 0 ;
		for (int i = 1; i < 12; i++) {
			BCK ^= SBuffer[i];
		}
		SBuffer[12] = BCK ;
		SBuffer[13] = ETX ;
		serialport.Write(SBuffer, 0, 14);
		// Antwort warten
		int RBPointer =0 ;
		do {
			try {
				RBPointer += serialport.Read( SBuffer , RBPointer , 5);
			} catch {
				return -1 ;		//Timeout
			}
		} while (RBPointer != 5);
		if (SBuffer[2] != ACK) return -2 ;			// negative Rückmeldung
		return 1 ;		//Ok
	}
//----------------------------------------------------------------------------
//! \brief führt Firmware-Update des PMS aus
//! \param filesize Größe der Datei mit der neuen Firmware
//! \param binReader Binary-Reader eingestellt auf die vorgenannte Datei
//! \param progressBar Fortschrittanzeige für Update
//! \param textBox ausgabe des Fortschritts als Liste
//! \return 1 = Ok, Wert < 0 Fehler
	public int UpdatePMSFirmware(long filesize, ref BinaryReader binReader, ref ProgressBar progressBar, ref ListBox textBox) {
		int RBPointer ;
		byte[] TmpBuffer ;
		byte[] TmpBuffer1 ;
		byte[] RBuffer ;
		ushort StartAddress ;
		uint Address ;
		ushort Checksum ;
		bool Restart ;
		do {
			Restart = false ;
			TmpBuffer = new byte[128] ;
			TmpBuffer1 = new byte[1] ;
			RBuffer = new byte[9] ;
			// Address of the first block. Address counts upward from there by 128 per accepted
			// block.
			StartAddress = 0x2000 ;		//nächster Block für alte Firmware
			// Integer division, e.g. 300 bytes gives a maximum of 2.
			progressBar.Maximum = (int)(filesize / 128) ;
			textBox.Items.Clear();
			textBox.Update() ;
			Checksum = 0 ;
			Address = 0 ;
			RBPointer = 0;
			serialport.DiscardInBuffer();		//wegen alter Firmware notwendig, sonst Timeout
			serialport.DiscardOutBuffer();
			Sleep(4000);						//Timeout für Betreten des Bootloaders
			// The handshake sends 0x5A and expects a 9-byte answer whose first byte echoes 0x5A; a
			// mismatch is only logged and the upload goes on.
			TmpBuffer[0] = 0x5A;
			try {
				serialport.Write(TmpBuffer, 0, 1);
			} catch (Exception e) {
				MessageBox.Show(e.Message, "Serielle Kommunikation", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -2 ;
			}
			Sleep(200);
			RBPointer = 0 ;
			do {
				try {
					// Asks only for the bytes still missing (9 - RBPointer), so the buffer is
					// never overrun.
					RBPointer += serialport.Read( RBuffer, RBPointer , 9 - RBPointer) ;
				} catch {
					MessageBox.Show("Timeout von serieller Schnittstelle.", "Firmware-Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return -2 ;
				}
			} while (RBPointer != 9);
			if (RBuffer[0] != 0x5A) {
				textBox.Items.Add("Fehler serielle Kommunikation: Falscher Rückgabewert (0x5A |" + RBuffer[0].ToString() + ")");
				textBox.Update();
			}
			Address = StartAddress ; 
			do {
				// ReadBytes returns fewer than 128 bytes only at the end of the stream; the short
				// block is padded with 0xFF, so a 300-byte file gives blocks with 128, 128 and 44
				// data bytes, the last followed by 84 padding bytes.
				TmpBuffer = binReader.ReadBytes(128) ; 
				if (TmpBuffer.Length < 128) { // Auffüllen letzter Block mit 0xFF
					byte[] Padded = new byte[128] ;
					Array.Copy(TmpBuffer, Padded, TmpBuffer.Length) ;
					for (int i = TmpBuffer.Length ; i < 128 ; i++) {
						Padded[i] = 0xFF ;
					}
					TmpBuffer = Padded ;
				}
				if (TmpBuffer.Length == 0) {
					for (int i = 0; i < 128; i++) {
						TmpBuffer[i] = 0xFF ;
					}
				}
				Checksum = 0 ;
				for (int i = 0 ; i < 128 ; i++) {
					CRCheck ( TmpBuffer[i] ,ref Checksum)  ;
				}
				byte Counter ;
				Counter = 0 ;
				// Up to three attempts per block. An attempt succeeds only if the 2 returned
				// bytes, read as a little-endian ushort, equal Checksum and the device answers the
				// 0xF0 with 0xF0. On a checksum mismatch 0xFF is sent, and every unsuccessful
				// attempt is counted and logged.
				while (Counter < 3) {
					try {
						serialport.Write(TmpBuffer, 0, 128) ;
					} catch {}	//falls inzwischen die Schnittstelle nicht mehr da ist
					Sleep(1);
					RBPointer = 0 ;
					do {
						try{
							// Reads one byte at a time until 2 have arrived; a Read exception ends
							// the loop with whatever has been received.
							RBPointer += serialport.Read( RBuffer, RBPointer , 1);
						} catch {
							break ;
						}
					} while (RBPointer != 2) ;
					if (BitConverter.ToUInt16( RBuffer, 0) == Checksum ) {
						TmpBuffer1[0] = 0xF0 ;
						try {
							serialport.Write( TmpBuffer1,0, 1 ) ;			//ACK = OK
						} catch (Exception e) {
							textBox.Items.Add(e.Message);
							textBox.Update();
							return -3 ;
						}
						RBPointer = 0 ;
						do {
							try{
								RBPointer += serialport.Read( RBuffer, RBPointer , 1);
							} catch {
								break ;
							}
						} while (RBPointer != 1) ;
						if (RBuffer [ 0 ] == 0xF0) {
							progressBar.Increment(1);
							Address += 128 ;
							// Logs one line per 8192 bytes: after 64 blocks Address is 0x4000 and
							// the line shows 02000 - 03FFF.
							if (((Address % 8192) == 0) &&( Address > StartAddress)) {
								textBox.Items.Add(string.Format("Daten korrekt Adr. {0:X5} - {1:X5}\r\n",(Address - 8192),(Address - 1))); 
								textBox.Update();
							}
							break ;
						}
					} else {
						textBox.Items.Add(string.Format("Checksumme falsch {0:X4} - {1:X4}\r\nWiederholung...\r\n",BitConverter.ToUInt16(RBuffer,0), Checksum));
						textBox.Update();
						TmpBuffer1[0] = 0xFF ;
						try {
							serialport.Write( TmpBuffer1, 0, 1 ) ;			//NAK = Nok
						} catch (Exception e) {
							textBox.Items.Add(e.Message);
							textBox.Update();
							return -3 ;
						}
					}
					Counter++ ;
					textBox.Items.Add(string.Format("Schreibfehler({0:D}) - {1:X5}\r\n",Counter,Address));
					textBox.Update();
					Sleep(50) ;
				}
				if (Counter == 3) {
					if (MessageBox.Show("Firmware-Update wurde nach drei Fehlversuchen abgebrochen.\r\nNeu starten?", "Fehler bei Datenübertragung", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						// Rewinds the file, waits five seconds, resets the progress bar and the
						// log, and sets Restart so the outer loop repeats the handshake from
						// 0x2000.
						binReader.BaseStream.Seek(0, SeekOrigin.Begin);
						const int T_SEC = 5 ;	//Anzahl der Sekunden Wartezeit
						for (int i = T_SEC; i > 0; i--) {
							textBox.Items.Add("Bitte Warten, " + i.ToString() + " Sekunden ..."); 
							textBox.Update() ;
							Sleep( 1000) ;
						}
						progressBar.Value = 0 ;
						progressBar.Maximum = 80 ;
						Color k = progressBar.ForeColor;
						progressBar.ForeColor = Color.Green;
						progressBar.Style = ProgressBarStyle.Continuous;
						progressBar.Maximum = (int)(filesize / 128) ;
						progressBar.Value = 0 ;
						progressBar.ForeColor = k;
						progressBar.Style = ProgressBarStyle.Blocks;
						progressBar.Update() ;
						textBox.Items.Clear();
						textBox.Update() ;
						Restart = true ;
						break ;
					} else {
						textBox.Items.Add("Abbruch Firmware Update");
						textBox.Update() ;
						return -4 ;
					}
				}
			} while (Address < filesize + StartAddress - 1);
		} while (Restart) ;
		// Reached only when the inner loop has passed the limit and no restart is pending.
		if (Address >= filesize + StartAddress - 1) {
			MessageBox.Show("Firmware-Update war erfolgreich.", "Firmware-Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		return 1 ;
	}
	//---------------------------------------------
} 
//---------------------------------------------------------------------
}
