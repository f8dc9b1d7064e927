#!/usr/bin/env python3
"""Stand-in for the plant controller (PMS) on the serial port: a device, not rebuilt.

It sits on one end of a pseudo-terminal pair made by socat, whose other end is the port that
Form_SeriellKom opens. It reads request frames (STX, length, command, payload, XOR check over
length to payload, ETX), answers each with a 5-byte ACK frame, or NAK when the check fails, and
prints what it decoded. The info command gets the 19-byte reply with this device's type, firmware
and kernel version and operator number. After the update command it plays the boot loader: the
0x5A sync (awaited for ten seconds) is answered with 9 bytes starting with 0x5A, in two parts as a
slow line delivers them, each 128-byte block with its CRC (low byte first), 0xF0 is confirmed with
0xF0, 0xFF means the block comes again; confirmed blocks go to the image file. Two seconds without
data end the boot loader. A disturbed line: --falsche-crc N answers the first N blocks with a wrong
CRC, --falsche-bestaetigung N answers the first N confirmations with 0x00 and drops the block.

    socat pty,raw,echo=0,link=/tmp/pms-geraet pty,raw,echo=0,link=/tmp/ttyPMS &
    python3 stubs/PmsDevice/pms_device.py /tmp/pms-geraet /tmp/pms-firmware.bin
"""
import argparse
import os
import select
import struct
import sys
import termios
import tty

STX, ETX, ACK, NAK = 0x02, 0x03, 0x06, 0x15
COMMANDS = {0x20: "Anlagen-Info", 0x21: "Initialisierung", 0x22: "Registriernummer",
            0x23: "Uhr stellen", 0x24: "Update-Modus", 0x25: "Echo"}


def crc(block):
    """The CRC of Baseclass_Komm.CRCheck: reflected, polynomial 0x8400, start 0."""
    bcs = 0
    for byte in block:
        for _ in range(8):
            if (byte ^ bcs) & 0x01:
                bcs = (bcs >> 1) ^ 0x8400
            else:
                bcs >>= 1
            byte >>= 1
    return bcs


class Device:
    def __init__(self, port, image, device_type, firmware, kernel, operator, wrong_crc=0, wrong_confirmation=0):
        self.fd = os.open(port, os.O_RDWR | os.O_NOCTTY)
        tty.setraw(self.fd)
        termios.tcflush(self.fd, termios.TCIOFLUSH)
        self.image = image
        self.info = struct.pack(">HffI", device_type, firmware, kernel, operator)
        self.wrong_crc = wrong_crc
        self.wrong_confirmation = wrong_confirmation

    def read(self, count, timeout=None):
        data = b""
        while len(data) < count:
            ready, _, _ = select.select([self.fd], [], [], timeout)
            if not ready:
                return None
            data += os.read(self.fd, count - len(data))
        return data

    def write(self, data):
        os.write(self.fd, bytes(data))

    def reply(self, code, payload=b""):
        body = bytes([1 + len(payload), code]) + payload
        check = 0
        for byte in body:
            check ^= byte
        self.write(bytes([STX]) + body + bytes([check, ETX]))

    def decode(self, command, payload):
        name = COMMANDS.get(command, "unbekannt")
        line = "Befehl 0x%02X %s" % (command, name)
        if command in (0x21, 0x23, 0x24) and len(payload) >= 4:
            line += " BetreiberNr=%d" % struct.unpack(">I", payload[0:4])[0]
        if command == 0x21 and len(payload) >= 62:
            water = payload[5] == 4
            number = payload[13:29].split(b"\0")[0].decode("ascii", "replace")
            ident, impulse, reading = struct.unpack(">HHI", payload[29:37])
            tariff = struct.unpack(">f", payload[45:49])[0]
            line += " AnlagenNr=%s ID=%d Impulse=%d Zaehlerstand=%.2f Tarif=%.4f Zeit=%s" % (
                number, ident, impulse, reading / (1000.0 if water else 100.0), tariff, self.time(payload[56:62]))
        if command == 0x23 and len(payload) >= 14:
            line += " Zeit=%s" % self.time(payload[8:14])
        print(line, flush=True)

    @staticmethod
    def time(data):
        return "%02d.%02d.%04d %02d:%02d:%02d" % (data[2], data[1], 2000 + data[0], data[3], data[4], data[5])

    def boot_loader(self):
        print("Bootloader bereit", flush=True)
        synced = False
        with open(self.image, "wb") as image:
            while True:
                first = self.read(1, 2.0 if synced else 10.0)
                if first is None:
                    print("Bootloader beendet", flush=True)
                    return
                if first[0] == 0x5A and not synced:
                    synced = True
                    self.write(b"\x5A")
                    select.select([], [], [], 0.5)
                    self.write(b"\x00" * 8)
                    continue
                rest = self.read(127, 2.0)
                if rest is None:
                    continue
                block = first + rest
                if self.wrong_crc > 0:
                    self.wrong_crc -= 1
                    self.write(struct.pack("<H", crc(block) ^ 0xFFFF))
                else:
                    self.write(struct.pack("<H", crc(block)))
                answer = self.read(1, 2.0)
                if answer == b"\xF0" and self.wrong_confirmation > 0:
                    self.wrong_confirmation -= 1
                    self.write(b"\x00")
                    print("Bestaetigung gestoert", flush=True)
                elif answer == b"\xF0":
                    image.write(block)
                    image.flush()
                    self.write(b"\xF0")
                    print("Block %d bestaetigt" % (image.tell() // 128), flush=True)

    def serve(self):
        print("Anlage bereit", flush=True)
        while True:
            start = self.read(1)
            if start[0] != STX:
                continue
            length = self.read(1)[0]
            body = self.read(length)
            check, end = self.read(2)
            value = length
            for byte in body:
                value ^= byte
            if value != check or end != ETX:
                print("Pruefsumme falsch", flush=True)
                self.reply(NAK)
                continue
            self.decode(body[0], body[1:])
            if body[0] == 0x20:
                self.reply(ACK, self.info)
            else:
                self.reply(ACK)
                if body[0] == 0x24:
                    self.boot_loader()


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("port")
    parser.add_argument("image")
    parser.add_argument("--geraetetyp", type=int, default=410)
    parser.add_argument("--firmware", type=float, default=3.2)
    parser.add_argument("--kernel", type=float, default=1.5)
    parser.add_argument("--betreibernr", type=int, default=1234567)
    parser.add_argument("--falsche-crc", type=int, default=0)
    parser.add_argument("--falsche-bestaetigung", type=int, default=0)
    args = parser.parse_args()
    Device(args.port, args.image, args.geraetetyp, args.firmware, args.kernel, args.betreibernr,
           args.falsche_crc, args.falsche_bestaetigung).serve()


if __name__ == "__main__":
    sys.exit(main())
