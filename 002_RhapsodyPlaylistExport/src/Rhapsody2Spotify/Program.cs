using System;
using System.IO;
using Rhapsody2Spotify.Lib;

namespace Rhapsody2Spotify
{
    static class Program
    {
        /// <summary>
        /// Exports the playlists and library of a Rhapsody database to playlists.html in the output
        /// directory, one progress line per track.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage: Rhapsody2Spotify.exe <database file> <country code> <output directory>");
                return 1;
            }
            // Full paths, because Execute changes the working directory.
            string outputDirectory = Path.GetFullPath(args[2]);
            var converter = new Rhapsody2SpotifyConverter(String.Format("Data Source={0};FailIfMissing=true;", Path.GetFullPath(args[0])), args[1]);
            // TrackCount runs two queries on every read, so it is read once.
            int trackCount = converter.TrackCount;
            int processed = 0;
            converter.TrackProccessed += (sender, e) => Console.WriteLine(String.Format("Track {0} of {1}", ++processed, trackCount));
            converter.Execute(outputDirectory);
            Console.WriteLine(String.Format("Report written to {0}", Path.Combine(outputDirectory, "playlists.html")));
            return 0;
        }
    }
}
