/*
 * Runs a real pyftpdlib FTP server as a child process on a free loopback port, serving a temp
 * folder that holds a version file. It then calls UpdateFrom.ReadServerVersion once with the right
 * login and once with a wrong password. WaitForPort polls until the server accepts connections,
 * and the finally block kills the server and deletes the folder whatever the asserts do.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalvaRa.Helper.FTP;
using CalvaRa.Manager.Programm;
using Xunit;

namespace CalvaRa.Tests
{
    /// <summary>
    /// The update check, against a python3-pyftpdlib server the test starts on 127.0.0.1.
    /// </summary>
    public class UpdateCheckTests
    {
        [Fact]
        public void ReadsVersionFileAndRejectsWrongPassword()
        {
            string folder = TestDb.TempFile("ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The assertion below expects Version 2.5.1 even though the file ends with a newline.
            File.WriteAllText(Path.Combine(folder, "version.txt"), "2.5.1\n");

            // Binding to port 0 lets the system pick a free port, which is read and released
            // before the server binds it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                string.Format("-m pyftpdlib -i 127.0.0.1 -p {0} -d \"{1}\" -u calvara -P secret", port, folder))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Standard error is redirected and drained asynchronously into an empty handler, so
            // the child cannot stall on a full pipe.
            server.ErrorDataReceived += (s, e) => { };
            server.BeginErrorReadLine();
            try
            {
                WaitForPort(port);

                Assert.Equal(new Version(2, 5, 1), UpdateFrom.ReadServerVersion("127.0.0.1", port, "calvara", "secret", "version.txt"));

                FTPException error = Assert.Throws<FTPException>(() => UpdateFrom.ReadServerVersion("127.0.0.1", port, "calvara", "wrong", "version.txt"));
                // The expected message is taken from an FTPException built with the same code, so
                // the test does not depend on the text.
                Assert.Equal(new FTPException(6).Message, error.Message);
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        private static void WaitForPort(int port)
        {
            // It makes 100 tries, 100 ms apart, so it waits about 10 seconds before giving up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A successful connection is closed again by the using block, and the method
                    // returns.
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("The FTP server did not start.");
        }
    }
}
