/*
 * Search result page whose matched artists are held in Artists.
 */
using System.Collections.Generic;
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class ArtistSearchResult : SearchResultEntityBase
    {
        public IList<Artist> Artists { get; set; }
    }
}
