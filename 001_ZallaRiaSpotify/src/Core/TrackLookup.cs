/*
 * Lookup result carrying one track with its artists and album.
 */
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class TrackLookup : LookupEntityBase
    {
        public Track Track { get; set; }
    }
}
