/*
 * Common lookup result fields: the requested href and a success flag.
 */
using System;

namespace ZallaRia.Spotify.Core
{
    public abstract class LookupEntityBase
    {
        public string Href { get; set; }
        public Boolean Success { get; set; }

    }
}
