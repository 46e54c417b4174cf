/*
 * Resolves one href to an artist, album or track through the lookup service. Each method fills the
 * configured lookup URL template, with the href at {0} and an extras word at {1}, fetches XML
 * through SpotifyManager.GetResponse, and hands the root element to the matching reader. The
 * returned object always carries the requested href; Success is set only when the response has a
 * root and the reader produces an entity. Fetch and parse failures are not caught here and reach
 * the caller as exceptions.
 */
using System;
using ZallaRia.Spotify.Core;
using System.Xml.Linq;

namespace ZallaRia.Spotify.Manager
{
    public class LookupManager
    {
        /// <summary>
        /// Every access creates a new instance; the class keeps no state.
        /// </summary>
        public static LookupManager Instance
        {
            get
            {
                return new LookupManager();
            }
        }

        public ArtistLookup LookupArtist(String href)
        {
            return LookupArtist(href, ArtistLookupExtras.None);
        }

        /// <summary>
        /// The extras name is lower-cased into the URL, e.g. ArtistLookupExtras.AlbumDetail becomes
        /// "albumdetail"; None leaves {1} as an empty string.
        /// </summary>
        public ArtistLookup LookupArtist(String href, ArtistLookupExtras extras)
        {
             ArtistLookup result = new ArtistLookup();
             result.Href = href;
             SpotifyManager spm = SpotifyManager.Instance;
             String lookupUrl = Settings.Default.LookupServiceUrl;
             String lookupUrlExtras = "";
             if (extras != ArtistLookupExtras.None)
             {
                 lookupUrlExtras = extras.ToString().ToLower();
             }
             // The href goes into the URL as given, without URL encoding, unlike the search
             // queries.
             lookupUrl = String.Format(lookupUrl, href, lookupUrlExtras);
             XDocument doc = spm.GetResponse(lookupUrl);
             XElement root = doc.Root;

             if (root != null)
             {
                 // GetArtistWithAlbums builds a new object on every path, so Success is reached
                 // whenever the document has a root element.
                 result.Artist = spm.GetArtistWithAlbums(root);
                 if (result.Artist != null)
                 {
                     // Replaces any href the reader took from the root attribute with the href
                     // that was requested.
                     result.Artist.Href = href;
                     result.Success = true;
                 }
             }
             return result;
        }

        public AlbumLookup LookupAlbum(String href)
        {
            return LookupAlbum(href, AlbumLookupExtras.None);
        }

        public AlbumLookup LookupAlbum(String href, AlbumLookupExtras extras)
        {
            AlbumLookup result = new AlbumLookup();
            result.Href = href;
            SpotifyManager spm = SpotifyManager.Instance;
            String lookupUrl = Settings.Default.LookupServiceUrl;
            String lookupUrlExtras = "";
            if (extras != AlbumLookupExtras.None)
            {
                lookupUrlExtras = extras.ToString().ToLower();
            }
            lookupUrl = String.Format(lookupUrl, href, lookupUrlExtras);
            XDocument doc = spm.GetResponse(lookupUrl);
            XElement root = doc.Root;

            if (root != null)
            {
                // Tracks is an empty list, not null, when the response has no tracks element.
                result.Album = spm.GetAlbumWithTracks(root);
                if (result.Album != null)
                {
                    result.Album.Href = href;
                    result.Success = true;
                }
            }
            return result;
        }

        public TrackLookup LookupTrack(String href)
        {
            TrackLookup result = new TrackLookup();
            result.Href = href;
            SpotifyManager spm = SpotifyManager.Instance;
            String lookupUrl = Settings.Default.LookupServiceUrl;
            // Tracks take no extras, so {1} is filled with an empty string.
            lookupUrl = String.Format(lookupUrl, href, "");
            XDocument doc = spm.GetResponse(lookupUrl);
            XElement root = doc.Root;

            if (root != null)
            {
                result.Track = spm.GetTrack(root);
                if (result.Track != null)
                {
                    result.Track.Href = href;
                    result.Success = true;
                }
            }
            return result;
        }

    }

}
