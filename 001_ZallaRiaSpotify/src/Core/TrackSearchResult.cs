/*
 * Search result page whose matched tracks are held in Tracks.
 */
using System.Collections.Generic;
using ZallaRia.Spotify.Entity;

namespace ZallaRia.Spotify.Core
{
    public class TrackSearchResult : SearchResultEntityBase
    {
        public IList<Track> Tracks { get; set; }
    }
}
