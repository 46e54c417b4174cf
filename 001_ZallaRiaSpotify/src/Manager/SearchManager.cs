/*
 * Runs paged artist, album and track searches against the configured search URL templates. Each
 * method defaults the page to 1, URL-encodes the query into {0} and puts the page into {1},
 * fetches XML through SpotifyManager, then copies the paging metadata and the matched entities
 * into a result object. The three methods differ only in the template setting and the list reader
 * they call. Success requires a positive total count.
 */
using System;
using ZallaRia.Spotify.Core;
using System.Xml.Linq;
using System.Web;

namespace ZallaRia.Spotify.Manager
{
    public class SearchManager
    {
        public static SearchManager Instance
        {
            get
            {
                return new SearchManager();
            }
        }

        public ArtistSearchResult SearchArtist(String query, int? pageIndex)
        {
            // A missing page index means the first page; the value is used both in the URL and as
            // StartPage.
            if (pageIndex == null)
            {
                pageIndex = 1;
            }
            ArtistSearchResult result = new ArtistSearchResult();
            String searchArtistServiceUrl = Settings.Default.ArtistSearchServiceUrl;
            // UrlEncode turns spaces into '+' and escapes reserved characters, so "rock & roll"
            // becomes "rock+%26+roll" before going into {0}.
            searchArtistServiceUrl = String.Format(searchArtistServiceUrl, HttpUtility.UrlEncode(query), pageIndex.Value);
            SpotifyManager spm = SpotifyManager.Instance;
            XDocument doc = spm.GetResponse(searchArtistServiceUrl);
            XElement root = doc.Root;
            // Set before the root check, so they are echoed back even when nothing is parsed.
            result.StartPage = pageIndex.Value;
            result.SearchTerms = query;

            if (root != null)
            {
                int? totalResults, startIndex, itemsPerPage;
                // The reader starts every count at 0, so these are never null afterwards; a value
                // missing from the response stays 0.
                spm.GetSearchResultMetaData(root, out totalResults, out startIndex, out itemsPerPage);
                result.TotalResults = totalResults;
                result.StartIndex = startIndex;
                result.ItemsPerPage = itemsPerPage;
                // GetArtists keeps only artist children of the root, skipping the metadata
                // elements read above.
                result.Artists = spm.GetArtists(root);
                // Success needs a total above zero, so a query with no hits returns Success false
                // with an empty Artists list.
                if (result.TotalResults != null)
                {
                    if (result.TotalResults.Value > 0)
                    {
                        result.Success = true;
                    }
                }
            }
            return result;
        }

        public AlbumSearchResult SearchAlbum(String query, int? pageIndex)
        {
            if (pageIndex == null)
            {
                pageIndex = 1;
            }
            AlbumSearchResult result = new AlbumSearchResult();
            // Despite its name, this variable holds the album search URL built from
            // AlbumSearchServiceUrl.
            String searchArtistServiceUrl = Settings.Default.AlbumSearchServiceUrl;
            searchArtistServiceUrl = String.Format(searchArtistServiceUrl, HttpUtility.UrlEncode(query), pageIndex.Value);
            SpotifyManager spm = SpotifyManager.Instance;
            XDocument doc = spm.GetResponse(searchArtistServiceUrl);
            XElement root = doc.Root;
            result.StartPage = pageIndex.Value;
            result.SearchTerms = query;

            if (root != null)
            {
                int? totalResults, startIndex, itemsPerPage;
                spm.GetSearchResultMetaData(root, out totalResults, out startIndex, out itemsPerPage);
                result.TotalResults = totalResults;
                result.StartIndex = startIndex;
                result.ItemsPerPage = itemsPerPage;
                // Albums from a search are read with GetAlbum, so they carry no track lists.
                result.Albums = spm.GetAlbums(root);
                if (result.TotalResults != null)
                {
                    if (result.TotalResults.Value > 0)
                    {
                        result.Success = true;
                    }
                }
            }
            return result;
        }


        public TrackSearchResult SearchTrack(String query, int? pageIndex)
        {
            if (pageIndex == null)
            {
                pageIndex = 1;
            }
            TrackSearchResult result = new TrackSearchResult();
            // Same flow as the artist search, with the track template and GetTracks reading each
            // track child.
            String searchArtistServiceUrl = Settings.Default.TrackSearchServiceUrl;
            searchArtistServiceUrl = String.Format(searchArtistServiceUrl, HttpUtility.UrlEncode(query), pageIndex.Value);
            SpotifyManager spm = SpotifyManager.Instance;
            XDocument doc = spm.GetResponse(searchArtistServiceUrl);
            XElement root = doc.Root;
            result.StartPage = pageIndex.Value;
            result.SearchTerms = query;

            if (root != null)
            {
                int? totalResults, startIndex, itemsPerPage;
                spm.GetSearchResultMetaData(root, out totalResults, out startIndex, out itemsPerPage);
                result.TotalResults = totalResults;
                result.StartIndex = startIndex;
                result.ItemsPerPage = itemsPerPage;
                result.Tracks = spm.GetTracks(root);
                if (result.TotalResults != null)
                {
                    if (result.TotalResults.Value > 0)
                    {
                        result.Success = true;
                    }
                }
            }
            return result;
        }


    }
}
