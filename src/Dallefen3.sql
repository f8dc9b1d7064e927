-- Schema of Dallefen3.mdb, the database that the first start opens beside the program.
-- The build makes it a SQLite file for the Jet stand-in (stubs/OleDb). SINGLE columns read back
-- as Single, BIT as Yes/No; INTEGER PRIMARY KEY AUTOINCREMENT is the AutoNumber.
CREATE TABLE PM_Anlagen (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    AnlagenNr VARCHAR(16),
    Standort VARCHAR(50),
    Typ VARCHAR(6),
    ZweiTarif BIT DEFAULT 0,
    Impulswertigkeit SMALLINT,
    ZStand1 SINGLE,
    ZStand2 SINGLE,
    Tarif1 SINGLE,
    Tarif2 SINGLE,
    Grundkosten SINGLE
);
CREATE TABLE PM_KundenKarten (
    KundenKartenID INTEGER PRIMARY KEY AUTOINCREMENT,
    BetreiberNr INTEGER,
    Guthaben SINGLE,
    Reserve SINGLE,
    MWSt SINGLE,
    Waehrung VARCHAR(3),
    Datum DATE DEFAULT (date('now', 'localtime')),
    Uhrzeit VARCHAR(8) DEFAULT (time('now', 'localtime')),
    Benutzer VARCHAR(50),
    Memorandum VARCHAR(255),
    Storno TINYINT NOT NULL DEFAULT 0,
    Schiffskennzeichen VARCHAR(16)
);
CREATE TABLE PM_Einstellungen (
    MWSt SINGLE,
    Land VARCHAR(3),
    SK_Eingabe TINYINT DEFAULT 0
);
INSERT INTO PM_Einstellungen (MWSt, Land, SK_Eingabe) VALUES (19, 'D', 0);
CREATE TABLE PM_Benutzer (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName VARCHAR(50),
    Pwd VARCHAR(50),
    Role VARCHAR(50)
);
CREATE TABLE PM_Rolle (
    RoleID INTEGER PRIMARY KEY AUTOINCREMENT,
    RoleName VARCHAR(50),
    USER_RIGHTS INTEGER
);
