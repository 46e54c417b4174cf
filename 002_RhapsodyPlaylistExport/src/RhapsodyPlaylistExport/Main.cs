/*
 * Reads playlists and library tracks from a SQLite database file named in the form, looks each
 * track up through the Spotify search manager, and writes an HTML report to the output folder. The
 * Export button drives the whole run synchronously. It expands path placeholders, then sizes the
 * progress bar from two count queries. GetAllPlaylists and GetTracksFromLibrary build RPlaylist
 * and RTrack lists, and ExportResults searches every track and writes playlists.html. Every query
 * opens its own connection from the current text of txtSourcedb, and each track's lookup result is
 * kept on its RTrack until the report is written.
 */
using ZallaRia.Spotify.Core;
using ZallaRia.Spotify.Entity;
using ZallaRia.Spotify.Manager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace RhapsodyPlaylistExport
{
    public partial class Main : Form
    {
        public Main()
        {
          
            InitializeComponent();
            // Selects the only item the designer adds; GetSpotifyHref compares album availability
            // against this selection.
            cbxCountryCode.SelectedItem = "US";
            // Expands the %appdata% and %desktop% placeholders in the designer's default texts, so
            // the boxes show real paths at start-up.
            ReplaceEnviornmentalFolderPathsForAllControls();
        }

        /// <summary>
        /// Unchecked is the state every RTrack starts in; GetSpotifyHref sets one of the other four
        /// values.
        /// </summary>
        public enum TrackStatus
        {
            Unchecked,
            UnavailableError,
            UnavailableNoRecord,
            UnavailableGeographical,
            Available
        }

        /// <summary>
        /// StatusDetail holds the Spotify Href when Status is Available and a message otherwise.
        /// SearchString stays null until GetSpotifyHref runs.
        /// </summary>
        public class RTrack
        {
            public string Artist { get; set; }
            public string TrackName { get; set; }
            public TrackStatus Status { get; set; }
            public string StatusDetail { get; set; }
            public string SearchString { get; set; }

            /// <summary>
            /// The track name comes first and the artist second, and both readers pass them in that
            /// order.
            /// </summary>
            public RTrack(string TrackName, string Artist)
            {
                this.Artist = Artist;
                this.TrackName = TrackName;
                this.Status = TrackStatus.Unchecked;
                this.StatusDetail = "";
            }
        }
        /// <summary>
        /// The library is wrapped as a playlist too, with "Library" as both its ID and its name.
        /// </summary>
        public class RPlaylist
        {
            public string Name { get; set; }
            public string ID { get; set; }
            public List<RTrack> Tracks { get; set; }

            public RPlaylist(string ID, string Name, List<RTrack> Tracks)
            {
                this.ID = ID;
                this.Name = Name;
                this.Tracks = Tracks;
            }
        }



        /// <summary>
        /// Builds a field-qualified query, for example artist "A" and track "B" give "artist:A
        /// track:B". It then marks the track Available with the Href of the first result whose
        /// album lists the selected country or "worldwide".
        /// </summary>
        private void GetSpotifyHref(RTrack rtrack)
        {
            TrackSearchResult tsr = null;
            try
            {
                rtrack.SearchString = string.Format("artist:{0} track:{1}", rtrack.Artist, rtrack.TrackName);
                tsr = SearchManager.Instance.SearchTrack(rtrack.SearchString, 1);
                if (tsr.Success)
                {

                    // Results are checked in the order returned, so the first matching track wins.
                    foreach (Track track in tsr.Tracks)
                    {

                        if (track.Album.Availability.Contains(cbxCountryCode.SelectedItem) || track.Album.Availability.Contains("worldwide"))
                        {
                            rtrack.StatusDetail = track.Href;
                            rtrack.Status = TrackStatus.Available;
                            return;
                        }
                    }
                    // Reached when the search succeeded but no result matched, including when it
                    // returned zero tracks, which reads as "0 tracks found".
                    rtrack.Status = TrackStatus.UnavailableGeographical;
                    rtrack.StatusDetail = string.Format("{0} tracks found, but none available in the specified territories", tsr.Tracks.Count);
                }
                else
                {
                    // An unsuccessful search result is reported as no record, not as an error.
                    rtrack.Status = TrackStatus.UnavailableNoRecord;
                    rtrack.StatusDetail = string.Format("No tracks found for this record.");
                }
            }
            catch (SpotifyCommunicationException sce)
            {
                // Catching here keeps one failed lookup from aborting the export; the message is
                // shown in the report instead.
                rtrack.Status = TrackStatus.UnavailableError;
                rtrack.StatusDetail = (sce.Message);
            }
            catch (Exception ex)
            {
                rtrack.Status = TrackStatus.UnavailableError;
                rtrack.StatusDetail = (ex.Message);
            }
        }

        /// <summary>
        /// Creates the output folder if needed, then searches and writes one playlist at a time.
        /// Each playlist's lookups finish before its block is written, and FileMode.Create
        /// overwrites an existing playlists.html.
        /// </summary>
        private void ExportResults(List<RPlaylist> playlists)
        {
            if (!Directory.Exists(txtOutputDirectory.Text))
            {
                Directory.CreateDirectory(txtOutputDirectory.Text);
            }
            // Sets the process-wide working directory so the relative file name below lands in the
            // output folder; later relative paths in the process resolve there too.
            System.IO.Directory.SetCurrentDirectory(txtOutputDirectory.Text);

            using (var fs = new FileStream(string.Format("{0}.html", "playlists"), FileMode.Create))
            using (var sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
            {
                sw.WriteLine("<!doctype html><html lang=en><head><meta charset=utf=8><title></title></head><body>");

                sw.WriteLine("<style>.playlist{margin:5px;padding:5px;border:solid 1px black;width:580px;margin-left:auto;margin-right:auto;padding-left:40px;}.trackwrapper{position:absolute;margin-left:-35px;margin-top:10px;width:32px;background-repeat:no-repeat;background-image: url(data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAQxJREFUeNpiYBgFo2AUUB80APF/KE0QMNHQIfbEKGLB4npKfQ8DDkAcAMQbSDHgP4UYOQpA+D0QG5ASAo1UjgYBIN4PxI5AfIHeifA/MSGBHgIOFFp+AEuIygNxAjQkDIH4AT3TAMxDCVD+fkIhcIBG0bIAiPWBuACIFQiFAjXTAHKUGmARo2lBhA4uEJMI91NoiSMeOQUo/YGWuQAfSICmsQv4HOBIQwf4A3EirQxXgIYeCPfjSIQC1CyILkDj0gBqITH6PlCrMmpAylbvCagl6DBGMnIBLJ2sh1a3uACosFGkZb4mFFIBtC5Y1uOxPIEeJRu2NLCf1LKEkQoOcUCK8wcMo2AUkAgAAgwA2Fd4noBEx3sAAAAASUVORK5CYII=);}");
                // Track link lists are 32 by 32 pixels with opacity 0, so they sit invisibly over
                // the wrapper's background image.
                sw.WriteLine(".tracks{width:32px;height:32px;opacity:0;overflow:hidden;}</style>");
                // selectAll selects an element's contents, using document.selection where it
                // exists and the Range API otherwise, so hovering the image selects all links for
                // copying.
                sw.WriteLine(@"<script type=""text/javascript"">function selectAll(id){if (document.selection){var div = document.body.createTextRange();div.moveToElementText(id);div.select();}else{var div = document.createRange();div.setStartBefore(id);div.setEndAfter(id) ;window.getSelection().addRange(div);}} </script>");

                foreach (RPlaylist playlist in playlists)
                {
                    foreach (RTrack rt in playlist.Tracks)
                    {
                        // One progress step per searched track; the maximum was set to the summed
                        // counts in GetAllTracks.
                        GetSpotifyHref(rt); pbrTracks.Increment(1);
                    }
                    sw.WriteLine(string.Format(@"<div class=""playlist"">"));
                    // The hidden link block is only written when at least one track is Available;
                    // its id is the HTML-encoded playlist name.
                    if (playlist.Tracks.Where<RTrack>(t => t.Status == TrackStatus.Available).Count() > 0)
                        { sw.WriteLine(string.Format(@"<div class=""trackwrapper""><div id=""{0}"" onmouseover=""selectAll(this)"" class=""tracks"" >", WebUtility.HtmlEncode(playlist.Name)));
                        foreach (RTrack rt in playlist.Tracks.Where<RTrack>(t => t.Status == TrackStatus.Available))
                        {
                            // For available tracks StatusDetail is the Href, used as both the link
                            // target and its text.
                            sw.WriteLine(string.Format(@"<a href=""{0}"">{0}</a><br />", WebUtility.HtmlEncode(rt.StatusDetail)));
                        }
                        sw.WriteLine(@"</div></div>");
                    }
                    sw.WriteLine(string.Format(@"<strong>{0}</strong><br />", WebUtility.HtmlEncode(playlist.Name))); 
                    // These two counts always add up to the playlist's track total, since every
                    // status other than Available counts as unavailable.
                    sw.WriteLine(string.Format(@"Tracks Converted:{0}<br />", playlist.Tracks.Where<RTrack>(t => t.Status == TrackStatus.Available).Count()));
                    sw.WriteLine(string.Format(@"Tracks Unavailable:{0}<br />", playlist.Tracks.Where<RTrack>(t => t.Status != TrackStatus.Available).Count()));
                    if (playlist.Tracks.Where<RTrack>(t => t.Status != TrackStatus.Available).Count() > 0)
                    {
                        sw.WriteLine(string.Format(@"<div class=""badtracks"">"));
                        foreach (RTrack rt in playlist.Tracks.Where<RTrack>(t => t.Status != TrackStatus.Available))
                        {
                            // Each unavailable track links to a search for its query string, which
                            // is URI-escaped and then HTML-encoded for the attribute; a null
                            // SearchString becomes empty.
                            sw.WriteLine(string.Format(@"<a href=""http://ws.spotify.com/search/1/track?q={3}&page=1"">{0}-{1}</a>:<i>{2}</i><br />", WebUtility.HtmlEncode(rt.Artist), WebUtility.HtmlEncode(rt.TrackName), WebUtility.HtmlEncode(rt.StatusDetail), WebUtility.HtmlEncode(Uri.EscapeDataString(rt.SearchString ?? string.Empty))));
                        }
                        sw.WriteLine(@"</div>");
                    }
                    sw.WriteLine(@"</div>");
                }
                sw.WriteLine("This product uses a SPOTIFY API but is not endorsed, certified or otherwise approved in any way by Spotify. Spotify is the registered trade mark of the Spotify Group.");
                sw.WriteLine("</body></html>");
            }
        }

        /// <summary>
        /// The filter offers the database file name or any file, and CheckFileExists rejects names
        /// that do not exist.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Rhapsody Databases (local3.seb)|local3.seb|All Files (*.*)|*.*";
                openFileDialog.CheckFileExists = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    txtSourcedb.Text = openFileDialog.FileName;
                }
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog openFolderDialog = new FolderBrowserDialog())
            {
                if (openFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    txtOutputDirectory.Text = openFolderDialog.SelectedPath.ToString();
                }
            }
        }

        /// <summary>
        /// Placeholders are expanded again in case the user typed them. Database or file errors are
        /// not caught here, so "Complete." is only shown after a full run.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            ReplaceEnviornmentalFolderPathsForAllControls();

            GetAllTracks();
            lblTracks.Text = "Complete.";
        }
        private void ReplaceEnviornmentalFolderPathsForAllControls()
        {
            txtSourcedb.Text = ReplaceEnviornmentalFolderPaths(txtSourcedb.Text);
            txtOutputDirectory.Text = ReplaceEnviornmentalFolderPaths(txtOutputDirectory.Text);
        }
        private string ReplaceEnviornmentalFolderPaths(string input)
        {
            // String.Replace is case-sensitive, so only the lowercase placeholders are expanded.
            return input.Replace("%appdata%", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).Replace("%desktop%", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        private string GetConnectionString()
        {
            // FailIfMissing makes Open throw for an absent file instead of creating an empty
            // database; the path is inserted as typed.
            return string.Format("Data Source={0};FailIfMissing=true;", txtSourcedb.Text);
        }

        private int GetLibraryTrackCount()
        {
            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT COUNT(TRACK_NAME) FROM TRACK WHERE In_Library = 1";
                conn.Open();
                // COUNT returns a single integer value, parsed through its string form.
                return int.Parse(cmd.ExecuteScalar().ToString());
            }
        }
        private int GetPlaylistTrackCount()
        {
            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // Counts join rows, so a track in two playlists counts twice, matching how many
                // RTracks the playlist readers create.
                cmd.CommandText = "SELECT COUNT(TRACK_NAME) FROM TRACK  INNER JOIN Playlist_Track ON Playlist_Track.Track_ID = Track.Track_ID";
                conn.Open();
                return int.Parse(cmd.ExecuteScalar().ToString());
            }
        }

        /// <summary>
        /// Runs one playlist query and, for each row, opens a second connection through
        /// GetTracksFromPlaylist while this reader is still open.
        /// </summary>
        private List<RPlaylist> GetAllPlaylists()
        {
            List<RPlaylist> playlists = new List<RPlaylist>();
            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = "SELECT Playlist_ID, Playlist_NAME FROM Playlist";
                conn.Open();
                using (SQLiteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    string pid = r["Playlist_ID"].ToString();
                    string pname = r["Playlist_Name"].ToString();
                    List<RTrack> tracks = GetTracksFromPlaylist(pid);
                    playlists.Add(new RPlaylist(pid, pname, tracks));
                    Console.WriteLine(string.Format("{0},{1}", pid, pname));
                }
            }
            return playlists;
        }


        private void GetAllTracks()
        {
            // The total covers playlist entries plus library tracks, which is exactly how many
            // times ExportResults increments the bar.
            int TotalTrackCount = GetPlaylistTrackCount() + GetLibraryTrackCount();
            pbrTracks.Maximum = TotalTrackCount;
            lblTracks.Text = string.Format("Tracks ({0})", TotalTrackCount);
            // Refresh repaints the label at once, because the rest of the run happens inside the
            // same click handler.
            lblTracks.Refresh();
            List<RPlaylist> playlists = GetAllPlaylists();
            // The library is appended last, so it appears at the end of the report.
            RPlaylist lib = new RPlaylist("Library", "Library", GetTracksFromLibrary());
            playlists.Add(lib);
            ExportResults(playlists);
        }

        private List<RTrack> GetTracksFromPlaylist(string id)
        {
            List<RTrack> tracks = new List<RTrack>();

            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // The playlist filter is part of the inner join condition, which for an inner join
                // selects the same rows as a WHERE clause.
                cmd.CommandText = @"SELECT ARTIST_NAME, TRACK_NAME FROM TRACK  INNER JOIN Playlist_Track ON Playlist_Track.Track_ID = Track.Track_ID AND Playlist_ID = @id";
                // The ID is bound as a parameter rather than inserted into the SQL text.
                cmd.Parameters.AddWithValue("@id", id);
                conn.Open();
                using (SQLiteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    string Artist = r["ARTIST_NAME"].ToString();
                    string TrackName = r["TRACK_NAME"].ToString();
                    tracks.Add(new RTrack(TrackName, Artist));
                }
            }
            return tracks;
        }

        private List<RTrack> GetTracksFromLibrary()
        {
            List<RTrack> tracks = new List<RTrack>();

            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
            using (SQLiteCommand cmd = conn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                // Uses the same In_Library filter as GetLibraryTrackCount, so the progress total
                // matches the tracks read here.
                cmd.CommandText = @"SELECT ARTIST_NAME, TRACK_NAME FROM TRACK WHERE In_Library = 1 ";
                conn.Open();
                using (SQLiteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    string Artist = r["ARTIST_NAME"].ToString();
                    string TrackName = r["TRACK_NAME"].ToString();
                    tracks.Add(new RTrack(TrackName, Artist));
                }
            }
            return tracks;
        }
    }
}
