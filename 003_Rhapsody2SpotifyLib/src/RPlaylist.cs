/*
 * Holds one playlist's id, name and track list; the converter fills in each track's lookup status
 * in place before writing the report.
 */
using System.Collections.Generic;

namespace Rhapsody2Spotify.Lib
{
    public class RPlaylist
    {
        public string Name { get; set; }
        public string ID { get; set; }
        public List<RhapsodyTrack> Tracks { get; set; }
        public RPlaylist( string ID,string Name, List<RhapsodyTrack> Tracks)
        {
            this.ID = ID;
            this.Name = Name;
            this.Tracks = Tracks;
        }
    }
}
