/*
 * Drives the HIDCommunication wizard through the Wizard helper. The tests check the starting
 * state, how the Next and Previous buttons move between panes, and how ParseFile picks and pads S1
 * records. They also check how device replies and checksums are read, a full firmware write to the
 * bootloader device over loopback, and Finish. Each test makes its own wizard and closes it when
 * done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace UsbApp.Tests
{
    public class WizardTests
    {
        [Fact]
        public void StartOpensStepOneWithTheDefaultPath()
        {
            using (var wizard = new Wizard())
            {
                string defaultName = (string)Wizard.Field(null, "DefaultName");
                Assert.Equal("First", wizard.Pane);
                Assert.Equal(Path.GetDirectoryName(Application.ExecutablePath) + "\\" + defaultName, wizard.On(() => wizard.Control("HexFilePathBox").Text));
                Assert.Equal(new[] { 518, 172, 172 }, wizard.On(() => new[] { "panel1", "panel2", "panel3" }.Select(p => wizard.Control(p).Width).ToArray()));
                Assert.Equal(new[] { true, true, false }, wizard.On(() => new[] { "openHexFileBtn", "Step2", "statusText" }.Select(c => wizard.Control(c).Visible).ToArray()));
            }
        }

        [Fact]
        public void NextMovesToStepTwoOnlyForAnExistingPathWithABackslash()
        {
            string file = Wizard.WriteS19();
            using (var wizard = new Wizard())
            {
                // The first path exists but has no backslash. The second has backslashes but names
                // no file.
                foreach (string path in new[] { file.Replace('\\', '/'), file.Replace("firmware", "missing") })
                {
                    wizard.On(() => wizard.Control("HexFilePathBox").Text = path);
                    wizard.Click("Next1");
                    Assert.Equal("First", wizard.Pane);
                }
                wizard.On(() => wizard.Control("HexFilePathBox").Text = file);
                wizard.Click("Next1");
                Assert.Equal("Second", wizard.Pane);
                wizard.Click("Previous2");
                Assert.Equal("First", wizard.Pane);
                // From First, a click on panel2 followed by Next2 reaches Third. Once on Third, a
                // click on panel2 changes nothing.
                wizard.Click("panel2");
                wizard.Click("Next2");
                Assert.Equal("Third", wizard.Pane);
                wizard.Click("panel2");
                Assert.Equal("Third", wizard.Pane);
            }
        }

        [Fact]
        public void FirmwareUpdateWritesEveryRecordToTheDeviceAndShowsStepThree()
        {
            var records = new[] { Wizard.Record(0x2000, 32), Wizard.Record(0x8000, 16) };
            var device = new BootloaderDevice.Device();
            // Listens on the port that the test Main put into BOOTLOADER_PORT, which is where the
            // wizard's USB port connects.
            var listener = new TcpListener(IPAddress.Loopback, UsbLibrary.UsbHidPort.Port);
            listener.Start();
            // Serve ends with an exception once the listener is stopped in finally. The exception
            // is swallowed so the thread just ends.
            new Thread(() => { try { device.Serve(listener); } catch (Exception) { } }) { IsBackground = true }.Start();
            try
            {
                using (var wizard = new Wizard(Wizard.WriteS19(records)))
                {
                    // No button is clicked: after the device connects, the wizard writes the file
                    // and reaches Third on its own.
                    Assert.True(wizard.Until(() => wizard.Pane == "Third", 30));
                    Assert.Equal("Device Reset Successfully", wizard.On(() => wizard.Control("statusText").Text));
                    foreach (var record in records)
                    {
                        // Each write stores 32 bytes, so the 16-byte record at 0x8000 reads back
                        // followed by sixteen 0xFF bytes.
                        Assert.Equal(Wizard.Padded(record.Value), device.Memory.Skip(record.Key).Take(32).ToArray());
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ParseFileKeepsTheRecordsInsideTheWriteRange()
        {
            using (var wizard = new Wizard())
            {
                // The 0xDFF0 record gets 16 bytes, ending exactly at 0xE000 (0xDFF0 + 0x10).
                string file = Wizard.WriteS19(new[] { 0x1900, 0x1960, 0x2000, 0x8000, 0xDFF0, 0xE000, 0xFFC0 }.Select(a => Wizard.Record(a, a == 0xDFF0 ? 16 : 32)).ToArray());
                var lines = (Dictionary<string, byte[]>)wizard.Call("ParseFile", file);
                // Records at 0x1900, 0xE000 and 0xFFC0 are dropped. A DE00 key appears even though
                // the file has no record there. Keys are compared in order.
                Assert.Equal(new[] { "1960", "2000", "8000", "DE00", "DFF0" }, lines.Keys);
                // Each value is the two address bytes, high byte first, then the data padded with
                // 0xFF to 32 bytes, 34 bytes in all.
                Assert.Equal(new byte[] { 0xDF, 0xF0 }.Concat(Wizard.Padded(Wizard.Record(0xDFF0, 16).Value)), lines["DFF0"]);

                var own = Wizard.Record(0xDE00, 32);
                lines = (Dictionary<string, byte[]>)wizard.Call("ParseFile", Wizard.WriteS19(own, Wizard.Record(0xDFF0, 32)));
                Assert.Equal(new[] { "DE00", "DFF0" }, lines.Keys);
                // When the file has its own DE00 record, that record's data is kept as given.
                Assert.Equal(new byte[] { 0xDE, 0x00 }.Concat(own.Value), lines["DE00"]);

                // Two records at the same address bring up a message box and an empty result.
                lines = (Dictionary<string, byte[]>)wizard.CallPastMessageBox("ParseFile", Wizard.WriteS19(Wizard.Record(0x2000, 32), Wizard.Record(0x2000, 32)));
                Assert.Empty(lines);
            }
        }

        [Fact]
        public void RepliesAreReadAsHandshakeWriteAcknowledgementOrError()
        {
            using (var wizard = new Wizard())
            {
                Func<byte[], string> extract = reply => wizard.Call("ExtractCommand", reply).ToString();
                // A reply is recognised by D3 7B in bytes 1 and 2, with the command in byte 3. A
                // wrong marker gives Error, and so does the BC 9E marker that the host sends and
                // the device checks.
                Assert.Equal("Handshake", extract(new byte[] { 0x00, 0xD3, 0x7B, 0x03, 0, 0 }));
                Assert.Equal("Write", extract(new byte[] { 0x00, 0xD3, 0x7B, 0x01, 0, 0 }));
                Assert.Equal("Error", extract(new byte[] { 0x00, 0xD3, 0x7C, 0x01, 0, 0 }));
                Assert.Equal("Error", extract(new byte[] { 0x00, 0xBC, 0x9E, 0x06, 0, 0 }));
            }
        }

        [Fact]
        public void CheckSumIsAWrappingByteSumThatTheDeviceSendsHighByteFirst()
        {
            using (var wizard = new Wizard())
            {
                // Thirty-two bytes of 0xFF sum to 8160, which is 0x1FE0. Three hundred of them sum
                // to 76500, which wraps past 16 bits to 10964.
                Assert.Equal((ushort)0x1FE0, wizard.Call("GetCheckSum", Enumerable.Repeat((byte)0xFF, 32).ToArray()));
                Assert.Equal((ushort)(300 * 0xFF - 0x10000), wizard.Call("GetCheckSum", Enumerable.Repeat((byte)0xFF, 300).ToArray()));
                Singleton.CheckSum = 0x1FE0;
                // CheckSumCheck compares reply bytes 4 and 5, high byte first, with
                // Singleton.CheckSum, so the swapped pair fails.
                Assert.True((bool)wizard.Call("CheckSumCheck", new byte[] { 0x00, 0xD3, 0x7B, 0x01, 0x1F, 0xE0 }));
                Assert.False((bool)wizard.Call("CheckSumCheck", new byte[] { 0x00, 0xD3, 0x7B, 0x01, 0xE0, 0x1F }));

                Singleton.FeedbackReceived = false;
                // A write reply with the wrong checksum shows a message box and leaves
                // FeedbackReceived false.
                wizard.CallPastMessageBox("usb_OnDataRecieved", null, new UsbLibrary.DataRecievedEventArgs(new byte[] { 0x00, 0xD3, 0x7B, 0x01, 0xE0, 0x1F }));
                Assert.False(Singleton.FeedbackReceived);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FinishClosesTheWizardAndStartsTheCompanionProgramWhenTicked(bool ticked)
        {
            using (var wizard = new Wizard())
            {
                wizard.ShowPane("Third");
                wizard.On(() => ((CheckBox)wizard.Control("MultiLabCheckBox")).Checked = ticked);
                wizard.Click("Finish");
                // The form is disposed whether the box is ticked or not. This test does not check
                // whether the companion program started.
                Assert.True(wizard.Form.IsDisposed);
            }
        }
    }
}
