/*
 * Reads playlists and tracks from a SQLite database through a stored connection string, opening
 * and disposing of a new connection for every query. GetAllPlaylists keeps its reader open while
 * calling GetTracksFromPlaylist for each row, so two connections are open at once during that
 * loop. Tracks come back as RhapsodyTrack objects in the Unchecked state, with only artist and
 * name set. The two count methods supply the total used for progress.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;


namespace Rhapsody2Spotify.Lib
{
    public class RhapsodyDB
    {
        private string _cs;
        public RhapsodyDB(string connectionString)
        {
            _cs = connectionString;
        }
        /// <summary>
        /// Counts TRACK rows flagged In_Library = 1 whose TRACK_NAME is not null, since COUNT of a
        /// column skips nulls.
        /// </summary>
        public int GetLibraryTrackCount()
        {
            using (var conn = new SQLiteConnection(_cs))
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT COUNT(TRACK_NAME) FROM TRACK WHERE In_Library = 1";

                conn.Open();
                return int.Parse(cmd.ExecuteScalar().ToString());

            }

        }

        /// <summary>
        /// Counts one row per playlist membership, so a track that sits in two playlists adds 2.
        /// </summary>
        public int GetPlaylistTrackCount()
        {
            using (var conn = new SQLiteConnection(_cs))
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT COUNT(TRACK_NAME) FROM TRACK 
 INNER JOIN Playlist_Track ON Playlist_Track.Track_ID = Track.Track_ID";

                conn.Open();
                return int.Parse(cmd.ExecuteScalar().ToString());

            }
        }
        /// <summary>
        /// Loads each playlist's tracks eagerly inside the read loop and echoes each id,name pair
        /// to the console.
        /// </summary>
        public List<RPlaylist> GetAllPlaylists()
        {
            var list = new List<RPlaylist>();

            using (var conn = new SQLiteConnection(_cs))
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT Playlist_ID, Playlist_NAME FROM Playlist";

                conn.Open();
                using (var rdr = cmd.ExecuteReader())
                while (rdr.Read())
                {
                    // The id stays a string and is passed back as the @id parameter of the track
                    // query.
                    string id = rdr["Playlist_ID"].ToString();
                    string name = rdr["Playlist_Name"].ToString();
                    var tracks = GetTracksFromPlaylist(id);
                    list.Add(new RPlaylist(id, name, tracks));
                    Console.WriteLine(String.Format("{0},{1}", id, name));

                }
            }
            return list;
        }
        /// <summary>
        /// The playlist filter sits in the inner join condition, where it limits rows just as a
        /// WHERE clause would. The id is bound as a parameter rather than spliced into the SQL, and
        /// no ORDER BY is given.
        /// </summary>
        public List<RhapsodyTrack> GetTracksFromPlaylist(string id)
        {
            var list = new List<RhapsodyTrack>();

            using (var conn = new SQLiteConnection(_cs))
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT ARTIST_NAME, TRACK_NAME FROM TRACK 
 INNER JOIN Playlist_Track ON Playlist_Track.Track_ID = Track.Track_ID AND Playlist_ID = @id";

                cmd.Parameters.AddWithValue("@id", id);
                conn.Open();
                using (var rdr = cmd.ExecuteReader())
                while (rdr.Read())
                {
                    string artist = rdr["ARTIST_NAME"].ToString();
                    string track = rdr["TRACK_NAME"].ToString();
                    // The constructor takes the name first and then the artist, the reverse of the
                    // column order read above.
                    list.Add(new RhapsodyTrack(track, artist));


                }
            }
            return list;
        }

        /// <summary>
        /// Same row shape as the playlist query but filtered on In_Library = 1; the converter wraps
        /// this list as the Library playlist.
        /// </summary>
        public List<RhapsodyTrack> GetTracksFromLibrary()
        {
            var list = new List<RhapsodyTrack>();

            using (var conn = new SQLiteConnection(_cs))
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = @"SELECT ARTIST_NAME, TRACK_NAME FROM TRACK WHERE In_Library = 1 ";


                conn.Open();
                using (var rdr = cmd.ExecuteReader())
                while (rdr.Read())
                {
                    string artist = rdr["ARTIST_NAME"].ToString();
                    string track = rdr["TRACK_NAME"].ToString();
                    list.Add(new RhapsodyTrack(track, artist));


                }
            }
            return list;
        }



    }
}
