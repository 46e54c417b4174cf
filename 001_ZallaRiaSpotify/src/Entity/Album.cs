/*
 * Parsed album with a release value, territory availability list, one artist and typed ids.
 */
using System;
using System.Collections.Generic;
using ZallaRia.Spotify.Core;

namespace ZallaRia.Spotify.Entity
{
    public class Album : EntityBase
    {
        public int? Released { get; set; }
        public IList<String> Availability { get; set; }
        public Artist Artist { get; set; }
        public IList<Id> Ids { get; set; }
    }
}
