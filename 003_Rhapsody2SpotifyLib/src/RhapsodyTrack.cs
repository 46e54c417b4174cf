/*
 * Carries one track's artist and name from the database plus the lookup outcome written back:
 * Status, StatusDetail (a Spotify href when Available, otherwise a reason) and the SearchString
 * used.
 */
namespace Rhapsody2Spotify.Lib
{
    public class RhapsodyTrack
    {
        public string Artist { get; set; }
        public string TrackName { get; set; }
        public TrackStatus Status { get; set; }
        public string StatusDetail { get; set; }
        public string SearchString { get; set; }

        /// <summary>
        /// Starts Unchecked with an empty detail; SearchString stays null until a lookup runs.
        /// </summary>
        public RhapsodyTrack(string TrackName, string Artist)
        {
            this.Artist = Artist;
            this.TrackName = TrackName;
            this.Status = TrackStatus.Unchecked;
            this.StatusDetail = "";
        }
    }
    public enum TrackStatus
    {
        Unchecked,
        UnavailableError,
        UnavailableNoRecord,
        UnavailableGeographical,
        Available
    }
}
