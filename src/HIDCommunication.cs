/*
 * Writes a firmware file of S1 records to a USB HID device through a three-step wizard form. When
 * the specified device arrives, a handshake is sent. A handshake reply seen in usb_OnDataRecieved
 * calls ProcessBootFile, which starts WriteWorker on the path in the text box. The worker parses
 * the file into address-keyed, padded lines and sends each one behind the write command. It then
 * waits for an ack whose sum matches, and the two threads share that state through
 * Singleton.CheckSum and Singleton.FeedbackReceived. When the worker ends, ResetWorker sends the
 * reset command, and the third pane is shown if the last line was acknowledged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using UsbLibrary;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;

namespace UsbApp
{
    public partial class HIDCommunication : Form
    {
        /// <summary>
        /// Sent by SendHandShake when the specified device arrives; the device's reply is
        /// recognised in ExtractCommand through HandShakeAck.
        /// </summary>
        static readonly byte[] HandShake                      = { 0x00, 0xBC, 0x9E, 0x03 };
        /// <summary>
        /// Put in front of each record line by the worker, so a 34-byte line goes out as a 38-byte
        /// report.
        /// </summary>
        static readonly byte[] WriteCommand                   = { 0x00, 0xBC, 0x9E, 0x01 };
        /// <summary>
        /// Sent once by ResetWorker after the write worker finishes, whether or not it was
        /// cancelled.
        /// </summary>
        static readonly byte[] ResetCommand                   = { 0x00, 0xBC, 0x9E, 0x06 };
        /// <summary>
        /// ExtractCommand compares bytes 1 to 3 of a received report with these three bytes, in
        /// order.
        /// </summary>
        static readonly byte[] WriteCommandAck                = { 0xD3, 0x7B, 0x01 };
        /// <summary>
        /// Only index 3 of this array is read, in ExtractCommand.
        /// </summary>
        static readonly byte[] HandShakeAck                   = { 0x00, 0xD3, 0x7B, 0x03, 0x04, 0x01, 0x00, 0x01, 0x00, 0xFF, 0xFF, 0xFF };

        /// <summary>
        /// Only lines starting with this code are parsed; every other record type in the file is
        /// skipped.
        /// </summary>
        static readonly string StartCode                      = "S1";
        /// <summary>
        /// A record is padded to this many bytes: two address bytes then 32 data bytes, so LineSize
        /// * 2 gives 68 hex digits.
        /// </summary>
        static readonly int    LineSize                       = 34;
        /// <summary>
        /// Used as the length of a write ack in ExtractCommand and, minus one, as the two address
        /// bytes skipped before a line is summed.
        /// </summary>
        static readonly int    CommandSize                    = 3;
        static readonly string DefaultExtension               = "s19";
        /// <summary>
        /// Used both as the dialog's suggested name and as the initial path next to the executable.
        /// </summary>
        static readonly String DefaultName                    = "SS410Firmware.s19";
        /// <summary>
        /// Assigned to the usb component in the constructor, so these values replace the ones set
        /// in InitializeComponent.
        /// </summary>
        public static readonly int VendorID                   = 7948;
        public static readonly int ProductID                  = 8192;
        
        /// <summary>
        /// Set true when a handshake reply arrives and false when the specified device is removed.
        /// </summary>
        public static bool DeviceFound                        = false;

        private static readonly Color PanelColor                     = SystemColors.Control;
        /// <summary>
        /// Scales each RGB channel of PanelColor for the second and third panels, so later steps
        /// look slightly darker.
        /// </summary>
        private static readonly float SecondShade                    = 0.985f;
        private static readonly float ThirdShade                     = 0.97f;

        /// <summary>
        /// These delegates let worker-thread calls re-enter the same method on the UI thread
        /// through Invoke.
        /// </summary>
        private delegate void AddToConsoleBoxDeleg(string text);
        private delegate void SetStatusDeleg(String text, bool pbActive, int Progress);

        /// <summary>
        /// The kinds of report returned by ExtractCommand; Error covers any report that is neither
        /// a handshake reply nor a write ack.
        /// </summary>
        enum HIDCommand
        {
            Write,
            Read,
            Reset,
            Error,
            Handshake
        }

        /// <summary>
        /// The three wizard steps; CurrentPanel holds the one shown now.
        /// </summary>
        enum Panels
        {
            First,
            Second,
            Third
        }

        /// <summary>
        /// Inclusive bounds for accepted record addresses, set once in the constructor and read by
        /// IsValidAddress.
        /// </summary>
        private byte[] LowEndBytes;
        private byte[] HighEndBytes;
        private int    LowEnd;
        private int    HighEnd;

        /// <summary>
        /// Read by SetStatus, which shows or hides the progress bar only on the second step, and by
        /// panel2_Click.
        /// </summary>
        private Panels CurrentPanel;

        /// <summary>
        /// Cleared for each line by the worker and set once that line's ack matches. After the
        /// worker ends it reflects only the last line, and ResetWorker_RunWorkerCompleted uses it
        /// to decide whether to advance.
        /// </summary>
        public bool SendSuccessful;

        public HIDCommunication()
        {
            // Must come first: every control and the usb component used below are created here.
            InitializeComponent();

            SendSuccessful = false;

            // Format: 1960 / DFFF
            int BytesToProcess;     
            // The bounds are read high byte first, as each record address is in IsValidAddress.
            LowEndBytes = HexEncoding.GetBytes("1960", out BytesToProcess);
            HighEndBytes = HexEncoding.GetBytes("DFFF", out BytesToProcess);
            // LowEnd becomes 0x1960 (6496) and HighEnd 0xDFFF (57343).
            LowEnd = LowEndBytes[0] << 8 | LowEndBytes[1];
            HighEnd = HighEndBytes[0] << 8 | HighEndBytes[1];

            usb.ProductId                = ProductID;
            usb.VendorId = VendorID;

            // Step 1 starts with the default file name in the executable's folder; panel2_Click
            // checks that it exists before advancing.
            HexFilePathBox.Text = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + DefaultName;

            // ShowPane derives all three panel widths from this form width.
            this.Size = new Size(864,310);

            panel1.BackColor = PanelColor;
            // For a control color of 240,240,240, the second panel gets 236 per channel (240 ×
            // 0.985 = 236.4, truncated) and the third gets 232.
            panel2.BackColor = Color.FromArgb((int)(PanelColor.R * SecondShade), (int)(PanelColor.G * SecondShade), (int)(PanelColor.B * SecondShade));
            panel3.BackColor = Color.FromArgb((int)(PanelColor.R * ThirdShade), (int)(PanelColor.G * ThirdShade), (int)(PanelColor.B * ThirdShade));

            // Uses the key names given to the PageTurner images in InitializeComponent; the mouse
            // enter and leave handlers swap between the Off and On keys.
            this.Next1.Image = this.PageTurner.Images["nextOff"];
            this.Previous2.Image = this.PageTurner.Images["prevOff"];
            this.Next1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.Previous2.SizeMode = PictureBoxSizeMode.AutoSize;
            panel1.Dock = DockStyle.Left;
            panel3.Dock = DockStyle.Right;
           
        }

        /// <summary>
        /// Runs once the window handle exists, which the usb component needs; the constructor runs
        /// too early for this.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            usb.RegisterHandle(Handle);
        }

        protected override void WndProc(ref Message m)
        {
            // Each window message reaches the usb component before the form's normal processing.
            usb.ParseMessages(ref m);

            base.WndProc(ref m);
        }

        /// <summary>
        /// Parses File for S1 START code statements.
        /// Returns a dict<address, line> of address, line pairs.
        /// </summary>
        private Dictionary<String, byte[]> ParseFile(String FilePath)
        {
            String line;
            int BytesToProcess;
            var ret = new Dictionary<String, byte[]>();
            // Record lines above 0xDE00 (56832) make sure a DE00 line exists in the result.
            int threshold = int.Parse("DE00", NumberStyles.AllowHexSpecifier);
            Boolean DE00Present = false;
            string padded = "DE00CC285F";
            // Builds a full 68-digit DE00 line, padded with F like any short record, to insert
            // when the file lacks one.
            padded = padded.PadRight(LineSize * 2, 'F');
            byte[] DE00Line = HexEncoding.GetBytes(padded, out BytesToProcess, Format.ContinuousHex); 

            try
            {
                // The using block closes the reader even when parsing throws.
                using (TextReader tr = new StreamReader(FilePath))
                {
                    while((line = tr.ReadLine())!= null)
                    {      
                        // The existing comment names only the front: the Substring also drops the
                        // last two characters, the record's own checksum. A 42-character line
                        // "S113" + 4 address digits + 32 data digits + 2 checksum digits gives 42
                        // − 6 = 36 characters.
                        if(line.StartsWith(StartCode))
                        {
                            //Strip S116 from beginning
                            line = line.Substring(4, line.Length - 6);
                            //Valid Address, example: 1960
                            if (IsValidAddress(line))
                            {
                                //Pad incomplete lines
                                if (line.Length < LineSize * 2)
                                {
                                    // Short records are filled with F, so a 36-digit line grows to
                                    // 68 digits, or 34 bytes.
                                    line = line.PadRight(LineSize * 2, 'F');
                                }

                                //Convert to bytes
                                byte[] LineInBytes = HexEncoding.GetBytes(line, out BytesToProcess, Format.ContinuousHex); 
                                // The four address digits become the dictionary key, and
                                // Dictionary.Add throws on a repeated address. The catch below
                                // then clears the whole result.
                                var key = line.Substring(0, 4);
                                var addr = int.Parse(key, NumberStyles.AllowHexSpecifier);
                                // The test is strict, so a record at exactly DE00 never triggers
                                // the insert. If the file has its own DE00 record after the
                                // insert, the repeated key throws and the result is emptied.
                                if (!DE00Present && addr > threshold)
                                {
                                    ret.Add("DE00", DE00Line);
                                    DE00Present = true;
                                }
                                if (key == "DE00")
                                {
                                    DE00Present = true;
                                }
                                // A 68-digit line gives 34 bytes and a 70-digit one gives 35, so
                                // both are kept whole.
                                if (LineInBytes.Length <= LineSize + 1)
                                {                                
                                    //Add to dictionary
                                    ret.Add(key, LineInBytes);
                                }
                                else
                                {
                                    //Line too long. Not supported
                                    AddToConsoleBox("FAILED(size:" + LineInBytes.Length + ", address: 0x" + line.Substring(0, 4) + ")");

                                    // Longer lines are reported and cut to their first 35 bytes
                                    // instead of being dropped.
                                    byte[] newLineInBytes = new byte[LineSize + 1];
                                    Buffer.BlockCopy(LineInBytes, 0, newLineInBytes, 0, LineSize + 1);
                                    ret.Add(key, newLineInBytes);
                                }
                            }
                        }
                    }
                    tr.Close();
                }
            }
            catch (Exception e)
            {
                // The message box runs on the worker thread, because ParseFile is called from
                // WriteWorker_DoWork.
                MessageBox.Show(e.Message);
                ret.Clear();
            }

            // After an exception no line is returned, so no part of the file is written. An empty
            // or unreadable file yields an empty dictionary, and the worker then sends nothing.
            return ret;
        }

        /// <summary>
        /// Sends data through usb
        /// </summary>
        private bool SendData(byte [] data)
        {
            try
            {
                // With no open device nothing is sent and false is returned; the write loop keeps
                // retrying until its timeout.
                if (usb.Device == null)
                {
                    MessageBox.Show("Device was not found");
                }
                else
                {
                    // Returns true as soon as the call returns, before any ack. Confirmation comes
                    // later through usb_OnDataRecieved.
                    usb.Device.SendData(data);
                    return true;
                }
          
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Sends the Handshake packet
        /// </summary>
        private bool SendHandShake()
        {
            return SendData(HandShake);
        }

        /// <summary>
        /// Checks if the address in the S1 LINE is within the LowEnd and HighEnd
        /// </summary>
        private bool IsValidAddress(string line)
        {
            // Format: 1960 / DFFF
            string Addr = line.Substring(0, 4);
            int BytesToProcess;
            byte[] AddrBytes = HexEncoding.GetBytes(Addr, out BytesToProcess);
            // Reads the first two bytes high byte first. "1960" gives 6496 and passes, while
            // "E000" gives 57344, is above HighEnd and is skipped.
            int Address = AddrBytes[0] << 8 | AddrBytes[1];

            if (LowEnd <= Address && Address <= HighEnd)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if filepath exists
        /// </summary>
        private bool CheckFileExists() {         
            String val = HexFilePathBox.Text;
            // A path without a backslash counts as missing, even if a file of that name exists in
            // the working folder.
            if (val.IndexOf('\\') == -1)
            {
                return false;
            }
            else
            {                
                FileInfo file = new FileInfo(HexFilePathBox.Text);
                if (file.Exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Locates Single Record Data 
        /// </summary>
        private bool SearchForFile()
        {
            try
            {
                // Limits the dialog to .s19 files; the text box changes only when the user
                // confirms with OK.
                openHexFile.DefaultExt = DefaultExtension;
                openHexFile.FileName = DefaultName;
                openHexFile.Filter = "Firmware files (*." + DefaultExtension + ")|*." + DefaultExtension;
                if (openHexFile.ShowDialog() == DialogResult.OK)
                {
                    HexFilePathBox.Text = openHexFile.FileName;
                    return true;
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return false;
        }

        /// <summary>
        /// File must exist to be parsed.  Checks if file exist.
        /// </summary>
        private void ProcessBootFile()
        {
            try
            {
                // Handshake replies can arrive while a write is in progress; returning here keeps
                // a second run from starting.
                if (this.WriteWorker.IsBusy)
                {
                    return; // Worker runs while updating firmware
                }
                FileInfo file = new FileInfo(HexFilePathBox.Text);
                if (file.Exists)
                {           
                    // The worker receives the path as its argument, so later edits to the text box
                    // do not affect the run in progress.
                    this.WriteWorker.RunWorkerAsync(HexFilePathBox.Text);                    
                } else {
                    MessageBox.Show("File not found. Please go back to Step 1 and manually locate firmware file.");
                    // Sends the user back to the file-selection step.
                    ShowPane(Panels.First);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);

            }

        }

        /// <summary>
        /// Process S1 packets and sends one at a time with 50ms pause in between.
        /// </summary>
        private void WriteWorker_DoWork(object sender, DoWorkEventArgs e)
        {     
            uint counter                  = 0;
            // The 5-second limit is measured from this time, reset before each line.
            DateTime DeviceResponseTime  = DateTime.Now;
            bool Timeout                  = false;
            SendSuccessful                = false;
            
            // Reaches the UI through Invoke; this worker thread waits until the label is updated.
            SetStatus("Processing...", true, 0);

            // An empty dictionary skips the loop, so the worker ends uncancelled, "Finished
            // Successfully" is shown, the reset is still sent, and SendSuccessful stays false.
            Dictionary<String, byte[]> lines = ParseFile((String)e.Argument);

            foreach(var line in lines)
            {               
                SendSuccessful = false;

                String status = "Processing " + line.Key;
                // The percentage is taken before the line is sent. With 4 lines the bar shows 0,
                // 25, 50 and 75.
                SetStatus(status, true, (int)(100.0f * counter++/lines.Count));

                byte [] LineInBytes = line.Value;
                // Drops the two address bytes, so the sum covers only the 32 data bytes of a
                // 34-byte line.
                byte[] data = new byte[LineInBytes.Length - (CommandSize - 1)];
                Buffer.BlockCopy(LineInBytes, CommandSize - 1, data, 0, data.Length);
                
                //Write sequence
                byte[] SubDataToSend = new byte[WriteCommand.Length + LineInBytes.Length];
                // The report is the write command followed by the whole line, address included.
                Buffer.BlockCopy(WriteCommand, 0, SubDataToSend, 0, WriteCommand.Length);
                Buffer.BlockCopy(LineInBytes, 0, SubDataToSend, WriteCommand.Length, LineInBytes.Length);                
                Singleton.CheckSum = GetCheckSum(data);
                
                //Resend write packets on failiure
                DeviceResponseTime = DateTime.Now;
                Timeout = false;
                while (!SendSuccessful)
                {
                    // CheckSum must hold this line's sum before each send, because
                    // usb_OnDataRecieved compares the device's sum with it on the UI thread.
                    Singleton.CheckSum = GetCheckSum(data);
                    SendData(SubDataToSend);
                    Thread.Sleep(50); // Guarantee device can keep up (50ms)                    
                    // usb_OnDataSend clears Singleton.FeedbackReceived and a write ack with a
                    // matching sum sets it in usb_OnDataRecieved. This loop resends the same packet
                    // every 50 ms until the flag is set, a cancel is pending or the line times out.
                    while (!Singleton.FeedbackReceived && !WriteWorker.CancellationPending && !Timeout)
                    {
                        var timeUsed = DateTime.Now - DeviceResponseTime;
                        Timeout = timeUsed.Seconds > 5;
                        Singleton.CheckSum = GetCheckSum(data);
                        status += ".";
                        SetStatus(status, true, (int)(100.0f * counter/lines.Count));
                        SendData(SubDataToSend);
                        Thread.Sleep(50); // Guarantee device can keep up (50ms)                      
                    }
                    // When the inner loop stops on a timeout, FeedbackReceived is false, so this
                    // stays false.
                    SendSuccessful = Singleton.FeedbackReceived && !WriteWorker.CancellationPending;
                    if (Timeout)
                    {
                        // Requesting cancellation makes the CancellationPending check below end
                        // the whole run, not only this line.
                        WriteWorker.CancelAsync();
                        MessageBox.Show("Error encountered. Please make sure device is connected and try again.");
                        break;
                    }
                }

                // Also runs after a timeout, so the message shows the line the run stopped on.
                AddToConsoleBox("Added " + line.Key + ", CheckSum: " + Singleton.CheckSum);
               
                if (WriteWorker.CancellationPending)
                {
                    // Setting Cancel makes RunWorkerCompleted see Cancelled and skip the success
                    // message.
                    e.Cancel = true;
                    break;
                }
            }  
        }
        
        /// <summary>
        /// Used to interact with the main thread content
        /// </summary>
        private void AddToConsoleBox(String text)
        {
            try
            {
                // Invoke is synchronous, so a worker-thread caller blocks until the label has been
                // changed.
                if (statusText.InvokeRequired)
                {
                    AddToConsoleBoxDeleg d = new AddToConsoleBoxDeleg(AddToConsoleBox);
                    this.Invoke(d, new object[] { text });
                }
                else
                {
                    // Writes the same label that SetStatus uses, so the two overwrite each other's
                    // text.
                    statusText.Text = text;
                }
            }
            catch(Exception e)
            {

                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Used to interact with the main thread content
        /// </summary>        
        private void SetStatus(String status, bool progressBarActive = false, int Progress = 0)
        {
            try
            {
                 if (statusText.InvokeRequired)
                {
                    SetStatusDeleg d = new SetStatusDeleg(SetStatus);
                    this.Invoke(d, new object[] {status, progressBarActive, Progress} );
                }
                else
                {
                    statusText.Text = status;
                    // Visibility changes only on the second step, but the value is always set.
                    if (CurrentPanel == Panels.Second) {
                        statusProgressBar.Visible = progressBarActive;
                    }
                    // A value outside the bar's range throws; the empty catch below hides that,
                    // and the label text is already set by then.
                    statusProgressBar.Value = Progress;
                }
            }
            catch(Exception) {}
        }

        /// <summary>
        /// Stores the flag in shared Singleton state and overwrites the status label with the
        /// literal text "*CLEAR*".
        /// </summary>
        private void SetConnecting(bool Active)
        {
            //While connecting..
            Singleton.Connecting = Active;
            AddToConsoleBox("*CLEAR*");
        }
        
        /// <summary>
        /// A report shorter than 4 bytes throws here, and the empty catch in usb_OnDataRecieved
        /// ignores it.
        /// </summary>
        private HIDCommand ExtractCommand(byte[] stream)
        {
            // Handshake
            if (stream[3] == HandShakeAck[3])
            {
                // Only byte 3 is checked, so any report whose byte 3 matches counts as a handshake
                // reply, whatever its other bytes are.
                return HIDCommand.Handshake;
            }

            // Check Write Ack Command
            byte[] Command = new byte[CommandSize];
            // All three bytes from index 1 must match WriteCommandAck; any single mismatch gives
            // Error.
            Buffer.BlockCopy(stream, 1, Command, 0, CommandSize);
            for (int i = 0; i < CommandSize; i++)
            {
                if (Command[i] != WriteCommandAck[i])
                {
                    return HIDCommand.Error;
                }
            }
          
            return HIDCommand.Write;
        }

        private bool CheckSumCheck(byte[] stream)
        {
            byte[] CheckSum = new byte[2];
            Buffer.BlockCopy(stream, 4, CheckSum, 0, 2);
            // Device sum sent high byte first: bytes 0x01, 0x2C give 256 + 44 = 300.
            UInt16 DeviceCheckSum = (UInt16)(CheckSum[0] * 256 + CheckSum[1]);

            if (DeviceCheckSum == Singleton.CheckSum) {
                return true;
            }

            return false;
        }

        private UInt16 GetCheckSum(byte[] stream) {
            UInt16 ret = 0;

            try
            {                
                for (int i = 0; i < stream.Length; i++)
                {
                    // The UInt16 sum wraps at 65536: bytes FF, FF, 02 give 255 + 255 + 2 = 512. A
                    // null array is caught, shown in a message box, and 0 is returned.
                    ret += stream[i];
                }      

                return ret;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return ret;
        } 

        private void WriteWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                SetStatus("Finished Successfully");
            }
            // The reset is sent after every run, including a cancelled or timed-out one.
            ResetWorker.RunWorkerAsync();
        }

        private void ResetWorker_DoWork(object sender, DoWorkEventArgs e)
        {        
            // The two status messages run one after the other and do not wait for any reply, so
            // the second replaces the first.
            SendData(ResetCommand);
            AddToConsoleBox("Resetting Device...");
            AddToConsoleBox("Device Reset Successfully");
        }

        private void RunWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Spins on this thread until the write worker is idle. Its completion handler then
            // starts a fresh write with the current path.
            while (this.WriteWorker.IsBusy) { }
        }

        private void RunWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WriteWorker.RunWorkerAsync(HexFilePathBox.Text);
        }

        private void HIDCommunication_Load(object sender, EventArgs e)
        {
            ShowPane(Panels.First);
        }

        /// <summary>
        /// The shown step gets 60% of the form width and the others 20% each. At a width of 864
        /// that is 518, 172 and 172 pixels, after truncation.
        /// </summary>
        private void ShowPane(Panels panel)
        {
            // These defaults equal the First case, so any value not matched below lays out like
            // the first step.
            float first = 0.6f;
            float second = 0.2f;
            float third = 0.2f;

            switch (panel)
            {
                case Panels.First:
                    first = 0.6f;
                    second = 0.2f;
                    third = 0.2f;
                    break;
                case Panels.Second:
                    first = 0.2f;
                    second = 0.6f;
                    third = 0.2f;
                    break;
                case Panels.Third:
                    first = 0.2f;
                    second = 0.2f;
                    third = 0.6f;
                    break;
            }

            CurrentPanel = panel;
            panel1.Size = new Size((int)(Size.Width * first), panel1.Size.Height);
            // Each panel is placed right after the one before it, so the three always sit side by
            // side in order.
            panel2.Location = new Point(panel1.Location.X + panel1.Size.Width, panel1.Location.Y);
            panel2.Size = new Size((int)(Size.Width * second), panel1.Size.Height);
            panel3.Location = new Point(panel2.Location.X + panel2.Size.Width, panel1.Location.Y);
            panel3.Size = new Size((int)(Size.Width * third), panel1.Size.Height);

            HideContents(panel);
        }

        /// <summary>
        /// The shown step makes all its children visible. The other steps hide everything except
        /// their Step and Shape panels, so only their badges stay visible.
        /// </summary>
        private void HideContents(Panels panel)
        {
            switch (panel)
            {
                case Panels.First:
                    foreach(Control contr in panel1.Controls) {
                        contr.Show();
                    }
                    foreach(Control contr in panel2.Controls) {
                        if (contr.Name != "Step2" && contr.Name != "Shape2") {
                            contr.Hide();
                        }
                    }
                    foreach(Control contr in panel3.Controls) {
                        if (contr.Name != "Step3" && contr.Name != "Shape3") {
                            contr.Hide();
                        }
                    }
                    break;
                case Panels.Second:
                    foreach (Control contr in panel2.Controls)
                    {
                        contr.Show();
                    }
                    foreach (Control contr in panel1.Controls)
                    {
                        if (contr.Name != "Step1" && contr.Name != "Shape1")
                        {
                            contr.Hide();
                        }
                    }
                    foreach (Control contr in panel3.Controls)
                    {
                        if (contr.Name != "Step3" && contr.Name != "Shape3")
                        {
                            contr.Hide();
                        }
                    }
                    break;
                case Panels.Third:
                    foreach (Control contr in panel3.Controls)
                    {
                        contr.Show();
                    }
                    foreach (Control contr in panel2.Controls)
                    {
                        if (contr.Name != "Step2" && contr.Name != "Shape2")
                        {
                            contr.Hide();
                        }
                    }
                    foreach (Control contr in panel1.Controls)
                    {
                        if (contr.Name != "Step1" && contr.Name != "Shape1")
                        {
                            contr.Hide();
                        }
                    }
                    break;
            }

            // Controls are looked up by name; renaming Step1, Step2 or Step3 in the designer makes
            // this lookup return null. Each badge's left edge goes to half its panel's width, and
            // all use Step1's vertical position.
            panel1.Controls["Step1"].Location = new Point(panel1.Size.Width / 2, panel1.Controls["Step1"].Location.Y);
            panel2.Controls["Step2"].Location = new Point(panel2.Size.Width / 2, panel1.Controls["Step1"].Location.Y);
            panel3.Controls["Step3"].Location = new Point(panel3.Size.Width / 2, panel1.Controls["Step1"].Location.Y);
        }

        /// <summary>
        /// Reached from Next1, panel2, Step2 and picture2. On the third step it does nothing, so
        /// going back from there is only possible through panel1_Click.
        /// </summary>
        private void panel2_Click(object sender, EventArgs e)
        {
            if (CurrentPanel == Panels.Third)
            {
                return;
            }

            if (!CheckFileExists())
            {
                // The tooltip sits on the file box for 3 seconds and the wizard stays on the
                // current step.
                ToolTip val = new ToolTip(this.components);
                val.UseAnimation = val.UseFading = true;
                val.Show("Failed to locate file.", HexFilePathBox, 3000);
                return;
            }

            ShowPane(Panels.Second);
        }

        /// <summary>
        /// Wired only to Next2, and makes no checks before showing the last step.
        /// </summary>
        private void panel3_Click(object sender, EventArgs e)
        {
            ShowPane(Panels.Third);
        }

        /// <summary>
        /// Reached from panel1, picture1, StepLabel1 and Previous2, from any step.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            ShowPane(Panels.First);
        }

        private void Next1_MouseEnter(object sender, EventArgs e)
        {
            this.Next1.Image = this.PageTurner.Images["nextOn"];
        }

        private void Next1_MouseLeave(object sender, EventArgs e)
        {
            this.Next1.Image = this.PageTurner.Images["nextOff"];
        }

        private void Previous2_MouseEnter(object sender, EventArgs e)
        {
            this.Previous2.Image = this.PageTurner.Images["prevOn"];
        }

        private void Previous2_MouseLeave(object sender, EventArgs e)
        {
            this.Previous2.Image = this.PageTurner.Images["prevOff"];
        }

        /// <summary>
        /// Only moves the call onto the UI thread; that second call does nothing, and exceptions
        /// are ignored.
        /// </summary>
        private void usb_OnDeviceArrived(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    EventHandler d = new EventHandler(usb_OnDeviceArrived);
                    this.Invoke(d, new object[] { sender, e });
                }
            }
            catch (Exception)
            {

            }
        }

        private void usb_OnDeviceRemoved(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    EventHandler d = new EventHandler(usb_OnDeviceRemoved);
                    this.Invoke(d, new object[] { sender, e });
                }
            }
            catch (Exception)
            {
                // Only an exception raised while marshalling reaches this status text.
                SetStatus("Exception device removed", true);
            }
        }

        private void usb_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler d = new EventHandler(usb_OnSpecifiedDeviceArrived);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            { 
                // Clears the connecting flag and the label, then starts the handshake, which
                // starts the write when the reply arrives.
                SetConnecting(false);
                if (SendHandShake()) {
                    SetStatus("Waiting for device to enter bootloader mode...", true);
                }
            }
        }

        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    EventHandler d = new EventHandler(usb_OnSpecifiedDeviceRemoved);
                    this.Invoke(d, new object[] { sender, e });
                }
                else
                {
                    // Marks the wizard as connecting again and clears DeviceFound, so a later
                    // arrival starts a new handshake.
                    SetConnecting(true);
                    SetStatus("Device was removed", false);
                    DeviceFound = false;
                }
            }
            catch (Exception) {}
        }

        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {
            // Reports are handled only on the UI thread, so the Singleton flags that the worker
            // polls are written from this one thread.
            if (this.InvokeRequired)
            {
                try
                {
                    DataRecievedEventHandler d = new DataRecievedEventHandler(usb_OnDataRecieved);
                    this.Invoke(d, new object[] { sender, args });
                }
                catch (Exception e)

                {
                    Console.WriteLine(e.ToString());
                }
            }
            else
            {
                try
                {
                    switch (ExtractCommand(args.data))
                    {
                        case HIDCommand.Write:
                            // Set only when the device's sum matches, so after a mismatch the
                            // worker sends the line again.
                            Singleton.FeedbackReceived = CheckSumCheck(args.data);
                            if (!Singleton.FeedbackReceived)
                            {
                                MessageBox.Show("CheckSum Error");
                            }
                            break;
                        case HIDCommand.Reset:
                            Singleton.FeedbackReceived = true;
                            break;
                        // The write starts before DeviceFound is set, and ProcessBootFile ignores
                        // the reply if a write is already running.
                        case HIDCommand.Handshake:
                            ProcessBootFile();
                            DeviceFound = true;
                            break;
                        default:                      
                            break;
                    }
                }
                catch (Exception) {}
            }
        }

        private void usb_OnDataSend(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                EventHandler d = new EventHandler(usb_OnDataSend);
                this.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // Clearing on every send means a line counts as acknowledged only by an ack
                // received after its latest send.
                Singleton.FeedbackReceived = false;
            }
        }

        private void openHexFileBtn_Click(object sender, EventArgs e)
        {
            SearchForFile();
        }

        private void ResetWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a final line acknowledged with a matching sum advances to the last step;
            // otherwise the wizard stays where it is.
            if(SendSuccessful)
            {
                ShowPane(Panels.Third);
            } 
        }

        private void Finish_Click(object sender, EventArgs e)
        {          
            if (MultiLabCheckBox.Checked) {
                // The program is looked for beside this executable. If Process.Start throws, the
                // form is not closed.
                Process.Start(Path.GetDirectoryName(Application.ExecutablePath)+"\\MultiLab.exe");
            }
            this.Close();
        }
    }
}
