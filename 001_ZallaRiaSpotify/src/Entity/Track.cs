/*
 * Parsed track with its artists, parent album, availability flag, track and disc numbers, length
 * and typed ids.
 */
using System.Collections.Generic;
using ZallaRia.Spotify.Core;

namespace ZallaRia.Spotify.Entity
{
    public class Track : EntityBase
    {
        public IList<Artist> Artists { get; set; }
        public Album Album { get; set; }
        public bool Available { get; set; }
        public int? TrackNumber { get; set; }
        public int? DiscNumber { get; set; }
        public double? Length { get; set; }
        public IList<Id> Ids { get; set; }
    }
}
