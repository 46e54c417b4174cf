/*
 * Reads playlists and library tracks from the SQLite database, searches Spotify for each track,
 * and writes one HTML report, playlists.html, into an output directory. Execute builds the list of
 * playlists, adding a synthetic "Library" playlist at the end, and hands it to ExportResults.
 * ExportResults calls GetSpotifyHref for each track, which sets the track's Status and
 * StatusDetail in place. It raises TrackProccessed after each lookup, so callers can track
 * progress against TrackCount. Lookups and writing are interleaved: a playlist's tracks are all
 * resolved before its block is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZallaRia.Spotify.Manager;
using ZallaRia.Spotify.Core;
using System.Text.RegularExpressions;
using ZallaRia.Spotify.Entity;
using System.IO;
using System.Web;

namespace Rhapsody2Spotify.Lib
{
    public class Rhapsody2SpotifyConverter
    {
        private readonly RhapsodyDB _rhapsodyDB;
        /// <summary>
        /// Compared with each album's Availability; a match, or "worldwide", marks the track
        /// available.
        /// </summary>
        private readonly string _countryCode;
        /// <summary>
        /// Sums two separate queries, each opening its own connection on every read. A track in
        /// several playlists counts once per playlist, and library tracks add to that even if they
        /// also appear in a playlist.
        /// </summary>
        public int TrackCount { get { return _rhapsodyDB.GetPlaylistTrackCount() + _rhapsodyDB.GetLibraryTrackCount(); } }


       
        /// <summary>
        /// Raised once per track after its lookup, whatever the outcome, including lookups that
        /// threw.
        /// </summary>
        public event EventHandler TrackProccessed;
       
        /// <summary>
        /// Skips raising when no handler is attached.
        /// </summary>
        protected virtual void OnTrackProccessed()
        {
            if (TrackProccessed != null)
                TrackProccessed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only stores settings; RhapsodyDB opens a new connection per query, so nothing touches
        /// the database here.
        /// </summary>
        public Rhapsody2SpotifyConverter(string connectionString, string countryCode)
        {
            _rhapsodyDB = new RhapsodyDB(connectionString);
            _countryCode = countryCode;
        }

        public void Execute(string outputDirectory)
        {
            var playlists = _rhapsodyDB.GetAllPlaylists();
            // The library uses "Library" as both id and name and is added last, so it appears
            // after every real playlist in the report.
            var library = new RPlaylist("Library", "Library", _rhapsodyDB.GetTracksFromLibrary());
            playlists.Add(library);

            ExportResults(playlists, outputDirectory);

           
        }


        /// <summary>
        /// Resolves one track against the first result page, checking results in returned order so
        /// the first track whose album is available in the territory wins; the outcome is written
        /// onto the track rather than returned.
        /// </summary>
        private void GetSpotifyHref(RhapsodyTrack rtrack)
        {
            TrackSearchResult rs = null;
            try
            {
                // Stored on the track before the search runs, so the report can link to the same
                // query even when the search throws.
                rtrack.SearchString = String.Format("artist:{0} track:{1}", rtrack.Artist, rtrack.TrackName);
                rs = SearchManager.Instance.SearchTrack(rtrack.SearchString, 1);
            

                if (rs.Success)
                {
                    foreach (Track t in rs.Tracks)
                    {
                        if (t.Album.Availability.Contains(_countryCode) || t.Album.Availability.Contains("worldwide"))
                        {
                            rtrack.StatusDetail = t.Href;
                            rtrack.Status = TrackStatus.Available;
                            return;
                        }

                    }
                    // Reached only when results came back but none passed the territory check; for
                    // example, three unmatched results give "3 tracks found, but none available in
                    // the specified territories".
                    rtrack.Status = TrackStatus.UnavailableGeographical;
                    rtrack.StatusDetail = String.Format("{0} tracks found, but none available in the specified territories", rs.Tracks.Count);

                }
                else
                {
                    // An unsuccessful search is recorded as "no record" rather than as an error.
                    rtrack.Status = TrackStatus.UnavailableNoRecord;
                    rtrack.StatusDetail = String.Format("No tracks found for this record.");
                }
            }
            catch (SpotifyCommunicationException exe)
            {
                rtrack.Status = TrackStatus.UnavailableError;
                rtrack.StatusDetail = exe.Message;
            }
            catch (Exception ex)
            {
                rtrack.Status = TrackStatus.UnavailableError;
                rtrack.StatusDetail = ex.Message;
            }

        }

        /// <summary>
        /// Creates the directory if needed and makes it the process-wide current directory, so the
        /// relative file name lands there; that change stays in effect after the method returns.
        /// </summary>
        private void ExportResults(List<RPlaylist> playlists, string outputDirectory)
        {
            if (!Directory.Exists(outputDirectory))
                Directory.CreateDirectory(outputDirectory);
            
            Directory.SetCurrentDirectory(outputDirectory);
            // FileMode.Create overwrites any existing report of the same name.
            using (var fs = new FileStream(String.Format("{0}.html", "playlists"), FileMode.Create))
            using (var sw = new StreamWriter(fs, Encoding.UTF8))
            {
                sw.WriteLine("<!doctype html><html lang=en><head><meta charset=utf=8><title></title></head><body>");
                // trackwrapper places a 32px icon to the left of each playlist block.
                sw.WriteLine(@"<style>.playlist{margin:5px;padding:5px;border:solid 1px black;width:580px;margin-left:auto;margin-right:auto;padding-left:40px;}.trackwrapper{position:absolute;margin-left:-35px;margin-top:10px;width:32px;background-repeat:no-repeat;background-image: url(data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAQxJREFUeNpiYBgFo2AUUB80APF/KE0QMNHQIfbEKGLB4npKfQ8DDkAcAMQbSDHgP4UYOQpA+D0QG5ASAo1UjgYBIN4PxI5AfIHeifA/MSGBHgIOFFp+AEuIygNxAjQkDIH4AT3TAMxDCVD+fkIhcIBG0bIAiPWBuACIFQiFAjXTAHKUGmARo2lBhA4uEJMI91NoiSMeOQUo/YGWuQAfSICmsQv4HOBIQwf4A3EirQxXgIYeCPfjSIQC1CyILkDj0gBqITH6PlCrMmpAylbvCagl6DBGMnIBLJ2sh1a3uACosFGkZb4mFFIBtC5Y1uOxPIEeJRu2NLCf1LKEkQoOcUCK8wcMo2AUkAgAAgwA2Fd4noBEx3sAAAAASUVORK5CYII=);}");
                // .tracks is a 32px box with zero opacity and hidden overflow, so the link list
                // sits unseen under the icon but can still be selected.
                sw.WriteLine(@".tracks{width:32px;height:32px;opacity:0;overflow:hidden;}</style>");
                // selectAll selects the whole element, using document.selection where it exists
                // and a DOM range otherwise.
                sw.WriteLine(@"<script type=""text/javascript"">function selectAll(id){if (document.selection){var div = document.body.createTextRange();div.moveToElementText(id);div.select();}else{var div = document.createRange();div.setStartBefore(id);div.setEndAfter(id) ;window.getSelection().addRange(div);}} </script>");
                foreach (var playlist in playlists)
                {
                    // Every track in this playlist is looked up before any of its HTML is written,
                    // because the link list and counts below read the statuses set here.
                    foreach (var track in playlist.Tracks)
                    {
                        GetSpotifyHref(track);
                        OnTrackProccessed();
                    }
                    sw.WriteLine(String.Format("<div class=\"playlist\">"));
                    // The hidden link block is written only when at least one track is available.
                    if (playlist.Tracks.Where(t => t.Status == TrackStatus.Available).Count() > 0)
                    {
                        // The playlist name is HTML-encoded as the element id; the hover handler
                        // selects this block so the links can be copied together.
                        sw.WriteLine(String.Format("<div class=\"trackwrapper\"><div id=\"{0}\" onmouseover=\"selectAll(this)\" class=\"tracks\" >", HttpUtility.HtmlEncode(playlist.Name)));
                        foreach (var track in playlist.Tracks.Where(t => t.Status == TrackStatus.Available))
                        {
                            // For available tracks StatusDetail holds the Spotify href, which
                            // serves as both the link target and the link text.
                            sw.WriteLine(String.Format("<a href=\"{0}\">{0}</a><br />", HttpUtility.HtmlEncode(track.StatusDetail)));
                        }
                        sw.WriteLine("</div></div>");
                    }
                    sw.WriteLine(String.Format("<strong>{0}</strong><br />", HttpUtility.HtmlEncode(playlist.Name)));
                    // Together with the next line this splits the playlist in two. Any status
                    // other than Available, including Unchecked, counts as unavailable, so ten
                    // tracks with seven found show 7 and 3.
                    sw.WriteLine(string.Format("Tracks Converted:{0}<br />",playlist.Tracks.Where(t =>t.Status == TrackStatus.Available).Count()));
                    sw.WriteLine(String.Format("Tracks Unavailable:{0}<br />", playlist.Tracks.Where(t => t.Status != TrackStatus.Available).Count()));
                    if (playlist.Tracks.Where(t => t.Status != TrackStatus.Available).Count() > 0)
                    {
                        sw.WriteLine(String.Format("<div class=\"badtracks\">"));
                        foreach (var track in playlist.Tracks.Where(t => t.Status != TrackStatus.Available))
                        {
                            // Artist, name and detail are HTML-encoded; the search string is
                            // URL-encoded for the query.
                            sw.WriteLine(String.Format("<a href=\"http://ws.spotify.com/search/1/track?q={3}&page=1\">{0}-{1}</a>:<i>{2}</i><br />", HttpUtility.HtmlEncode(track.Artist), HttpUtility.HtmlEncode(track.TrackName), HttpUtility.HtmlEncode(track.StatusDetail), HttpUtility.UrlEncode(track.SearchString)));
                        }
                        sw.WriteLine("</div>");
                    }
                    sw.WriteLine("</div>");

                }
                
                // Written once, after all playlists, just before the body closes.
                sw.WriteLine("This product uses a SPOTIFY API but is not endorsed, certified or otherwise approved in any way by Spotify. Spotify is the registered trade mark of the Spotify Group.");

                sw.WriteLine("</body></html>");
            }
        }

    }
}
