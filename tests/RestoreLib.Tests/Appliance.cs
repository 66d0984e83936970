/*
 * Starts HdlGtAppliance.exe under mono as a child process for tests to talk to, listening on a
 * free loopback port. The constructor waits until the process accepts TCP connections, and Dispose
 * kills it. Tests pass Host to the code under test and log in with the Password constant. The
 * constructor flag adds the --gtr argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RestoreLib.Tests
{
    /// <summary>
    /// The HDL-GT / HDL-GTR stand-in of stubs/appliance, started on a free port of 127.0.0.1.
    /// </summary>
    internal sealed class Appliance : IDisposable
    {
        public const string Password = "admin-pw";
        private readonly Process process;
        public readonly int Port;

        public Appliance(bool gtr)
        {
            Port = FreePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HdlGtAppliance.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " " + Password + (gtr ? " --gtr" : ""))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Polls up to 100 times at 100 ms intervals, so a slow start gets about 10 seconds
            // before the TimeoutException. The first successful connect returns at once, and the
            // using block closes that probe connection.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("the appliance stand-in did not start");
        }

        public string Host
        {
            get { return "127.0.0.1:" + Port; }
        }

        /// <summary>
        /// Binds loopback port 0 so the operating system picks an unused port, reads the number it
        /// assigned, then releases it for the child process to bind.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Kills the process only if it is still running, then waits until it has fully exited
        /// before the test goes on.
        /// </summary>
        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
