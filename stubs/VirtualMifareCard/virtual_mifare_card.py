#!/usr/bin/env python3
"""Stand-in for a Mifare Classic 1K card on the Omnikey 5x22 reader (a device, not rebuilt).

It connects to Debian's virtual reader vpcd (localhost:35963) and plays the card from an image
file of the same format as the MifareCardRW stand-in's: 64 blocks of 16 bytes, block 0 the serial
number, each sector trailer holding key A, access bits and key B. The card lies on the reader
while the file exists. It answers the storage-card commands of PC/SC part 3 that Form_Omnikey
sends: load key (FF 82), authenticate (FF 86), read binary (FF B0), update binary (FF D6).
A read or write needs a successful authentication of that sector; block 0 is read-only; key A
reads as zeros, as on a real card.

    python3 stubs/VirtualMifareCard/virtual_mifare_card.py /tmp/karte.bin
    python3 stubs/VirtualMifareCard/virtual_mifare_card.py --create /tmp/karte.bin
"""
import argparse
import os
import socket
import struct
import sys
import time

ATR = bytes.fromhex("3B8F8001804F0CA000000306030001000000006A")
OK, AUTH_FAILED, NOT_ALLOWED, WRONG = b"\x90\x00", b"\x63\x00", b"\x69\x82", b"\x6A\x81"


def create(path, serial=b"\x11\x12\x13\x14"):
    image = bytearray(1024)
    image[0:4] = serial
    for trailer in range(3, 64, 4):
        image[trailer * 16:trailer * 16 + 16] = b"\xFF" * 6 + b"\xFF\x07\x80\x69" + b"\xFF" * 6
    with open(path, "wb") as card:
        card.write(image)


class Card:
    def __init__(self, path):
        self.path = path
        self.key = None
        self.sector = None

    def image(self):
        with open(self.path, "rb") as card:
            return bytearray(card.read())

    def apdu(self, command):
        if len(command) < 5 or command[0] != 0xFF:
            return WRONG
        ins, block, length, data = command[1], command[3], command[4], command[5:]
        if ins == 0x82 and length == 6 and len(data) == 6:
            self.key = bytes(data)
            return OK
        if ins == 0x86 and len(data) >= 5:
            block, key_type = data[2], data[3]
            trailer = self.image()[(block // 4 * 4 + 3) * 16:][:16]
            stored = trailer[0:6] if key_type == 0x60 else trailer[10:16]
            self.sector = block // 4 if self.key == bytes(stored) else None
            return OK if self.sector is not None else AUTH_FAILED
        if block >= 64 or self.sector != block // 4:
            return NOT_ALLOWED
        if ins == 0xB0:
            data = self.image()[block * 16:block * 16 + 16]
            if block % 4 == 3:
                data[0:6] = b"\x00" * 6
            return bytes(data[:length or 16]) + OK
        if ins == 0xD6 and len(data) == 16:
            if block == 0:
                return NOT_ALLOWED
            image = self.image()
            image[block * 16:block * 16 + 16] = data
            with open(self.path, "r+b") as card:
                card.write(image)
            return OK
        return WRONG


def receive(connection, count):
    data = b""
    while len(data) < count:
        chunk = connection.recv(count - len(data))
        if not chunk:
            raise ConnectionError("vpcd closed the connection")
        data += chunk
    return data


def serve(path, host, port):
    """Lies on the reader while the image exists: one vpcd connection per time on the reader."""
    while True:
        while not os.path.exists(path):
            time.sleep(0.1)
        card = Card(path)
        try:
            connection = socket.create_connection((host, port))
        except OSError:
            time.sleep(0.5)
            continue
        connection.settimeout(0.2)
        print("Karte aufgelegt", flush=True)
        try:
            while os.path.exists(path):
                try:
                    length = struct.unpack(">H", receive(connection, 2))[0]
                except socket.timeout:
                    continue
                connection.settimeout(None)
                message = receive(connection, length)
                connection.settimeout(0.2)
                if length == 1:
                    if message[0] == 0x04:
                        connection.sendall(struct.pack(">H", len(ATR)) + ATR)
                    else:
                        card.key = card.sector = None
                    continue
                answer = card.apdu(message)
                connection.sendall(struct.pack(">H", len(answer)) + answer)
        except (ConnectionError, OSError):
            time.sleep(0.5)
        connection.close()
        print("Karte entfernt", flush=True)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("image")
    parser.add_argument("--create", action="store_true", help="write a blank card image and end")
    parser.add_argument("--host", default="localhost")
    parser.add_argument("--port", type=int, default=0x8C7B)
    args = parser.parse_args()
    if args.create:
        create(args.image)
        return 0
    serve(args.image, args.host, args.port)
    return 0


if __name__ == "__main__":
    sys.exit(main())
