using System;
using System.Windows.Forms;
using Xunit;

namespace RhapsodyPlaylistExport.Tests
{
    public class MainFormTests : IDisposable
    {
        private readonly FakeSpotify _spotify = new FakeSpotify { Reply = FakeSpotify.SampleReply };
        private readonly SampleDatabase _database = new SampleDatabase();

        public void Dispose()
        {
            _spotify.Dispose();
            _database.Dispose();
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
                Assert.Equal(10, progress.Maximum);
                Assert.Equal(progress.Maximum, progress.Value);
                Assert.Equal("Complete.", form.Controls["lblTracks"].Text);
                Assert.Contains("<a href=\"spotify:track:1\">spotify:track:1</a>", _database.Report());
                Assert.Contains("Glass Orchard</a>:<i>No tracks found for this record.</i>", _database.Report());
            }
        }
    }
}
