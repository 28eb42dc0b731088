using System;

namespace UsbApp
{
    /// <summary>
    /// State shared by the write worker and the usb event handlers.
    /// </summary>
    public static class Singleton
    {
        public static bool Connecting;
        public static bool FeedbackReceived;
        public static UInt16 CheckSum;
    }
}
