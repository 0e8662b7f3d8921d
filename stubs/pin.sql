-- Stand-in for the navigator's pin database (pin.sqlite): only the tables and columns that the program reads and writes.
CREATE TABLE category (id INTEGER PRIMARY KEY, name TEXT);
CREATE TABLE pin (id INTEGER PRIMARY KEY, label TEXT, note TEXT, cat INTEGER, lon REAL, lat REAL, scale INTEGER);
