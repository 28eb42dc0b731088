/*
 * Helpers that let tests create, drive and inspect a HIDCommunication wizard from the test thread.
 * StartUi must run first: it starts the shared UI thread, and every later call on the form goes to
 * that thread through Invoke or BeginInvoke, with private members reached by reflection. WriteS19,
 * Record and Padded build firmware files and the data the device should end up holding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace UsbApp.Tests
{
    /// <summary>
    /// Shows a wizard on the one UI thread that all tests share, and reaches into it through Invoke.
    /// Mono posts every BackgroundWorker completion to the first thread that ran WinForms, so all
    /// forms live on that thread.
    /// </summary>
    sealed class Wizard : IDisposable
    {
        /// <summary>
        /// Lets the reflection helpers reach private instance members and private static ones, such
        /// as the DefaultName field read with a null form.
        /// </summary>
        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Set once by StartUi. Its handle is what lets Invoke run form creation on the shared UI
        /// thread, so a Wizard built before StartUi fails.
        /// </summary>
        static Control Ui;

        public readonly HIDCommunication Form;

        public static void StartUi()
        {
            // Keeps StartUi from returning before Ui has a handle, so the first Invoke cannot race
            // its creation.
            var ready = new ManualResetEvent(false);
            new Thread(() =>
            {
                Ui = new Control();
                Ui.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true }.Start();
            ready.WaitOne();
        }

        public Wizard(string path = null)
        {
            // The form is created inside Invoke so that it and its controls belong to the UI
            // thread, where every later call on Form runs.
            Form = (HIDCommunication)Ui.Invoke(new Func<HIDCommunication>(() =>
            {
                var form = new HIDCommunication();
                if (path != null)
                {
                    form.Controls.Find("HexFilePathBox", true)[0].Text = path;
                }
                form.Show();
                return form;
            }));
        }

        public object Call(string method, params object[] args)
        {
            return On(Method(method, args));
        }

        private Func<object> Method(string method, object[] args)
        {
            // GetMethod searches only non-public members and throws if the name is overloaded. The
            // lookup runs on the UI thread together with the call.
            return () => typeof(HIDCommunication).GetMethod(method, Members).Invoke(Form, args);
        }

        /// <summary>
        /// Calls a form method that shows a message box, closes the box and returns the result.
        /// </summary>
        public object CallPastMessageBox(string method, params object[] args)
        {
            // BeginInvoke leaves the test thread free while the method waits in the modal message
            // box. The polling Invoke calls below are still served by the box's message loop.
            IAsyncResult call = Form.BeginInvoke(Method(method, args));
            // A second open form is taken to be the message box. If none appears within 10
            // seconds, the call throws.
            if (!Until(() => On(() => Application.OpenForms.Count) > 1, 10))
            {
                throw new TimeoutException("No message box was shown.");
            }
            // Closing the newest open form, the box, lets the method go on. The 0 only gives On a
            // value to return.
            On(() => { Application.OpenForms[Application.OpenForms.Count - 1].Close(); return 0; });
            return Form.EndInvoke(call);
        }

        public static object Field(HIDCommunication form, string name)
        {
            return typeof(HIDCommunication).GetField(name, Members).GetValue(form);
        }

        public T On<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        public Control Control(string name)
        {
            return Form.Controls.Find(name, true)[0];
        }

        public string Pane
        {
            get { return On(() => Field(Form, "CurrentPanel").ToString()); }
        }

        public void Click(string name)
        {
            // Invoking the protected OnClick raises the control's Click handlers directly, which
            // also works for panels.
            On(() => typeof(Control).GetMethod("OnClick", Members).Invoke(Control(name), new object[] { EventArgs.Empty }));
        }

        public void ShowPane(string pane)
        {
            Type panels = typeof(HIDCommunication).GetNestedType("Panels", BindingFlags.NonPublic);
            Call("ShowPane", Enum.Parse(panels, pane));
        }

        public bool Until(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                Form.Invoke(new Action(Form.Close));
            }
        }

        /// <summary>
        /// Writes S1 records of the given addresses and data, with their counts and checksums.
        /// </summary>
        public static string WriteS19(params KeyValuePair<int, byte[]>[] records)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var lines = new List<string> { "S0030000FC" };
            foreach (var record in records)
            {
                // The count byte is the data length plus 3, for the two address bytes and the
                // checksum. The address goes high byte first, so Record(0x8000, 16) starts 13 80
                // 00.
                byte[] bytes = new byte[] { (byte)(record.Value.Length + 3), (byte)(record.Key >> 8), (byte)record.Key }.Concat(record.Value).ToArray();
                // The checksum is the ones' complement of the low byte of the sum of count,
                // address and data. For 03 00 00 the sum 3 gives FC, as in the S0 and S9 lines.
                lines.Add("S1" + BitConverter.ToString(bytes).Replace("-", "") + ((byte)~bytes.Sum(b => b)).ToString("X2"));
            }
            lines.Add("S9030000FC");
            string file = Path.Combine(dir, "firmware.s19");
            File.WriteAllLines(file, lines);
            // The name is joined with a backslash rather than the platform separator, since the
            // wizard's Next step accepts only paths that contain one.
            return dir + "\\firmware.s19";
        }

        public static KeyValuePair<int, byte[]> Record(int address, int length)
        {
            // Each data byte is the low byte of its own address, so Record(0x1960, 32) holds 0x60
            // to 0x7F.
            return new KeyValuePair<int, byte[]>(address, Enumerable.Range(address, length).Select(i => (byte)i).ToArray());
        }

        /// <summary>
        /// A record's data as the form sends it: padded with 0xFF to 32 bytes.
        /// </summary>
        public static byte[] Padded(byte[] data)
        {
            return data.Concat(Enumerable.Repeat((byte)0xFF, 32 - data.Length)).ToArray();
        }
    }
}
