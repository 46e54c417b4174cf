/*
 * Lookup result carrying one artist together with its albums.
 */
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class ArtistLookup : LookupEntityBase
    {
        public ArtistWithAlbums Artist { get; set; }
    }
}
