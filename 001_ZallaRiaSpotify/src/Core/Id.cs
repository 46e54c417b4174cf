/*
 * A typed identifier value read from an id element.
 */
using System;

namespace ZallaRia.Spotify.Core
{
    public class Id
    {
        public string Value { get; set; }
        public string Type { get; set; }
    }
}
