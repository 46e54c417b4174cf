/*
 * Pins down how SearchManager builds search requests and reads the replies, with each test setting
 * its own canned XML body on the fake service. The tests cover query encoding and paging, and
 * reading elements with or without the OpenSearch namespace. They also cover culture-independent
 * number parsing and which missing elements become null or empty. The last tests check the Success
 * flag and zero counts for empty results, and how HTTP and XML failures surface as
 * SpotifyCommunicationException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using Xunit;
using ZallaRia.Spotify.Core;
using ZallaRia.Spotify.Manager;

namespace RhapsodyPlaylistExport.Tests
{
    public class SearchTests : IDisposable
    {
        private readonly FakeSpotify _spotify = new FakeSpotify();

        public void Dispose()
        {
            _spotify.Dispose();
        }

        [Fact]
        public void SearchArtistSendsTheEncodedQueryAndPageAndReadsNamespacedCounts()
        {
            // The counts sit under the os: prefix and the items under a default namespace, while
            // other tests send the same elements with no namespace; both forms are read.
            _spotify.Reply = url => "<artists xmlns=\"http://www.spotify.com/ns/music/1\" xmlns:os=\"http://a9.com/-/spec/opensearch/1.1/\">"
                + "<os:totalResults>12</os:totalResults><os:startIndex>100</os:startIndex><os:itemsPerPage>100</os:itemsPerPage>"
                + "<artist href=\"spotify:artist:1\"><name>Ada Quill</name><popularity>0.5</popularity></artist>"
                + "<artist href=\"spotify:artist:2\"><name>Mira Castell</name><popularity></popularity></artist></artists>";
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses a comma as the decimal separator, so reading 0.5 correctly
            // shows popularity is parsed independently of the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            ArtistSearchResult result;
            try
            {
                result = SearchManager.Instance.SearchArtist("artist:Ada Quill track:Margin Notes", 2);
            }
            finally
            {
                // The culture is restored in finally so a failure cannot leave later tests on this
                // thread in the German culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // The query is form-encoded, with ':' as %3a and spaces as +, and the requested page
            // is appended.
            Assert.Equal("/search/1/artist?q=artist%3aAda+Quill+track%3aMargin+Notes&page=2", _spotify.Requests.Single());
            Assert.True(result.Success);
            // StartPage echoes the requested page 2. TotalResults 12 is taken from the reply as
            // given, even though only two artists follow.
            Assert.Equal(new int?[] { 2, 12, 100, 100 }, new[] { result.StartPage, result.TotalResults, result.StartIndex, result.ItemsPerPage });
            Assert.Equal(new[] { "spotify:artist:1", "spotify:artist:2" }, result.Artists.Select(a => a.Href));
            Assert.Equal("Ada Quill", result.Artists[0].Name);
            Assert.Equal(0.5, result.Artists[0].Popularity);
            // An empty popularity element gives null, not 0.
            Assert.Null(result.Artists[1].Popularity);
        }

        [Fact]
        public void SearchAlbumAsksForPageOneAndReadsArtistReleaseTerritoriesAndIds()
        {
            _spotify.Reply = url => "<albums><totalResults>1</totalResults>"
                + "<album href=\"spotify:album:1\"><name>Paper Rivers</name><artist href=\"spotify:artist:2\"><name>Mira Castell</name></artist>"
                + "<released>2011</released><id type=\"upc\">0001</id><id>0002</id><availability><territories>US CA GB</territories></availability></album>"
                + "<album href=\"spotify:album:2\"><name>Signal Fade</name><availability><territories>SE</territories></availability></album></albums>";

            AlbumSearchResult result = SearchManager.Instance.SearchAlbum("paper rivers", null);

            // A null page is sent as page=1 and reported back as StartPage 1.
            Assert.Equal("/search/1/album?q=paper+rivers&page=1", _spotify.Requests.Single());
            Assert.True(result.Success);
            Assert.Equal(1, result.StartPage);
            var album = result.Albums[0];
            Assert.Equal("Paper Rivers", album.Name);
            Assert.Equal("Mira Castell", album.Artist.Name);
            Assert.Equal(2011, album.Released);
            // The territories text is split on spaces into separate codes.
            Assert.Equal(new[] { "US", "CA", "GB" }, album.Availability);
            // An id without a type attribute still yields an entry with its value and no type
            // text.
            Assert.Equal(new[] { "upc:0001", ":0002" }, album.Ids.Select(i => i.Type + ":" + i.Value));
            Assert.Equal(new[] { "SE" }, result.Albums[1].Availability);
            // The second album lacks id and artist elements and gets null for both rather than
            // empty values.
            Assert.Null(result.Albums[1].Ids);
            Assert.Null(result.Albums[1].Artist);
        }

        [Fact]
        public void SearchTrackReadsEveryArtistTheAlbumAndTheTrackFields()
        {
            _spotify.Reply = url => "<tracks><totalResults>2</totalResults><startIndex>0</startIndex><itemsPerPage>100</itemsPerPage>"
                + "<track href=\"spotify:track:1\"><name>Undertow</name><artist href=\"spotify:artist:1\"><name>The Harbour Lights</name></artist>"
                + "<artist href=\"spotify:artist:2\"><name>Mira Castell</name></artist>"
                + "<album href=\"spotify:album:1\"><name>Low Tide Stories</name><availability><territories>worldwide</territories></availability></album>"
                + "<id type=\"isrc\">QZ1</id><disc-number>2</disc-number><track-number>3</track-number><length>242.25</length><available>true</available></track>"
                + "<track href=\"spotify:track:2\"><name>Lantern Bay</name><available>false</available></track></tracks>";

            TrackSearchResult result = SearchManager.Instance.SearchTrack("undertow", 1);

            Assert.Equal("/search/1/track?q=undertow&page=1", _spotify.Requests.Single());
            Assert.True(result.Success);
            var track = result.Tracks[0];
            Assert.Equal("Undertow", track.Name);
            Assert.Equal(new[] { "The Harbour Lights", "Mira Castell" }, track.Artists.Select(a => a.Name));
            Assert.Equal("spotify:album:1", track.Album.Href);
            Assert.Equal(new[] { "worldwide" }, track.Album.Availability);
            Assert.Equal("isrc", track.Ids.Single().Type);
            // disc-number, track-number and length are all read, and length keeps its fraction.
            Assert.Equal(new double?[] { 2, 3, 242.25 }, new double?[] { track.DiscNumber, track.TrackNumber, track.Length });
            Assert.True(track.Available);
            Assert.False(result.Tracks[1].Available);
            // Unlike the missing ids in the album search, a track without artist elements gets an
            // empty list, while a missing album is null.
            Assert.Empty(result.Tracks[1].Artists);
            Assert.Null(result.Tracks[1].Album);
        }

        /// <summary>
        /// A zero total and an empty totalResults element both count as no success. An absent
        /// startIndex or itemsPerPage also comes back as 0.
        /// </summary>
        [Theory]
        [InlineData("<tracks><totalResults>0</totalResults><startIndex>0</startIndex></tracks>")]
        [InlineData("<tracks><totalResults></totalResults></tracks>")]
        public void NoHitsOrMissingCountsIsNoSuccessWithZeroCounts(string reply)
        {
            _spotify.Reply = url => reply;

            TrackSearchResult result = SearchManager.Instance.SearchTrack("nothing", null);

            Assert.False(result.Success);
            Assert.Empty(result.Tracks);
            Assert.Equal(new int?[] { 0, 0, 0 }, new[] { result.TotalResults, result.StartIndex, result.ItemsPerPage });
        }

        [Fact]
        public void FailuresThrowSpotifyCommunicationExceptionWithTheCause()
        {
            // Artist requests get a 500 from the fake, and all other requests get a body that is
            // not XML.
            _spotify.Reply = url => url.Contains("artist") ? null : "not xml";

            // IsType requires exactly WebException, while IsAssignableFrom also accepts a subclass
            // of XmlException.
            Assert.IsType<WebException>(Assert.Throws<SpotifyCommunicationException>(() => SearchManager.Instance.SearchArtist("a", null)).InnerException);
            Assert.IsAssignableFrom<XmlException>(Assert.Throws<SpotifyCommunicationException>(() => SearchManager.Instance.SearchAlbum("a", null)).InnerException);
            // Closing the listener leaves nothing on the port, so the next request is refused and
            // the inner WebException reports ConnectFailure.
            _spotify.Dispose();
            var refused = Assert.Throws<SpotifyCommunicationException>(() => LookupManager.Instance.LookupTrack("spotify:track:1"));
            Assert.Equal(WebExceptionStatus.ConnectFailure, ((WebException)refused.InnerException).Status);
        }
    }
}
