// Stand-in for the third-party UsbLibrary USB HID component, which no registry serves. Instead of
// Windows' HID API it reaches the bootloader device stand-in (stubs/BootloaderDevice) over TCP on
// localhost, at the port that the environment variable BOOTLOADER_PORT names.
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace UsbLibrary
{
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

    public class DataRecievedEventArgs : EventArgs
    {
        /// <summary>
        /// The whole report received: report id 0, then 64 bytes.
        /// </summary>
        public readonly byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public class UsbHidPort : Component
    {
        public const int ReportSize = 65;
        public const int DefaultPort = 47948;

        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public HidDevice Device { get; private set; }

        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event EventHandler OnDataSend;
        public event DataRecievedEventHandler OnDataRecieved;

        private Thread presenceCheck;
        private TcpClient client;
        private volatile bool disposed;

        public UsbHidPort(IContainer container)
        {
            container.Add(this);
        }

        public static int Port
        {
            get
            {
                int port;
                return int.TryParse(Environment.GetEnvironmentVariable("BOOTLOADER_PORT"), out port) ? port : DefaultPort;
            }
        }

        /// <summary>
        /// Starts the presence check; a recreated handle keeps the check already running.
        /// </summary>
        public void RegisterHandle(IntPtr handle)
        {
            if (presenceCheck != null)
            {
                return;
            }
            presenceCheck = new Thread(CheckPresence) { IsBackground = true };
            presenceCheck.Start();
        }

        public void ParseMessages(ref Message m)
        {
            // Device changes are found by the presence check that RegisterHandle starts.
        }

        /// <summary>
        /// Connects about every half second while no device is connected, then reads its reports
        /// until the connection drops. The first try waits too, so that the window handle is
        /// complete before any device event.
        /// </summary>
        private void CheckPresence()
        {
            while (true)
            {
                Thread.Sleep(500);
                if (disposed)
                {
                    return;
                }
                try
                {
                    client = new TcpClient();
                    client.Connect(IPAddress.Loopback, Port);
                    Read(new BinaryReader(client.GetStream()));
                }
                catch (Exception)
                {
                }
                client.Close();
            }
        }

        private void Read(BinaryReader reader)
        {
            // The device first announces its vendor and product id.
            int vendorId = reader.ReadUInt16();
            int productId = reader.ReadUInt16();
            Raise(OnDeviceArrived);
            bool specified = vendorId == VendorId && productId == ProductId;
            try
            {
                if (specified)
                {
                    Device = new HidDevice(this, client.GetStream());
                    Raise(OnSpecifiedDeviceArrived);
                }
                while (true)
                {
                    byte[] report = reader.ReadBytes(ReportSize);
                    if (report.Length < ReportSize)
                    {
                        break;
                    }
                    if (specified && OnDataRecieved != null && !disposed)
                    {
                        OnDataRecieved(this, new DataRecievedEventArgs(report));
                    }
                }
            }
            finally
            {
                if (specified)
                {
                    Device = null;
                    Raise(OnSpecifiedDeviceRemoved);
                }
                Raise(OnDeviceRemoved);
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null && !disposed)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal void DataSent()
        {
            Raise(OnDataSend);
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            if (client != null)
            {
                client.Close();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The connected device that matches the port's VendorId and ProductId.
    /// </summary>
    public class HidDevice
    {
        private readonly UsbHidPort port;
        private readonly Stream stream;

        internal HidDevice(UsbHidPort port, Stream stream)
        {
            this.port = port;
            this.stream = stream;
        }

        /// <summary>
        /// Zero-pads data to one report, raises OnDataSend, then writes the report.
        /// </summary>
        public void SendData(byte[] data)
        {
            byte[] report = new byte[UsbHidPort.ReportSize];
            Buffer.BlockCopy(data, 0, report, 0, Math.Min(data.Length, report.Length));
            port.DataSent();
            lock (stream)
            {
                stream.Write(report, 0, report.Length);
            }
        }
    }
}
