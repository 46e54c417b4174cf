/*
 * An album that also carries its track list from a lookup.
 */
using System.Collections.Generic;

namespace ZallaRia.Spotify.Entity
{
    public class AlbumWithTracks : Album
    {
        public IList<Track> Tracks { get; set; }
    }
}
