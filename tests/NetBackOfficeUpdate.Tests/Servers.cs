using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace NetBackOfficeUpdate.Tests
{
    /// <summary>
    /// The local stand-ins for the update and download servers (../shared/RUNNING.md): Debian's
    /// pyftpdlib on 127.0.0.1:21 with the user that init() logs in as, and Python's http.server,
    /// each serving a fresh folder under /tmp that the tests fill.
    /// </summary>
    public sealed class Servers : IDisposable
    {
        public const string FtpHost = "ftp://127.0.0.1";
        public const string FtpUser = "<ftp-user>";
        public const string FtpPassword = "<ftp-password>";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "nbu-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string FtpRoot;
        public readonly string HttpRoot;
        public readonly string HttpUrl;
        readonly Process ftp;
        readonly Process http;

        public Servers()
        {
            // Under Mono, FluentFTP reads now and then timed out here although the server had answered;
            // each server's stderr reader holds a pool thread, and a larger pool minimum stopped it
            // (the likely cause, not proven).
            ThreadPool.SetMinThreads(16, 16);
            FtpRoot = Directory.CreateDirectory(Path.Combine(Root, "ftp")).FullName;
            HttpRoot = Directory.CreateDirectory(Path.Combine(Root, "http")).FullName;
            ftp = Serve("127.0.0.1", 21, "-m pyftpdlib -i 127.0.0.1 -p 21 -u \"" + FtpUser + "\" -P \"" + FtpPassword + "\" -d \"" + FtpRoot + "\" -w");
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            http = Serve("127.0.0.1", port, "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + HttpRoot + "\"");
            HttpUrl = "http://127.0.0.1:" + port + "/";
        }

        /// <summary>Starts /usr/bin/python3 with the arguments and waits until it listens.</summary>
        public static Process Serve(string address, int port, string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false, RedirectStandardError = true });
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                try
                {
                    using (new TcpClient(address, port))
                    {
                        return process;
                    }
                }
                catch (SocketException)
                {
                }
            }
            throw new InvalidOperationException("python3 " + arguments + " did not start");
        }

        /// <summary>
        /// Starts pyftpdlib on address:21 over the FTP folder, with init()'s user, after running
        /// the Python statements in setup on its authorizer a.
        /// </summary>
        public Process ServeFtp(string address, string setup)
        {
            return Serve(address, 21, "-c \"from pyftpdlib import authorizers, handlers, servers; a = authorizers.DummyAuthorizer(); "
                + "a.add_user('" + FtpUser + "', '" + FtpPassword + "', '" + FtpRoot + "', 'elradfmw'); handlers.FTPHandler.authorizer = a; "
                + "s = servers.FTPServer(('" + address + "', 21), handlers.FTPHandler); " + setup + "; s.serve_forever()\"");
        }

        /// <summary>Empties the FTP server's folder.</summary>
        public void ClearFtp()
        {
            foreach (string d in Directory.GetDirectories(FtpRoot))
            {
                Directory.Delete(d, true);
            }
            foreach (string f in Directory.GetFiles(FtpRoot))
            {
                File.Delete(f);
            }
        }

        /// <summary>A new empty folder under the tests' folder.</summary>
        public string NewFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8))).FullName;
        }

        public void Dispose()
        {
            foreach (Process p in new[] { ftp, http })
            {
                try { p.Kill(); } catch (InvalidOperationException) { }
            }
            Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("servers")]
    public class ServersCollection : ICollectionFixture<Servers>
    {
    }
}
