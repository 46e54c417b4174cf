/*
 * Runs a command-line demo of the Spotify client: the arguments become one query that is sent to
 * the artist, album and track searches in turn, and each search's total and hits are printed. For
 * each search that succeeded, the first hit's Href is passed to the matching lookup and its nested
 * items are printed. Artist lookups ask for album detail and album lookups for track detail. A
 * failed web call ends the run with exit code 1 instead of an unhandled exception.
 */
using System;
using System.Linq;
using ZallaRia.Spotify.Core;
using ZallaRia.Spotify.Manager;

namespace ZallaRia.Spotify.Example
{
    /// <summary>
    /// Searches artists, albums and tracks for the query on the command line, then looks up the
    /// first of each.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Joining with spaces lets an unquoted multi-word query such as artist:Ada Quill reach
            // the service as one string.
            string query = String.Join(" ", args);
            try
            {
                // A null page is sent as page=1, as SearchTests shows.
                ArtistSearchResult artists = SearchManager.Instance.SearchArtist(query, null);
                Console.WriteLine(String.Format("Artists: {0}", artists.TotalResults));
                foreach (var artist in artists.Artists)
                {
                    Console.WriteLine(String.Format("  {0} ({1})", artist.Name, artist.Href));
                }
                AlbumSearchResult albums = SearchManager.Instance.SearchAlbum(query, null);
                Console.WriteLine(String.Format("Albums: {0}", albums.TotalResults));
                foreach (var album in albums.Albums)
                {
                    Console.WriteLine(String.Format("  {0} - {1} ({2}) [{3}]", album.Artist.Name, album.Name, album.Href, String.Join(" ", album.Availability)));
                }
                TrackSearchResult tracks = SearchManager.Instance.SearchTrack(query, null);
                Console.WriteLine(String.Format("Tracks: {0}", tracks.TotalResults));
                foreach (var track in tracks.Tracks)
                {
                    Console.WriteLine(String.Format("  {0} - {1} ({2})", String.Join(", ", track.Artists.Select(a => a.Name)), track.Name, track.Href));
                }

                // SearchTests shows Success is false, with an empty list, when the reply reports
                // zero results or leaves the count empty. In those cases this block and its
                // Artists[0] read are skipped; the album and track blocks below work the same way.
                if (artists.Success)
                {
                    ArtistLookup artist = LookupManager.Instance.LookupArtist(artists.Artists[0].Href, ArtistLookupExtras.AlbumDetail);
                    Console.WriteLine(String.Format("Artist {0}, albums:", artist.Artist.Name));
                    foreach (var album in artist.Artist.Albums)
                    {
                        Console.WriteLine(String.Format("  {0} ({1})", album.Name, album.Released));
                    }
                }
                if (albums.Success)
                {
                    AlbumLookup album = LookupManager.Instance.LookupAlbum(albums.Albums[0].Href, AlbumLookupExtras.TrackDetail);
                    Console.WriteLine(String.Format("Album {0}, tracks:", album.Album.Name));
                    foreach (var track in album.Album.Tracks)
                    {
                        Console.WriteLine(String.Format("  {0}.{1} {2} ({3}s)", track.DiscNumber, track.TrackNumber, track.Name, track.Length));
                    }
                }
                if (tracks.Success)
                {
                    // Track lookups take no extras argument, and LookupTests shows the request
                    // then carries an empty extras= parameter.
                    TrackLookup track = LookupManager.Instance.LookupTrack(tracks.Tracks[0].Href);
                    Console.WriteLine(String.Format("Track {0} on {1}, available: {2}", track.Track.Name, track.Track.Album.Name, track.Track.Available));
                }
                return 0;
            }
            catch (SpotifyCommunicationException ex)
            {
                // The exception wraps the cause, as SearchTests shows: a WebException for an HTTP
                // error or a refused connection, and an XmlException for an unreadable reply. Its
                // inner message is what names the problem.
                Console.WriteLine(String.Format("The web service could not be reached: {0}", ex.InnerException.Message));
                return 1;
            }
        }
    }
}
