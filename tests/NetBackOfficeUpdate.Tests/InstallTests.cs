/*
 * Runs the Download & Install button (button4) end to end. The fixture's HTTP server serves a
 * tomcat8.zip built by ServeZip, and the program downloads it to the drive root and extracts it.
 * It also brings the Source folder's files into the new capexweb and renames their WEB-INF to
 * WEB-INF_OLD. The second test uses one window for three refusals: an existing install, a small
 * zip the program reports as not downloaded properly, and a large file that is not a zip. The
 * constructor and Dispose bracket each test around the two root paths.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace NetBackOfficeUpdate.Tests
{
    /// <summary>
    /// Download &amp; Install writes &lt;drive&gt;tomcat8.zip and &lt;drive&gt;tomcat, here /tomcat8.zip and
    /// /tomcat: each test refuses to start where they are there already, and removes them.
    /// </summary>
    [Collection("servers")]
    public class InstallTests : IDisposable
    {
        readonly Servers servers;
        readonly string zip;
        readonly string tomcat;

        public InstallTests(Servers servers)
        {
            this.servers = servers;
            string drive = Path.GetPathRoot(Path.GetTempPath());
            zip = Path.Combine(drive, "tomcat8.zip");
            tomcat = Path.Combine(drive, "tomcat");
            // Fails the test rather than touching an existing zip or install that the test did not
            // make.
            Assert.False(File.Exists(zip) || Directory.Exists(tomcat), "remove " + zip + " and " + tomcat + " first");
        }

        public void Dispose()
        {
            // File.Delete does nothing when the file is absent, but Directory.Delete throws, hence
            // the check.
            File.Delete(zip);
            if (Directory.Exists(tomcat))
            {
                Directory.Delete(tomcat, true);
            }
        }

        /// <summary>Serves tomcat8.zip holding tomcat/webapps/capexweb/index.jsp and filler bytes.</summary>
        void ServeZip(int fillerBytes)
        {
            byte[] filler = new byte[fillerBytes];
            // The fixed seed gives the same bytes each run, and random bytes do not compress.
            new Random(2).NextBytes(filler);
            // Opening with ZipArchiveMode.Create fails on an existing file, so the previous zip is
            // removed first.
            File.Delete(Path.Combine(servers.HttpRoot, "tomcat8.zip"));
            using (ZipArchive archive = ZipFile.Open(Path.Combine(servers.HttpRoot, "tomcat8.zip"), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(archive.CreateEntry("tomcat/webapps/capexweb/index.jsp").Open()))
                {
                    writer.Write("tomcat page");
                }
                // NoCompression keeps the zip about fillerBytes long. 21 MiB of filler gives a
                // download over 22 million bytes, and 1024 gives a zip of about one kilobyte,
                // which the program refuses.
                using (Stream stream = archive.CreateEntry("tomcat/bin/filler.bin", CompressionLevel.NoCompression).Open())
                {
                    stream.Write(filler, 0, filler.Length);
                }
            }
        }

        string Config(string source)
        {
            // An empty Target lets the program choose its default folder. The url points at the
            // zip that ServeZip wrote.
            return AppRun.WriteConfig(Path.Combine(servers.NewFolder("config"), "NetBackOfficeUpdate.exe.config"), "", source, Servers.FtpHost, servers.HttpUrl + "tomcat8.zip");
        }

        [Fact]
        public void DownloadAndInstallExtractsTomcatAndMigratesTheSource()
        {
            ServeZip(21 * 1024 * 1024);
            // This Source named capexweb holds a settings file, a nested page, WEB-INF, dgcx and
            // CHEQUE; each must reach the installed capexweb.
            string source = Path.Combine(servers.NewFolder("old"), "capexweb");
            Directory.CreateDirectory(Path.Combine(source, "capexweb"));
            Directory.CreateDirectory(Path.Combine(source, "WEB-INF"));
            File.WriteAllText(Path.Combine(source, "app.properties"), "settings");
            File.WriteAllText(Path.Combine(source, "capexweb", "page.jsp"), "old page");
            File.WriteAllText(Path.Combine(source, "WEB-INF", "web.xml"), "web");
            Directory.CreateDirectory(Path.Combine(source, "dgcx"));
            File.WriteAllText(Path.Combine(source, "dgcx", "rates.jsp"), "rates");
            Directory.CreateDirectory(Path.Combine(source, "capexweb", "CHEQUE"));
            File.WriteAllText(Path.Combine(source, "capexweb", "CHEQUE", "1.jpg"), "cheque");

            using (var app = new AppRun(Config(source)))
            {
                app.Click("button4");
                // Allows 120 seconds to download and extract about 21 MiB; on failure the
                // assertion prints every recorded message.
                Assert.True(app.WaitForMessage("Your NetBackOffice is Up-to-date", 120), string.Join("\n", app.Messages()));
                Assert.Contains(app.Messages(), m => m.Contains("Do You Want to Extract files"));
            }
            string capexweb = Path.Combine(tomcat, "webapps", "capexweb");
            Assert.Equal("tomcat page", File.ReadAllText(Path.Combine(capexweb, "index.jsp")));
            // The zip holds neither logs nor temp, so the program makes them.
            Assert.True(Directory.Exists(Path.Combine(tomcat, "logs")));
            Assert.True(Directory.Exists(Path.Combine(tomcat, "temp")));
            Assert.Equal("settings", File.ReadAllText(Path.Combine(capexweb, "app.properties")));
            Assert.Equal("old page", File.ReadAllText(Path.Combine(capexweb, "capexweb", "page.jsp")));
            Assert.Equal("rates", File.ReadAllText(Path.Combine(capexweb, "dgcx", "rates.jsp")));
            Assert.Equal("cheque", File.ReadAllText(Path.Combine(capexweb, "capexweb", "CHEQUE", "1.jpg")));
            // WEB-INF is renamed in Source to WEB-INF_OLD with its contents; it is not carried
            // into the install.
            Assert.Equal("web", File.ReadAllText(Path.Combine(source, "WEB-INF_OLD", "web.xml")));
            Assert.False(Directory.Exists(Path.Combine(source, "WEB-INF")));
        }

        [Fact]
        public void DownloadAndInstallRefusesAnInstalledTomcatAShortZipAndABrokenZip()
        {
            string source = Path.Combine(servers.NewFolder("kept"), "capexweb");
            Directory.CreateDirectory(Path.Combine(source, "WEB-INF"));
            using (var app = new AppRun(Config(source)))
            {
                // Made after the window starts and before the click, so the check happens on the
                // click.
                Directory.CreateDirectory(Path.Combine(tomcat, "webapps", "capexweb"));
                app.Click("button4");
                Assert.True(app.WaitForMessage("Tomcat Already installed", 30), string.Join("\n", app.Messages()));

                Directory.Delete(tomcat, true);
                // A zip of about one kilobyte: the program stops before it asks to extract.
                ServeZip(1024);
                app.Click("button4");
                Assert.True(app.WaitForMessage("File not downloded properly", 60), string.Join("\n", app.Messages()));
                Assert.DoesNotContain(app.Messages(), m => m.Contains("Do You Want to Extract files"));

                // 21 MiB of zero bytes is large enough to be downloaded, but it is not a zip, so
                // extraction fails.
                File.WriteAllBytes(Path.Combine(servers.HttpRoot, "tomcat8.zip"), new byte[21 * 1024 * 1024]);
                app.Click("button4");
                Assert.True(app.WaitForMessage("Extract files failed", 60), string.Join("\n", app.Messages()));
            }
            // None of the three attempts extracted anything, and the source WEB-INF was left in
            // place.
            Assert.False(Directory.Exists(Path.Combine(tomcat, "webapps")));
            Assert.True(Directory.Exists(Path.Combine(source, "WEB-INF")));
        }
    }
}
