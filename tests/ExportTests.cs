/*
 * Exercises the Rhapsody export end to end against the sample database and the in-process fake web
 * service, once through the converter class and once through the main window's controls. Each test
 * gets a fresh FakeSpotify answering with SampleReply and a fresh SampleDatabase, and Dispose
 * tears both down. Each test then reads the generated playlists.html back to check section order,
 * per-track status and escaping.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Rhapsody2Spotify.Lib;
using Xunit;

namespace RhapsodyPlaylistExport.Tests
{
    /// <summary>
    /// The two exports of the sample database: the converter library and the main window.
    /// </summary>
    public class ExportTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts a new listener on the
        /// same fixed port. This only works because the assembly disables parallel test runs.
        /// </summary>
        private readonly FakeSpotify _spotify = new FakeSpotify { Reply = FakeSpotify.SampleReply };
        private readonly SampleDatabase _database = new SampleDatabase();

        public void Dispose()
        {
            _spotify.Dispose();
            // The database is disposed after the listener, and its Dispose restores the working
            // directory before deleting the folder the export moved into.
            _database.Dispose();
        }

        [Fact]
        public void ExecuteReportsEveryPlaylistThenTheLibraryWithEachStatus()
        {
            var converter = new Rhapsody2SpotifyConverter(String.Format("Data Source={0};FailIfMissing=true;", _database.File), "US");
            int processed = 0;
            converter.TrackProccessed += (sender, e) => processed++;

            converter.Execute(_database.Output);

            // One TrackProccessed event is raised per track, so the event count and TrackCount
            // must agree.
            Assert.Equal(10, processed);
            Assert.Equal(processed, converter.TrackCount);
            string report = _database.Report();
            // Singleline lets .* span the newlines between sections. The pattern checks that Road
            // Trip comes before Late Night and that both come before the Library section.
            Assert.Matches(new Regex("<strong>Road Trip</strong>.*<strong>Late Night</strong>.*<strong>Library</strong>", RegexOptions.Singleline), report);
            // Lantern Bay: the first result whose album lists US; Folded Water: worldwide.
            Assert.Contains("<a href=\"spotify:track:1\">spotify:track:1</a><br />" + Environment.NewLine + "<a href=\"spotify:track:0\">", report);
            // SampleReply gives Static Lines two tracks, available only in SE and in NO DK, so
            // with country US neither qualifies.
            Assert.Contains("Static Lines</a>:<i>2 tracks found, but none available in the specified territories</i>", report);
            // Quiet Machines gets a 500 from the fake, and the report then shows an empty status.
            Assert.Contains("Quiet Machines</a>:<i></i>", report);
            // Glass Orchard falls through to Tracks() with no results.
            Assert.Contains("Glass Orchard</a>:<i>No tracks found for this record.</i>", report);
            // Lantern Bay and Folded Water each found a US or worldwide match, and Static Lines
            // had results but none for US, giving 2 and 1.
            Assert.Contains("Tracks Converted:2<br />" + Environment.NewLine + "Tracks Unavailable:1", report);
        }

        [Fact]
        public void ExecuteWritesMarkupInTrackTagsAsText()
        {
            _database.Execute("INSERT INTO TRACK VALUES (7, 'Song <b>Bold</b>', 'Tom & Jerry', 1)");

            new Rhapsody2SpotifyConverter(String.Format("Data Source={0};FailIfMissing=true;", _database.File), "US").Execute(_database.Output);

            // The ampersand and angle brackets from the inserted row come out as entities in the
            // link text, with artist and title joined by a hyphen.
            Assert.Contains(">Tom &amp; Jerry-Song &lt;b&gt;Bold&lt;/b&gt;</a>", _database.Report());
        }

        [Fact]
        public void TheWindowOpensWithExpandedFoldersAndExportsWithProgress()
        {
            using (var form = new Main())
            {
                form.Show();
                Assert.DoesNotContain("%appdata%", form.Controls["txtSourcedb"].Text);
                Assert.DoesNotContain("%desktop%", form.Controls["txtOutputDirectory"].Text);
                Assert.Equal("US", ((ComboBox)form.Controls["cbxCountryCode"]).SelectedItem);

                form.Controls["txtSourcedb"].Text = _database.File;
                form.Controls["txtOutputDirectory"].Text = _database.Output;
                ((Button)form.Controls["btnExport"]).PerformClick();

                var progress = (ProgressBar)form.Controls["pbrTracks"];
                // These checks run straight after PerformClick, so they rely on the export
                // finishing inside the click handler. The bar's maximum equals the 10 tracks, and
                // its value has reached it.
                Assert.Equal(10, progress.Maximum);
                Assert.Equal(progress.Maximum, progress.Value);
                Assert.Equal("Complete.", form.Controls["lblTracks"].Text);
                Assert.Contains("<a href=\"spotify:track:1\">spotify:track:1</a>", _database.Report());
                Assert.Contains("Glass Orchard</a>:<i>No tracks found for this record.</i>", _database.Report());
            }
        }
    }
}
