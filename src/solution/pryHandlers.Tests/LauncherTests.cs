/*
 * Runs the launcher end to end against real processes. Each test builds a server folder and a
 * client folder. It runs PatchGen in the server folder, starts server.py on a free local port, and
 * launches pryLauncher in the client folder. It then clicks the start button with xdotool. The
 * tests check the files on disk, an error dialog, and the pixels of the total progress bar. They
 * need mono, python3 and xdotool on a running X display.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace pryHandlers.Tests
{
    public class LauncherTests : IDisposable
    {
        string bin = AppDomain.CurrentDomain.BaseDirectory, client;
        int port;
        Process servers, launcher;

        Process Run(string file, string args, string dir)
        {
            // Standard input and output are redirected so callers can close PatchGen's input and
            // read xdotool's printed window ids.
            var info = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Processes started after port is chosen send their HTTP requests to the local server
            // script through this proxy setting.
            info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + port;
            return Process.Start(info);
        }

        /// <summary>
        /// Client a.txt starts with old content and sub/b.txt is absent from the client. Passing a
        /// server-relative name deletes that file after PatchGen has listed it, so the patch still
        /// names a file the server can't serve. Returns the launcher window id.
        /// </summary>
        string ClickIniciar(string missingOnServer)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string server = Directory.CreateDirectory(Path.Combine(root, "server", "sub")).Parent.FullName;
            client = Directory.CreateDirectory(Path.Combine(root, "client")).FullName;
            File.WriteAllText(Path.Combine(server, "a.txt"), "new a");
            File.WriteAllText(Path.Combine(server, "c.txt"), "new c");
            File.WriteAllText(Path.Combine(server, "sub", "b.txt"), "new b");
            File.WriteAllText(Path.Combine(client, "a.txt"), "old a");
            Process patchGen = Run("mono", Path.Combine(bin, "PatchGen.exe"), server);
            patchGen.StandardInput.Close();
            patchGen.WaitForExit();
            if (missingOnServer != null)
                File.Delete(Path.Combine(server, missingOnServer));
            foreach (string name in new[] { "pryLauncher.exe", "pryLauncher.exe.config", "pryHandlers.dll", "Launcher.dll", "Gunz.exe" })
                File.Copy(Path.Combine(bin, name), Path.Combine(client, name));

            // Binding to port 0 makes the OS pick a free port. The listener is stopped at once so
            // server.py can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            servers = Run("python3", $"server.py {server} {port}", bin);
            // Polls up to 50 times, 100 ms apart, so the test waits about 5 seconds for the server
            // to accept connections.
            for (int i = 0; i < 50 && !new clsServerStatus().PingHost("127.0.0.1", port); i++)
                Thread.Sleep(100);
            launcher = Run("mono", "pryLauncher.exe", client);
            // --sync blocks until a visible window with the form's title exists, and the first
            // output line is its id.
            string window = Run("xdotool", "search --sync --onlyvisible --name Ralsalix", bin).StandardOutput.ReadLine();
            Thread.Sleep(1000);
            // 244,141 falls inside btnStart, which the designer places at 207,130 with size 75x23.
            Run("xdotool", $"mousemove --window {window} 244 141 click 1", bin).WaitForExit();
            return window;
        }

        public void Dispose()
        {
            // The server is always killed. The launcher is killed only if it hasn't already
            // exited.
            servers.Kill();
            if (!launcher.HasExited)
                launcher.Kill();
        }

        [Fact]
        public void IniciarDownloadsTheMissingAndChangedFilesThenStartsTheGame()
        {
            ClickIniciar(null);
            Assert.True(launcher.WaitForExit(60000));
            Assert.Equal("new a", File.ReadAllText(Path.Combine(client, "a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(client, "sub", "b.txt")));
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(client, "gunz_started.txt")); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(client, "gunz_started.txt")));
        }

        [Fact]
        public void AFileMissingOnTheServerShowsTheErrorWithTheTotalProgressSoFar()
        {
            string window = ClickIniciar("sub/b.txt");
            // timeout caps the wait at 30 seconds; if no window titled exactly Error appears,
            // ReadLine returns null.
            string dialog = Run("timeout", "30 xdotool search --sync --onlyvisible --name ^Error$", bin).StandardOutput.ReadLine();
            Assert.NotNull(dialog);
            Thread.Sleep(500);
            // The --shell output lines are WINDOW=, X=, Y=..., so place[1] and place[2] hold the
            // position after their two-character prefix.
            string[] place = Run("xdotool", $"getwindowgeometry --shell {window}", bin).StandardOutput.ReadToEnd().Split('\n');
            using (var pbTotal = new Bitmap(270, 1))
            {
                using (var screen = Graphics.FromImage(pbTotal))
                    screen.CopyFromScreen(int.Parse(place[1].Substring(2)) + 12, int.Parse(place[2].Substring(2)) + 112, 0, 0, pbTotal.Size);
                // At least one pixel in columns 3 to 82 must differ from column 260. That means
                // the bar's left part is filled while its right end is not.
                Assert.Contains(Enumerable.Range(3, 80), x => pbTotal.GetPixel(x, 0) != pbTotal.GetPixel(260, 0));
            }
            Run("xdotool", $"key --window {dialog} Return", bin).WaitForExit();
            Assert.True(launcher.WaitForExit(10000));
            Assert.False(File.Exists(Path.Combine(client, "gunz_started.txt")));
        }
    }
}
