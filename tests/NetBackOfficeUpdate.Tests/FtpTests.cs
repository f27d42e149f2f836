/*
 * Tests the program's FTP class directly against the fixture's local FTP server. One test goes
 * through its file and folder calls and a failed login; the other checks the progress and
 * completion events on a file of several megabytes. The constructor empties the server folder, so
 * listings see only what the test itself made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FluentFTP;
using Xunit;

namespace NetBackOfficeUpdate.Tests
{
    /// <summary>
    /// Every class in the "servers" collection shares one Servers instance, and xUnit does not run
    /// them in parallel.
    /// </summary>
    [Collection("servers")]
    public class FtpTests
    {
        readonly Servers servers;

        public FtpTests(Servers servers)
        {
            this.servers = servers;
            // The fixture outlives each test, so files left on the server by earlier tests are
            // removed here.
            servers.ClearFtp();
        }

        [Fact]
        public void PublicCallsWorkOnTheServerAndAWrongPasswordFailsInTheConstructor()
        {
            string local = servers.NewFolder("ftp-calls");
            File.WriteAllText(Path.Combine(local, "up.txt"), "twelve bytes");
            var when = new DateTime(2021, 3, 4, 5, 6, 7, DateTimeKind.Utc);
            // The constructor already logs in; the last assertion relies on a wrong password
            // throwing here.
            var ftp = new FTP(Servers.FtpHost, Servers.FtpUser, Servers.FtpPassword);

            ftp.createDirectory("/dir/sub");
            ftp.upload("/dir/sub/up.txt", Path.Combine(local, "up.txt"));
            Assert.Equal("twelve bytes", File.ReadAllText(Path.Combine(servers.FtpRoot, "dir/sub/up.txt")));
            // The size comes back as text: "twelve bytes" is 12 ASCII characters, so it reads
            // "12".
            Assert.Equal("12", ftp.getFileSize("/dir/sub/up.txt"));
            // Sets the time on disk, then expects getFileCreatedDateTime to report that same
            // instant once converted to UTC.
            File.SetLastWriteTimeUtc(Path.Combine(servers.FtpRoot, "dir/sub/up.txt"), when);
            Assert.Equal(when, ftp.getFileCreatedDateTime("/dir/sub/up.txt").ToUniversalTime());

            ftp.rename("/dir/sub/up.txt", "/dir/moved.txt");
            // With true, only bare names come back; they are sorted because the server's order is
            // not fixed.
            Assert.Equal(new[] { "moved.txt", "sub" }, ftp.directoryListSimple("/dir", true).OrderBy(n => n));
            // Without the flag, FtpListItems come back for the whole tree, so entries inside /dir
            // appear with full paths.
            List<FtpListItem> items = ftp.directoryListSimple("/");
            Assert.Equal(new[] { "/dir", "/dir/moved.txt", "/dir/sub" }, items.Select(i => i.FullName).OrderBy(n => n));
            Assert.Equal(FtpFileSystemObjectType.File, items.Single(i => i.Name == "moved.txt").Type);

            ftp.download("/dir/moved.txt", Path.Combine(local, "down.txt"));
            Assert.Equal("twelve bytes", File.ReadAllText(Path.Combine(local, "down.txt")));
            ftp.delete("/dir/moved.txt");
            Assert.Equal(new[] { "sub" }, ftp.directoryListSimple("/dir", true));
            // An empty folder lists as one empty string, not as an empty array.
            Assert.Equal(new[] { "" }, ftp.directoryListSimple("/dir/sub", true));

            Assert.ThrowsAny<Exception>(() => new FTP(Servers.FtpHost, Servers.FtpUser, "wrong"));
        }

        [Fact]
        public void DownloadAndUploadRaiseProgressUpTo100AndOneCompletionWithTheByteCount()
        {
            string local = servers.NewFolder("ftp-events");
            // 3 MiB plus 5 is 3145733 bytes. That takes many chunks with a short last one, so the
            // final byte count is a real check.
            byte[] data = new byte[3 * 1024 * 1024 + 5];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(servers.FtpRoot, "big.bin"), data);
            File.WriteAllBytes(Path.Combine(local, "big.bin"), data);
            var ftp = new FTP(Servers.FtpHost, Servers.FtpUser, Servers.FtpPassword);
            var downloads = new List<DownloadProgressEventArgs>();
            var uploads = new List<UploadProgressEventArgs>();
            var completed = new List<FTPOperationCompletedEventArgs>();
            ftp.FTPDownloadProgress += (s, e) => downloads.Add(e);
            ftp.FTPUploadProgress += (s, e) => uploads.Add(e);
            ftp.FTPOpertionCompleted += (s, e) => completed.Add(e);

            ftp.download("/big.bin", Path.Combine(local, "down.bin"));
            // Checked before the upload, so each transfer raises its own completion rather than
            // one at the end.
            Assert.Single(completed);
            ftp.upload("/up.bin", Path.Combine(local, "big.bin"));

            Assert.NotEmpty(downloads);
            Assert.Equal(100, downloads.Last().ProgressPercentage);
            Assert.Equal(data.Length, downloads.Last().BytesReceived);
            Assert.NotEmpty(uploads);
            Assert.Equal(100, uploads.Last().ProgressPercentage);
            Assert.Equal(data.Length, uploads.Last().BytesSended);
            Assert.Equal(2, completed.Count);
            // Both completions report the full 3145733 bytes and 100 percent.
            Assert.All(completed, c => Assert.Equal(data.Length, c.BytesSendRecived));
            Assert.All(completed, c => Assert.Equal(100, c.ProgressPercentage));
        }
    }
}
