/*
 * Search result page whose matched albums are held in Albums.
 */
using System.Collections.Generic;
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class AlbumSearchResult : SearchResultEntityBase
    {
        public IList<Album> Albums { get; set; }
    }
}
