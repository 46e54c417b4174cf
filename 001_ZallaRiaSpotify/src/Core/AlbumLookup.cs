/*
 * Result of an album lookup, plus option sets naming the extra detail an album or artist lookup
 * may request.
 */
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class AlbumLookup : LookupEntityBase
    {
        public AlbumWithTracks Album { get; set; }
    }

    public enum AlbumLookupExtras
    {
        None,
        Track,
        TrackDetail
    };

    public enum ArtistLookupExtras
    {
        None,
        Album,
        AlbumDetail
    };
}
