// Stand-in for the hex helpers of the third-party UsbLibrary component, which no registry serves.
using System;

namespace UsbLibrary
{
    /// <summary>
    /// ContinuousHex: hex digit pairs with nothing between them, such as "1960".
    /// </summary>
    public enum Format
    {
        ContinuousHex
    }

    public static class HexEncoding
    {
        public static byte[] GetBytes(string hex, out int count)
        {
            return GetBytes(hex, out count, Format.ContinuousHex);
        }

        /// <summary>
        /// Each pair of hex digits, in order, becomes one byte: "1960" gives 0x19, 0x60.
        /// </summary>
        public static byte[] GetBytes(string hex, out int count, Format format)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            count = bytes.Length;
            return bytes;
        }
    }
}
