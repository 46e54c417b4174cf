using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Xunit;
using ZallaRia.Spotify.Manager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RhapsodyPlaylistExport.Tests
{
    /// <summary>
    /// The web service, played in process on this machine. Reply maps each decoded request URL to
    /// a body; null answers 500.
    /// </summary>
    sealed class FakeSpotify : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();
        public Func<string, string> Reply = url => "";

        public FakeSpotify()
        {
            // Mono's settings provider reads only the entry assembly's config, and a test run has
            // no entry assembly, so ZallaRia.Spotify's URLs are pointed at this server here.
            var settings = (ApplicationSettingsBase)typeof(SearchManager).Assembly.GetType("ZallaRia.Spotify.Settings").GetProperty("Default").GetValue(null);
            foreach (SettingsProperty property in settings.Properties)
            {
                settings[property.Name] = ((string)settings[property.Name]).Replace("http://ws.spotify.com/", "http://127.0.0.1:8766/");
            }
            _listener.Prefixes.Add("http://127.0.0.1:8766/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string url = HttpUtility.UrlDecode(context.Request.RawUrl);
                lock (Requests)
                {
                    Requests.Add(context.Request.RawUrl);
                }
                string body = Reply(url);
                context.Response.StatusCode = body == null ? 500 : 200;
                byte[] data = Encoding.UTF8.GetBytes(body ?? "error");
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// A track search reply with one track per album territories text.
        /// </summary>
        public static string Tracks(params string[] territories)
        {
            var xml = new StringBuilder(String.Format("<tracks><totalResults>{0}</totalResults>", territories.Length));
            for (int i = 0; i < territories.Length; i++)
            {
                xml.AppendFormat("<track href=\"spotify:track:{0}\"><name>T{0}</name><album><availability><territories>{1}</territories></availability></album></track>", i, territories[i]);
            }
            return xml.Append("</tracks>").ToString();
        }

        /// <summary>
        /// Answers the sample database's tracks (stubs/local3.sql), one status each for country US.
        /// </summary>
        public static string SampleReply(string url)
        {
            if (url.Contains("track:Lantern Bay")) return Tracks("GB", "CA US");
            if (url.Contains("track:Folded Water")) return Tracks("worldwide");
            if (url.Contains("track:Static Lines")) return Tracks("SE", "NO DK");
            if (url.Contains("track:Quiet Machines")) return null;
            return Tracks();
        }
    }

    /// <summary>
    /// A temporary folder holding local3.seb made from stubs/local3.sql, and an output folder.
    /// </summary>
    sealed class SampleDatabase : IDisposable
    {
        private readonly string _workingDirectory = Directory.GetCurrentDirectory();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        public string File { get { return Path.Combine(Folder, "local3.seb"); } }
        public string Output { get { return Path.Combine(Folder, "out"); } }

        public SampleDatabase()
        {
            Directory.CreateDirectory(Folder);
            Execute(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local3.sql")));
        }

        public void Execute(string sql)
        {
            using (var conn = new SQLiteConnection(String.Format("Data Source={0}", File)))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        public string Report()
        {
            return System.IO.File.ReadAllText(Path.Combine(Output, "playlists.html"));
        }

        public void Dispose()
        {
            // The exports change the working directory to the output folder.
            Directory.SetCurrentDirectory(_workingDirectory);
            Directory.Delete(Folder, true);
        }
    }
}
