// Stand-in for the USB HID bootloader device, which can't be had here. It listens on localhost at
// the port that UsbLibrary's stand-in connects to (BOOTLOADER_PORT), announces its vendor and
// product id, and answers the wizard's handshake, write and reset commands. Stopping it is
// unplugging the device.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UsbLibrary;

namespace BootloaderDevice
{
    public class Device
    {
        public const int VendorId = 7948;
        public const int ProductId = 8192;
        /// <summary>
        /// Bytes stored by one write: one padded record's data.
        /// </summary>
        public const int RowSize = 32;

        public readonly byte[] Memory = new byte[0x10000];

        static void Main()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, UsbHidPort.Port);
            listener.Start();
            Console.WriteLine("Bootloader device listening on port " + UsbHidPort.Port);
            new Device().Serve(listener);
        }

        /// <summary>
        /// Serves one host connection after another.
        /// </summary>
        public void Serve(TcpListener listener)
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Talk(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private void Talk(NetworkStream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((ushort)VendorId);
            writer.Write((ushort)ProductId);
            BinaryReader reader = new BinaryReader(stream);
            byte[] report;
            while ((report = reader.ReadBytes(UsbHidPort.ReportSize)).Length == UsbHidPort.ReportSize)
            {
                if (report[1] != 0xBC || report[2] != 0x9E)
                {
                    continue;
                }
                byte[] answer = new byte[UsbHidPort.ReportSize];
                answer[1] = 0xD3;
                answer[2] = 0x7B;
                answer[3] = report[3];
                switch (report[3])
                {
                    case 0x03:
                        Console.WriteLine("handshake");
                        break;
                    case 0x01:
                        int address = report[4] << 8 | report[5];
                        Buffer.BlockCopy(report, 6, Memory, address, Math.Min(RowSize, Memory.Length - address));
                        int sum = 0;
                        for (int i = 6; i < report.Length; i++)
                        {
                            sum += report[i];
                        }
                        answer[4] = (byte)(sum >> 8);
                        answer[5] = (byte)sum;
                        Console.WriteLine("write {0:X4}: {1}", address, BitConverter.ToString(report, 6, RowSize).Replace("-", ""));
                        break;
                    case 0x06:
                        Console.WriteLine("reset");
                        continue;
                    default:
                        continue;
                }
                writer.Write(answer);
            }
        }
    }
}
