using System;
using System.Net;
using System.Net.Sockets;
using Xunit.Runner.InProc.SystemConsole;

namespace UsbApp.Tests
{
    static class Program
    {
        /// <summary>
        /// Under Mono the X display can fail to open while another thread sets an environment
        /// variable, or when a socket was closed just before. So the display is opened first, and
        /// the free port for the device stand-in is chosen before the runner starts its threads.
        /// </summary>
        static int Main(string[] args)
        {
            Wizard.StartUi();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable("BOOTLOADER_PORT", ((IPEndPoint)probe.LocalEndpoint).Port.ToString());
            probe.Stop();
            return ConsoleRunner.Run(args).GetAwaiter().GetResult();
        }
    }
}
