/*
 * Runs a Python web server from the stubs folder on a fixed local port, and routes web requests
 * through it by setting the proxy variable in the static constructor. Clicking the console's test
 * button is expected to record two messages: the client's address, then the version entries from
 * the versions file. Without the server, both messages are expected to carry a web exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

namespace CT7.Tests
{
    /// <summary>The console's test button (public address, then the update check) through the web stand-in.</summary>
    public class UpdateCheckTests
    {
        const int Port = 18087;

        static UpdateCheckTests()
        {
            // Mono's HttpWebRequest takes its proxy from http_proxy on first use.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
        }

        /// <summary>
        /// The compiler fills in this source file's path; the stubs folder sits beside the folder
        /// that holds it.
        /// </summary>
        static string Stubs([CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "stubs");
        }

        [Fact]
        public void TestButtonShowsTheClientAddressThenTheVersionsOfTheDataFile()
        {
            Process server = Process.Start(new ProcessStartInfo("python3", Path.Combine(Stubs(), "webstandin.py") + " " + Port) { UseShellExecute = false });
            try
            {
                // Polls for up to 10 s until the server accepts connections, so the click does not
                // come before it is listening.
                Assert.True(App.Wait(() => { using (TcpClient c = new TcpClient()) { c.Connect("127.0.0.1", Port); return true; } }, 10000));
                App.ClearMessages();
                App.Click(App.Main, "m_testBtn");
                Assert.Equal(2, App.Messages.Count);
                Assert.Equal("|127.0.0.1", App.Messages[0]);
                // Lines without '=' and lines starting with '#' are skipped; each "key = value"
                // line must appear trimmed in the second message as "s_key:value".
                foreach (string line in File.ReadAllLines(Path.Combine(Stubs(), "webstandin-versions.txt")))
                    if (line.Contains("=") && !line.StartsWith("#"))
                        Assert.Contains("s_" + line.Split('=')[0].Trim() + ":" + line.Split('=')[1].Trim(), App.Messages[1]);
            }
            finally { server.Kill(); server.WaitForExit(); }
        }

        [Fact]
        public void TestButtonShowsTheErrorWhenTheServerCannotBeReached()
        {
            App.ClearMessages();
            App.Click(App.Main, "m_testBtn");
            Assert.Equal(2, App.Messages.Count);
            // No server is listening on the proxy port here, so both requests fail.
            Assert.All(App.Messages, m => Assert.Contains("System.Net.WebException", m));
        }
    }
}
