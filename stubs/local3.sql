-- Stand-in for the Rhapsody desktop client's local database (local3.seb): only the tables and
-- columns that the exporter reads, with a few sample rows. Make it with:
--   sqlite3 local3.seb < stubs/local3.sql
CREATE TABLE TRACK (Track_ID INTEGER PRIMARY KEY, TRACK_NAME TEXT, ARTIST_NAME TEXT, In_Library INTEGER);
CREATE TABLE Playlist (Playlist_ID INTEGER PRIMARY KEY, Playlist_NAME TEXT);
CREATE TABLE Playlist_Track (Playlist_ID INTEGER, Track_ID INTEGER);

INSERT INTO TRACK VALUES (1, 'Lantern Bay', 'The Harbour Lights', 1);
INSERT INTO TRACK VALUES (2, 'Folded Water', 'Mira Castell', 1);
INSERT INTO TRACK VALUES (3, 'Static Lines', 'Northbound Static', 0);
INSERT INTO TRACK VALUES (4, 'Quiet Machines', 'Ada Quill', 1);
INSERT INTO TRACK VALUES (5, 'Harbour Encore', 'The Harbour Lights', 0);
INSERT INTO TRACK VALUES (6, 'Glass Orchard', 'Vera Lune', 1);

INSERT INTO Playlist VALUES (1, 'Road Trip');
INSERT INTO Playlist VALUES (2, 'Late Night');

INSERT INTO Playlist_Track VALUES (1, 1);
INSERT INTO Playlist_Track VALUES (1, 2);
INSERT INTO Playlist_Track VALUES (1, 3);
INSERT INTO Playlist_Track VALUES (2, 4);
INSERT INTO Playlist_Track VALUES (2, 5);
INSERT INTO Playlist_Track VALUES (2, 6);
