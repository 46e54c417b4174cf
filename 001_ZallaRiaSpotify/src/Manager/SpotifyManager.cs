/*
 * Fetches XML from the web service and maps it onto the entity classes. GetResponse downloads and
 * parses a document; the readers then walk it by element local name, the list readers calling the
 * single-item readers for each matching child, and the album and track readers nesting GetArtist,
 * GetAlbum, GetTracks and GetId. Nothing is kept between calls, so a reader needs only an element
 * from a fetched document. Fetch and XML failures surface as SpotifyCommunicationException, while
 * malformed numbers or booleans in the readers throw their own parse exceptions unwrapped.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.IO;
using ZallaRia.Spotify.Core;
using ZallaRia.Spotify.Entity;
using System.Collections.Generic;
using System.Globalization;

namespace ZallaRia.Spotify.Manager
{
    internal class SpotifyManager
    {
        /// <summary>
        /// Every access creates a new instance; no data is shared between calls.
        /// </summary>
        public static SpotifyManager Instance
        {
            get
            {
                return new SpotifyManager();
            }
        }

        /// <summary>
        /// Downloads the URL with a GET, decodes the body and parses it into an XDocument. A
        /// non-success HTTP status, a network error or malformed XML all end in the catch block.
        /// </summary>
        public XDocument GetResponse(String url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "get";
                // KeepAlive false asks for the connection to be closed after each request.
                request.KeepAlive = false;
                request.ContentType = "text/xml";
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // The body is decoded as UTF-8 rather than from the charset the response
                    // declares.
                    System.Text.Encoding enc = System.Text.Encoding.UTF8;
                    using (StreamReader loResponseStream =
                        new StreamReader(response.GetResponseStream(), enc))
                    {
                        String results = loResponseStream.ReadToEnd();
                        // Parse throws on malformed or empty text, which is then wrapped like a
                        // network failure.
                        XDocument doc = XDocument.Parse(results);
                        return doc;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged first, then rethrown with the original as InnerException, so
                // callers catch one exception type.
                LogManager.Instance.LogError("Error", e);
                throw new SpotifyCommunicationException(e);
            }
        }

        /// <summary>
        /// Collects direct children named artist, matched by local name so any XML namespace is
        /// ignored; other children such as search metadata are skipped, and no match gives an empty
        /// list.
        /// </summary>
        public IList<Artist> GetArtists(XElement xelement)
        {
            IList<Artist> artist = new List<Artist>();

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "artist")
                {
                    artist.Add(GetArtist(el));
                }
            }
            return artist;
        }

        /// <summary>
        /// Reads an artist lookup root: href from its attribute, then name, popularity and the
        /// albums element from its children. Unknown children are ignored, a repeated child
        /// overwrites the earlier value, and Albums is never null.
        /// </summary>
        public ArtistWithAlbums GetArtistWithAlbums(XElement xelement)
        {
            String name = null;
            Double? popularity = null;
            String href = null;
            IList<Album> albums = null;

            // The loop stops at the href attribute; without one, Href stays null.
            foreach (XAttribute xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "href")
                {
                    href = xattribute.Value;
                    break;
                }
            }

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "name")
                {
                    name = el.Value;
                }
                else if (el.Name.LocalName == "popularity")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        // Parsing with en-US culture keeps '.' as the decimal separator, so "0.42"
                        // reads as 0.42 even on a server set to a comma culture; non-numeric text
                        // throws FormatException, which is not caught here.
                        popularity = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "albums")
                {
                    albums = GetAlbums(el);
                }
            }
            // An artist without an albums element gets an empty list, so callers can enumerate it
            // without a null check.
            if (albums == null)
            {
                albums = new List<Album>();
            }
            ArtistWithAlbums a = new ArtistWithAlbums();
            a.Name = name;
            a.Popularity = popularity;
            a.Href = href;
            a.Albums = albums;
            return a;
        }

        /// <summary>
        /// Same attribute and child reading as GetArtistWithAlbums but without albums; used for
        /// search results and for the artist nested inside albums and tracks.
        /// </summary>
        public Artist GetArtist(XElement xelement)
        {
            String name = null;
            Double? popularity = null;
            String href = null;

            foreach (XAttribute xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "href")
                {
                    href = xattribute.Value;
                    break;
                }
            }

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "name")
                {
                    name = el.Value;
                }
                else if (el.Name.LocalName == "popularity")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        popularity = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
            }
            Artist a = new Artist();
            a.Name = name;
            a.Popularity = popularity;
            a.Href = href;
            return a;
        }

        /// <summary>
        /// Collects direct album children through GetAlbum; used both on a search root and on an
        /// artist's albums element.
        /// </summary>
        public IList<Album> GetAlbums(XElement xelement)
        {
            IList<Album> albums = new List<Album>();

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "album")
                {
                    albums.Add(GetAlbum(el));
                }
            }
            return albums;
        }

        /// <summary>
        /// Reads an album lookup root: like GetAlbum, plus the tracks element, which GetTracks
        /// turns into full Track objects.
        /// </summary>
        public AlbumWithTracks GetAlbumWithTracks(XElement xelement)
        {
            String name = null;
            Double? popularity = null;
            String href = null;
            int? released = null;
            IList<String> availability = null;
            IList<Id> ids = null;
            Artist artist = null;
            IList<Track> tracks = null;

            foreach (XAttribute xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "href")
                {
                    href = xattribute.Value;
                    break;
                }
            }

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "name")
                {
                    name = el.Value;
                }
                else if (el.Name.LocalName == "popularity")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        popularity = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "released")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        // released is parsed as a whole number; text that is not one throws
                        // FormatException.
                        released = Int32.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "availability")
                {
                    // el.Value joins all text under availability, so the element is skipped when
                    // its territories child is empty or missing, leaving an empty list below.
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        availability = GetAlbumAvailability(el);
                    }
                }
                else if (el.Name.LocalName == "id")
                {
                    // The id list is created on the first id child, so Ids stays null for an album
                    // without ids, unlike Availability and Tracks.
                    if (ids == null) { ids = new List<Id>(); }
                    ids.Add(GetId(el));
                }
                else if (el.Name.LocalName == "artist")
                {
                    // A later artist child replaces an earlier one; an album keeps a single
                    // artist.
                    artist = GetArtist(el);
                }
                else if (el.Name.LocalName == "tracks")
                {
                    tracks = GetTracks(el);
                }
            }
            // Availability and Tracks default to empty lists; Ids and Artist may remain null.
            if (availability == null)
            {
                availability = new List<string>();
            }
            if (tracks == null)
            {
                tracks = new List<Track>();
            }
            AlbumWithTracks a = new AlbumWithTracks();
            a.Name = name;
            a.Popularity = popularity;
            a.Href = href;
            a.Released = released;
            a.Availability = availability;
            a.Ids = ids;
            a.Artist = artist;
            a.Tracks = tracks;
            return a;
        }

        /// <summary>
        /// Reads one album element from a search or nested in an artist or track; it never reads
        /// tracks, so the result is a plain Album.
        /// </summary>
        public Album GetAlbum(XElement xelement)
        {
            String name = null;
            Double? popularity = null;
            String href = null;
            int? released = null;
            IList<String> availability = null;
            IList<Id> ids = null;
            Artist artist = null;

            foreach (XAttribute xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "href")
                {
                    href = xattribute.Value;
                    break;
                }
            }

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "name")
                {
                    name = el.Value;
                }
                else if (el.Name.LocalName == "popularity")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        popularity = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "released")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        released = Int32.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "availability")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        availability = GetAlbumAvailability(el);
                    }
                }
                else if (el.Name.LocalName == "id")
                {
                    if (ids == null) { ids = new List<Id>(); }
                    ids.Add(GetId(el));
                }
                else if (el.Name.LocalName == "artist")
                {
                    artist = GetArtist(el);
                }
            }
            if (availability == null)
            {
                availability = new List<string>();
            }
            Album a = new Album();
            a.Name = name;
            a.Popularity = popularity;
            a.Href = href;
            a.Released = released;
            a.Availability = availability;
            a.Ids = ids;
            a.Artist = artist;
            return a;
        }

        /// <summary>
        /// Collects direct track children through GetTrack, in document order.
        /// </summary>
        public IList<Track> GetTracks(XElement xelement)
        {
            IList<Track> tracks = new List<Track>();

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "track")
                {
                    tracks.Add(GetTrack(el));
                }
            }
            return tracks;
        }

        /// <summary>
        /// Reads one track element: the href attribute, then scalar children, ids, every artist
        /// child, and a nested album read by GetAlbum.
        /// </summary>
        public Track GetTrack(XElement xelement)
        {
            String name = null;
            Double? popularity = null;
            String href = null;
            Album album = null;
            // Artists starts as an empty list, so a track with no artist children still returns a
            // usable list; each artist child is appended.
            IList<Artist> artists = new List<Artist>();
            int? trackNumber = null;
            int? discNumber = null;
            Double? length = null;
            // A track without an available element is treated as unavailable.
            Boolean available = false;
            IList<Id> ids = null;

            foreach (XAttribute xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "href")
                {
                    href = xattribute.Value;
                    break;
                }
            }

            foreach (var el in xelement.Elements())
            {
                if (el.Name.LocalName == "name")
                {
                    name = el.Value;
                }
                else if (el.Name.LocalName == "popularity")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        popularity = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "disc-number")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        discNumber = Int32.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "track-number")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        trackNumber = Int32.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "length")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        // length is a double parsed with en-US culture, so "245.6" becomes 245.6.
                        length = Double.Parse(el.Value, new CultureInfo("en-US"));
                    }
                }
                else if (el.Name.LocalName == "available")
                {
                    if (!string.IsNullOrEmpty(el.Value))
                    {
                        // Boolean.Parse accepts "true" or "false" in any letter case with
                        // surrounding spaces; other text throws FormatException.
                        available = Boolean.Parse(el.Value);
                    }
                }
                else if (el.Name.LocalName == "id")
                {
                    if (ids == null) { ids = new List<Id>(); }
                    ids.Add(GetId(el));
                }
                else if (el.Name.LocalName == "artist")
                {
                    artists.Add(GetArtist(el));
                }
                else if (el.Name.LocalName == "album")
                {
                    // The nested album is read by GetAlbum, so it holds no track list of its own.
                    album = GetAlbum(el);
                }
            }
            Track t = new Track();
            t.Name = name;
            t.Href = href;
            t.Popularity = popularity;
            t.Available = available;
            t.DiscNumber = discNumber;
            t.TrackNumber = trackNumber;
            t.Length = length;
            t.Artists = artists;
            t.Album = album;
            t.Ids = ids;
            return t;
        }


        /// <summary>
        /// Reads totalResults, startIndex and itemsPerPage from the root's direct children, matched
        /// by local name so a namespace prefix does not matter.
        /// </summary>
        public void GetSearchResultMetaData(XElement xelement, out int? totalResults, out int? startIndex, out int? itemsPerPage)
        {
            // Every output starts at 0, so a missing or empty element yields 0 rather than null.
            totalResults = 0;
            startIndex = 0;
            itemsPerPage = 0;

            // These flags mark which of the three values has been parsed; once all three are set,
            // the loop stops early.
            Boolean totalResultsTrouble = false;
            Boolean startIndexTrouble = false;
            Boolean itemsPerPageTrouble = false;

            foreach (var element in xelement.Elements())
            {
                if (element.Name.LocalName == "totalResults")
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        totalResults = Int32.Parse(element.Value, new CultureInfo("en-US"));
                        totalResultsTrouble = true;
                    }
                }
                else if (element.Name.LocalName == "startIndex")
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        startIndex = Int32.Parse(element.Value, new CultureInfo("en-US"));
                        startIndexTrouble = true;
                    }
                }
                else if (element.Name.LocalName == "itemsPerPage")
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        itemsPerPage = Int32.Parse(element.Value, new CultureInfo("en-US"));
                        itemsPerPageTrouble = true;
                    }
                }

                // Example: with the three metadata children followed by many artist elements, the
                // loop exits after the third metadata element instead of walking every result.
                if (totalResultsTrouble && startIndexTrouble && itemsPerPageTrouble)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the territories child of an availability element into a list of codes split on
        /// single spaces.
        /// </summary>
        private IList<String> GetAlbumAvailability(XElement xelement)
        {
            IList<String> territories = new List<String>();
            foreach (var element in xelement.Elements())
            {
                if (element.Name.LocalName == "territories")
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        // Example: "GB SE US" splits into three entries, while "GB" alone is added
                        // as one entry.
                        if (element.Value.Contains(' '))
                        {
                            // Split replaces the list rather than appending, so a later
                            // territories element discards codes gathered from an earlier one.
                            territories = element.Value.Split(' ').ToList();
                        }
                        else
                        {
                            territories.Add(element.Value);
                        }
                    }
                }
            }

            return territories;
        }

        /// <summary>
        /// Builds an Id from the element text and its type attribute; Type stays null when the
        /// attribute is absent.
        /// </summary>
        private Id GetId(XElement xelement)
        {
            String type = null;
            String value = xelement.Value;

            foreach (var xattribute in xelement.Attributes())
            {
                if (xattribute.Name.LocalName == "type")
                {
                    type = xattribute.Value;
                    break;
                }
            }

            return new Id { Type = type, Value = value };
        }
    }
}
