/*
 * An artist that also carries its album list from a lookup.
 */
using System.Collections.Generic;

namespace ZallaRia.Spotify.Entity
{
    public class ArtistWithAlbums : Artist
    {
        public IList<Album> Albums { get; set; }
    }
}
