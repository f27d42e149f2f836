/*
 * Runs the Update button (button5) of NetUpdate against FTP servers run from the fixture. Target
 * is written with backslashes, as the program shows it. Remote writes a server file and pins its
 * time to ServerTime; Local writes a local file. The tests check which files are fetched and
 * listed, that downloaded files take the server's time, and that chkjarfiles limits the update to
 * WEB-INF. They also check that the program stops on a missing target, a refused login, missing
 * folders or a file the server will not send, and that starting the window keeps every config key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace NetBackOfficeUpdate.Tests
{
    [Collection("servers")]
    public class UpdateTests
    {
        /// <summary>
        /// One UTC time for every server file, so the server side of the program's time comparison
        /// is fixed.
        /// </summary>
        static readonly DateTime ServerTime = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        readonly Servers servers;

        public UpdateTests(Servers servers)
        {
            this.servers = servers;
            servers.ClearFtp();
        }

        /// <summary>
        /// Tests that need a different server pass host, as an FTP URL for another loopback address
        /// over the same folder.
        /// </summary>
        string Config(string target, string source, string host = Servers.FtpHost)
        {
            return AppRun.WriteConfig(Path.Combine(servers.NewFolder("config"), "NetBackOfficeUpdate.exe.config"), target, source, host, servers.HttpUrl + "tomcat8.zip");
        }

        void Remote(string path, string text)
        {
            string file = Path.Combine(servers.FtpRoot, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            File.SetLastWriteTimeUtc(file, ServerTime);
        }

        static string Local(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void StartShowsTheDefaultFoldersAndKeepsTheSettings()
        {
            string config = Config("", "");
            // Puts a value into folder, so the test can see that starting and closing the window
            // leaves it as it is.
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"folder\" value=\"\"", "key=\"folder\" value=\"/saved/capexweb\""));
            // Two starts, so the second reads the file as the first one left it.
            for (int start = 0; start < 2; start++)
            {
                using (var app = new AppRun(config))
                {
                    string drive = app.Text("comboBox1");
                    // Both labels derive from the drive in comboBox1: a drive "C:\" gives
                    // "C:\tomcat\webapps\capexweb" and "C:\capexweb".
                    Assert.Equal(drive + "tomcat\\webapps\\capexweb", app.Text("label2"));
                    Assert.Equal(drive + "capexweb", app.Text("label4"));
                    Assert.DoesNotContain(app.Messages(), m => m.StartsWith("exception"));
                }
                string saved = File.ReadAllText(config);
                Assert.All(new[] { "folder", "Target", "Source", "host", "url" }, key => Assert.Contains("key=\"" + key + "\"", saved));
                Assert.Contains("key=\"folder\" value=\"/saved/capexweb\"", saved);
            }
        }

        [Fact]
        public void UpdateDownloadsNewAndChangedFilesWithTheServerTimeAndKeepsTheFolders()
        {
            string tomcat = Path.Combine(servers.NewFolder("update"), "tomcat");
            string capexweb = Path.Combine(tomcat, "webapps", "capexweb");
            // The program resolves this backslash path to the same folder as capexweb, which the
            // file asserts below rely on.
            string target = tomcat + "\\webapps\\capexweb";
            string source = servers.NewFolder("old");
            Remote("webapps/capexweb/WEB-INF/lib/new.jar", "new jar");
            Remote("webapps/capexweb/WEB-INF/changed.xml", "changed on the server");
            Remote("webapps/capexweb/images/same.png", "server png");
            // The local copy is older than the server's, so the file counts as changed.
            File.SetLastWriteTimeUtc(Local(Path.Combine(capexweb, "WEB-INF", "changed.xml"), "old"), new DateTime(2019, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            string same = Local(Path.Combine(capexweb, "images", "same.png"), "local png");
            // Gives same.png exactly the time the program reads from the server. Its different
            // content is then left alone, showing that the comparison goes by time, not by
            // content.
            var ftp = new FTP(Servers.FtpHost, Servers.FtpUser, Servers.FtpPassword);
            DateTime serverTime = ftp.getFileCreatedDateTime("/webapps/capexweb/images/same.png");
            File.SetLastWriteTime(same, serverTime);
            string config = Config(target, source);

            using (var app = new AppRun(config))
            {
                app.Click("button5");
                Assert.True(app.WaitForMessage("Your NetBackOffice is Up-to-date", 60), string.Join("\n", app.Messages()));
                string[] rows = app.Rows();
                // Only new.jar and changed.xml are listed; the unchanged same.png is not.
                Assert.Equal(2, rows.Length);
                Assert.Contains(rows, r => r.StartsWith("/webapps/capexweb/WEB-INF/lib/new.jar|"));
                Assert.Contains(rows, r => r.StartsWith("/webapps/capexweb/WEB-INF/changed.xml|"));
            }
            Assert.Equal("new jar", File.ReadAllText(Path.Combine(capexweb, "WEB-INF", "lib", "new.jar")));
            Assert.Equal("changed on the server", File.ReadAllText(Path.Combine(capexweb, "WEB-INF", "changed.xml")));
            Assert.Equal("local png", File.ReadAllText(same));
            // Downloaded files take the server time as the FTP class reports it.
            Assert.Equal(serverTime, File.GetLastWriteTime(Path.Combine(capexweb, "WEB-INF", "lib", "new.jar")));
            Assert.Equal(serverTime, File.GetLastWriteTime(Path.Combine(capexweb, "WEB-INF", "changed.xml")));

            // A fresh start reads the saved config, so the labels show the Target and Source
            // given.
            using (var app = new AppRun(config))
            {
                Assert.Equal(target, app.Text("label2"));
                Assert.Equal(source, app.Text("label4"));
                Assert.DoesNotContain(app.Messages(), m => m.StartsWith("exception"));
            }
        }

        [Fact]
        public void UpdateReportsAFileItCouldNotDownloadAndKeepsItsOldTime()
        {
            string tomcat = Path.Combine(servers.NewFolder("notsent"), "tomcat");
            string changed = Local(Path.Combine(tomcat, "webapps", "capexweb", "WEB-INF", "changed.xml"), "old");
            DateTime old = new DateTime(2019, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(changed, old);
            Remote("webapps/capexweb/WEB-INF/changed.xml", "changed on the server");
            // This server lists WEB-INF and gives its sizes and times, but sends none of its files.
            Process refusing = servers.ServeFtp("127.0.0.3", "a.override_perm('" + Servers.FtpUser + "', '" + Path.Combine(servers.FtpRoot, "webapps", "capexweb", "WEB-INF") + "', 'el', True)");
            try
            {
                // The same folder, served by the refusing server on its own loopback address.
                using (var app = new AppRun(Config(tomcat + "\\webapps\\capexweb", "", "ftp://127.0.0.3")))
                {
                    app.Click("button5");
                    Assert.True(app.WaitForMessage("could not be updated", 60), string.Join("\n", app.Messages()));
                    Assert.DoesNotContain(app.Messages(), m => m.Contains("Up-to-date"));
                    // A file that fails is neither listed nor followed by the up-to-date message.
                    Assert.Empty(app.Rows());
                }
            }
            finally
            {
                refusing.Kill();
            }
            // Both the content and the time of the local file are as before.
            Assert.Equal("old", File.ReadAllText(changed));
            Assert.Equal(old, File.GetLastWriteTimeUtc(changed));
        }

        [Fact]
        public void JarFilesOnlyDownloadsOnlyWebInf()
        {
            string tomcat = Path.Combine(servers.NewFolder("jars"), "tomcat");
            // Makes every folder the jar-only update looks for. With only WEB-INF present, the
            // last test gets the missing folders message.
            foreach (string folder in new[] { "WEB-INF", "capexweb", "commexonline", "dgcx", "dponline", "fxfutures" })
            {
                Directory.CreateDirectory(Path.Combine(tomcat, "webapps", "capexweb", folder));
            }
            Remote("webapps/capexweb/WEB-INF/lib/x.jar", "jar");
            // This file lies outside WEB-INF, so a jar-only update must skip it.
            Remote("webapps/capexweb/spot/page.jsp", "page");

            using (var app = new AppRun(Config(tomcat + "\\webapps\\capexweb", "")))
            {
                app.Check("chkjarfiles");
                app.Click("button5");
                Assert.True(app.WaitForMessage("Your NetBackOffice is Up-to-date", 60), string.Join("\n", app.Messages()));
                Assert.Single(app.Rows());
            }
            Assert.Equal("jar", File.ReadAllText(Path.Combine(tomcat, "webapps", "capexweb", "WEB-INF", "lib", "x.jar")));
            Assert.False(File.Exists(Path.Combine(tomcat, "webapps", "capexweb", "spot", "page.jsp")));
        }

        [Fact]
        public void UpdateStopsOnAMissingTargetARefusedLoginAndMissingFolders()
        {
            string tomcat = Path.Combine(servers.NewFolder("refused"), "tomcat");
            using (var app = new AppRun(Config(tomcat + "\\webapps\\capexweb", "")))
            {
                app.Click("button5");
                // The target folder does not exist yet.
                Assert.True(app.WaitForMessage("InstalationFolder not found", 30), string.Join("\n", app.Messages()));
            }

            Directory.CreateDirectory(Path.Combine(tomcat, "webapps", "capexweb"));
            Remote("webapps/capexweb/WEB-INF/lib/x.jar", "jar");
            // A second server over the same folder on another loopback address, with a password
            // other than the one the program uses, so its login is refused.
            Process other = Servers.Serve("127.0.0.2", 21, "-m pyftpdlib -i 127.0.0.2 -p 21 -u \"" + Servers.FtpUser + "\" -P other -d \"" + servers.FtpRoot + "\"");
            try
            {
                using (var app = new AppRun(Config(tomcat + "\\webapps\\capexweb", "", "ftp://127.0.0.2")))
                {
                    app.Click("button5");
                    Assert.True(app.WaitForMessage("Please Check Your Internet Connection and FTP port", 30), string.Join("\n", app.Messages()));
                }
            }
            finally
            {
                other.Kill();
            }
            // Nothing was fetched after the refused login.
            Assert.False(File.Exists(Path.Combine(tomcat, "webapps", "capexweb", "WEB-INF", "lib", "x.jar")));

            string partial = Path.Combine(servers.NewFolder("partial"), "tomcat");
            // Only WEB-INF exists, so with chkjarfiles checked the update stops before it fetches
            // anything.
            Directory.CreateDirectory(Path.Combine(partial, "webapps", "capexweb", "WEB-INF"));
            using (var app = new AppRun(Config(partial + "\\webapps\\capexweb", "")))
            {
                app.Check("chkjarfiles");
                app.Click("button5");
                Assert.True(app.WaitForMessage("NetBackOffice Update found missing folders", 30), string.Join("\n", app.Messages()));
            }
            Assert.False(File.Exists(Path.Combine(partial, "webapps", "capexweb", "WEB-INF", "lib", "x.jar")));
        }
    }
}
