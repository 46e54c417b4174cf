/*
 * Checks the three lookups of LookupManager against the fake web service. Each test sets a canned
 * XML reply, makes one call, then asserts the exact request path that was sent and the fields read
 * back. The extras enum values appear in the query in lower case, and a track lookup sends an
 * empty extras parameter.
 */
using System;
using System.Linq;
using Xunit;
using ZallaRia.Spotify.Core;
using ZallaRia.Spotify.Manager;

namespace RhapsodyPlaylistExport.Tests
{
    public class LookupTests : IDisposable
    {
        private readonly FakeSpotify _spotify = new FakeSpotify();

        public void Dispose()
        {
            _spotify.Dispose();
        }

        [Fact]
        public void LookupArtistWithAlbumDetailReadsTheAlbums()
        {
            // The reply's href is spotify:artist:other, yet the result's Href equals the requested
            // URI. So the lookup result takes Href from the request, not from the reply.
            _spotify.Reply = url => "<artist href=\"spotify:artist:other\"><name>Mira Castell</name><albums>"
                + "<album href=\"spotify:album:1\"><name>Paper Rivers</name></album><album href=\"spotify:album:2\"><name>Ink</name></album></albums></artist>";

            ArtistLookup result = LookupManager.Instance.LookupArtist("spotify:artist:2", ArtistLookupExtras.AlbumDetail);

            // Requests holds the undecoded raw URL, and the URI's colons arrive without
            // percent-encoding.
            Assert.Equal("/lookup/1/?uri=spotify:artist:2&extras=albumdetail", _spotify.Requests.Single());
            Assert.True(result.Success);
            Assert.Equal("spotify:artist:2", result.Artist.Href);
            Assert.Equal("Mira Castell", result.Artist.Name);
            // Albums are listed in reply order.
            Assert.Equal(new[] { "Paper Rivers", "Ink" }, result.Artist.Albums.Select(a => a.Name));
        }

        [Fact]
        public void LookupAlbumWithTrackDetailReadsTheTracks()
        {
            _spotify.Reply = url => "<album href=\"spotify:album:other\"><name>Low Tide Stories</name><released>2004</released><tracks>"
                + "<track href=\"spotify:track:1\"><name>Lantern Bay</name><track-number>1</track-number></track>"
                + "<track href=\"spotify:track:2\"><name>Salt and Stone</name><track-number>2</track-number></track></tracks></album>";

            AlbumLookup result = LookupManager.Instance.LookupAlbum("spotify:album:1", AlbumLookupExtras.TrackDetail);

            Assert.Equal("/lookup/1/?uri=spotify:album:1&extras=trackdetail", _spotify.Requests.Single());
            Assert.True(result.Success);
            Assert.Equal("spotify:album:1", result.Album.Href);
            // Released is read as a number from the released element.
            Assert.Equal(2004, result.Album.Released);
            Assert.Equal(new[] { "Lantern Bay", "Salt and Stone" }, result.Album.Tracks.Select(t => t.Name));
            // track-number is parsed per track, and the second track gives 2.
            Assert.Equal(2, result.Album.Tracks[1].TrackNumber);
        }

        [Fact]
        public void LookupTrackSendsNoExtras()
        {
            _spotify.Reply = url => "<track href=\"spotify:track:other\"><name>Folded Water</name><album><name>Paper Rivers</name></album></track>";

            TrackLookup result = LookupManager.Instance.LookupTrack("spotify:track:6");

            // With no extras the parameter is still sent, just empty.
            Assert.Equal("/lookup/1/?uri=spotify:track:6&extras=", _spotify.Requests.Single());
            Assert.True(result.Success);
            Assert.Equal("spotify:track:6", result.Track.Href);
            Assert.Equal("Folded Water", result.Track.Name);
            Assert.Equal("Paper Rivers", result.Track.Album.Name);
        }
    }
}
