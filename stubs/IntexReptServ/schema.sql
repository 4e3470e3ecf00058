-- The tables that WGGINV's SQL reads, with the columns it names, for the report server's stand-in:
-- WBBEW, the movements of rolls (booking date YYYYMMDD, movement code, length in mm),
-- and WBBST, the rolls in stock (length in mm). WAKZ 'R' marks rolls.
CREATE TABLE WBBEW (WBEWSTKNR TEXT, WBEWWAKZ TEXT, WBEWART TEXT, WBEWFARBE TEXT, WBEWVAR TEXT,
    WBEWLO TEXT, WBEWBUCHDAT NUMERIC, WBEWBS TEXT, WBEWMTR NUMERIC, WBEWBELEG TEXT);
CREATE TABLE WBBST (WBBSTKNR TEXT, WBBWAKZ TEXT, WBBART TEXT, WBBFARBE TEXT, WBBVAR TEXT,
    WBBLO TEXT, WBBDPART TEXT, WBBSSTKLG NUMERIC);
