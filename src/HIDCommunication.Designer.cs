namespace UsbApp
{
    partial class HIDCommunication
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HIDCommunication));
            this.usb = new UsbLibrary.UsbHidPort(this.components);
            this.openHexFile = new System.Windows.Forms.OpenFileDialog();
            this.WriteWorker = new System.ComponentModel.BackgroundWorker();
            this.ResetWorker = new System.ComponentModel.BackgroundWorker();
            this.RunWorker = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.HexFilePathBox = new System.Windows.Forms.TextBox();
            this.Step1 = new System.Windows.Forms.Panel();
            this.picture1 = new System.Windows.Forms.PictureBox();
            this.StepLabel1 = new System.Windows.Forms.Label();
            this.Next1 = new System.Windows.Forms.PictureBox();
            this.Previous1 = new System.Windows.Forms.PictureBox();
            this.openHexFileBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.Shape1 = new System.Windows.Forms.Panel();
            this.PageTurner = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.Step2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.picture2 = new System.Windows.Forms.PictureBox();
            this.statusText = new System.Windows.Forms.Label();
            this.statusProgressBar = new System.Windows.Forms.ProgressBar();
            this.Next2 = new System.Windows.Forms.PictureBox();
            this.Previous2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Shape2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.MultiLabCheckBox = new System.Windows.Forms.CheckBox();
            this.Step3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.picture3 = new System.Windows.Forms.PictureBox();
            this.Finish = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.Shape3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.Step1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous1)).BeginInit();
            this.panel2.SuspendLayout();
            this.Step2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous2)).BeginInit();
            this.panel3.SuspendLayout();
            this.Step3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture3)).BeginInit();
            this.SuspendLayout();
            // 
            // usb
            // 
            this.usb.ProductId = 81;
            this.usb.VendorId = 1105;
            this.usb.OnSpecifiedDeviceRemoved += new System.EventHandler(this.usb_OnSpecifiedDeviceRemoved);
            this.usb.OnDeviceArrived += new System.EventHandler(this.usb_OnDeviceArrived);
            this.usb.OnDeviceRemoved += new System.EventHandler(this.usb_OnDeviceRemoved);
            this.usb.OnDataRecieved += new UsbLibrary.DataRecievedEventHandler(this.usb_OnDataRecieved);
            this.usb.OnSpecifiedDeviceArrived += new System.EventHandler(this.usb_OnSpecifiedDeviceArrived);
            this.usb.OnDataSend += new System.EventHandler(this.usb_OnDataSend);
            // 
            // openHexFile
            // 
            this.openHexFile.FileName = "Project.abs.s19";
            this.openHexFile.RestoreDirectory = true;
            this.openHexFile.SupportMultiDottedExtensions = true;
            // 
            // WriteWorker
            // 
            this.WriteWorker.WorkerSupportsCancellation = true;
            this.WriteWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WriteWorker_DoWork);
            this.WriteWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.WriteWorker_RunWorkerCompleted);
            // 
            // ResetWorker
            // 
            this.ResetWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ResetWorker_DoWork);
            this.ResetWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ResetWorker_RunWorkerCompleted);
            // 
            // RunWorker
            // 
            this.RunWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunWorker_DoWork);
            this.RunWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorker_RunWorkerCompleted);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.HexFilePathBox);
            this.panel1.Controls.Add(this.Step1);
            this.panel1.Controls.Add(this.Next1);
            this.panel1.Controls.Add(this.Previous1);
            this.panel1.Controls.Add(this.openHexFileBtn);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.Shape1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // HexFilePathBox
            // 
            this.HexFilePathBox.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.HexFilePathBox, "HexFilePathBox");
            this.HexFilePathBox.Name = "HexFilePathBox";
            // 
            // Step1
            // 
            this.Step1.BackColor = System.Drawing.Color.SkyBlue;
            this.Step1.Controls.Add(this.picture1);
            this.Step1.Controls.Add(this.StepLabel1);
            resources.ApplyResources(this.Step1, "Step1");
            this.Step1.Name = "Step1";
            // 
            // picture1
            // 
            this.picture1.Image = global::UsbApp.Properties.Resources._1;
            resources.ApplyResources(this.picture1, "picture1");
            this.picture1.Name = "picture1";
            this.picture1.TabStop = false;
            this.picture1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // StepLabel1
            // 
            resources.ApplyResources(this.StepLabel1, "StepLabel1");
            this.StepLabel1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.StepLabel1.Name = "StepLabel1";
            this.StepLabel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // Next1
            // 
            resources.ApplyResources(this.Next1, "Next1");
            this.Next1.Name = "Next1";
            this.Next1.TabStop = false;
            this.Next1.MouseLeave += new System.EventHandler(this.Next1_MouseLeave);
            this.Next1.Click += new System.EventHandler(this.panel2_Click);
            this.Next1.MouseEnter += new System.EventHandler(this.Next1_MouseEnter);
            // 
            // Previous1
            // 
            resources.ApplyResources(this.Previous1, "Previous1");
            this.Previous1.Name = "Previous1";
            this.Previous1.TabStop = false;
            // 
            // openHexFileBtn
            // 
            this.openHexFileBtn.Image = global::UsbApp.Properties.Resources.folder_v4_16x16x32b;
            resources.ApplyResources(this.openHexFileBtn, "openHexFileBtn");
            this.openHexFileBtn.Name = "openHexFileBtn";
            this.openHexFileBtn.UseVisualStyleBackColor = true;
            this.openHexFileBtn.Click += new System.EventHandler(this.openHexFileBtn_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Shape1
            // 
            this.Shape1.BackColor = System.Drawing.Color.SkyBlue;
            resources.ApplyResources(this.Shape1, "Shape1");
            this.Shape1.Name = "Shape1";
            // 
            // PageTurner
            // 
            this.PageTurner.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("PageTurner.ImageStream")));
            this.PageTurner.TransparentColor = System.Drawing.Color.Transparent;
            this.PageTurner.Images.SetKeyName(0, "prevOff");
            this.PageTurner.Images.SetKeyName(1, "prevOn");
            this.PageTurner.Images.SetKeyName(2, "nextOff");
            this.PageTurner.Images.SetKeyName(3, "nextOn");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.Step2);
            this.panel2.Controls.Add(this.statusText);
            this.panel2.Controls.Add(this.statusProgressBar);
            this.panel2.Controls.Add(this.Next2);
            this.panel2.Controls.Add(this.Previous2);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.Shape2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // Step2
            // 
            this.Step2.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Step2.Controls.Add(this.label1);
            this.Step2.Controls.Add(this.picture2);
            resources.ApplyResources(this.Step2, "Step2");
            this.Step2.Name = "Step2";
            this.Step2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Name = "label1";
            // 
            // picture2
            // 
            this.picture2.Image = global::UsbApp.Properties.Resources._2;
            resources.ApplyResources(this.picture2, "picture2");
            this.picture2.Name = "picture2";
            this.picture2.TabStop = false;
            this.picture2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // statusText
            // 
            resources.ApplyResources(this.statusText, "statusText");
            this.statusText.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.statusText.Name = "statusText";
            // 
            // statusProgressBar
            // 
            resources.ApplyResources(this.statusProgressBar, "statusProgressBar");
            this.statusProgressBar.Name = "statusProgressBar";
            // 
            // Next2
            // 
            resources.ApplyResources(this.Next2, "Next2");
            this.Next2.Name = "Next2";
            this.Next2.TabStop = false;
            this.Next2.Click += new System.EventHandler(this.panel3_Click);
            // 
            // Previous2
            // 
            resources.ApplyResources(this.Previous2, "Previous2");
            this.Previous2.Name = "Previous2";
            this.Previous2.TabStop = false;
            this.Previous2.MouseLeave += new System.EventHandler(this.Previous2_MouseLeave);
            this.Previous2.Click += new System.EventHandler(this.panel1_Click);
            this.Previous2.MouseEnter += new System.EventHandler(this.Previous2_MouseEnter);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Shape2
            // 
            this.Shape2.BackColor = System.Drawing.Color.LightSkyBlue;
            resources.ApplyResources(this.Shape2, "Shape2");
            this.Shape2.Name = "Shape2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.MultiLabCheckBox);
            this.panel3.Controls.Add(this.Step3);
            this.panel3.Controls.Add(this.Finish);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.Shape3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // MultiLabCheckBox
            // 
            resources.ApplyResources(this.MultiLabCheckBox, "MultiLabCheckBox");
            this.MultiLabCheckBox.Name = "MultiLabCheckBox";
            this.MultiLabCheckBox.UseVisualStyleBackColor = true;
            // 
            // Step3
            // 
            this.Step3.BackColor = System.Drawing.Color.LightBlue;
            this.Step3.Controls.Add(this.label4);
            this.Step3.Controls.Add(this.picture3);
            resources.ApplyResources(this.Step3, "Step3");
            this.Step3.Name = "Step3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label4.Name = "label4";
            // 
            // picture3
            // 
            this.picture3.Image = global::UsbApp.Properties.Resources._3;
            resources.ApplyResources(this.picture3, "picture3");
            this.picture3.Name = "picture3";
            this.picture3.TabStop = false;
            // 
            // Finish
            // 
            this.Finish.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.Finish, "Finish");
            this.Finish.Name = "Finish";
            this.Finish.UseVisualStyleBackColor = true;
            this.Finish.Click += new System.EventHandler(this.Finish_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Shape3
            // 
            this.Shape3.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.Shape3, "Shape3");
            this.Shape3.Name = "Shape3";
            // 
            // HIDCommunication
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "HIDCommunication";
            this.Load += new System.EventHandler(this.HIDCommunication_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.Step1.ResumeLayout(false);
            this.Step1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.Step2.ResumeLayout(false);
            this.Step2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous2)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.Step3.ResumeLayout(false);
            this.Step3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture3)).EndInit();
            this.ResumeLayout(false);
        }

        private UsbLibrary.UsbHidPort usb;
        private System.Windows.Forms.OpenFileDialog openHexFile;
        private System.ComponentModel.BackgroundWorker WriteWorker;
        private System.ComponentModel.BackgroundWorker ResetWorker;
        private System.ComponentModel.BackgroundWorker RunWorker;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picture1;
        private System.Windows.Forms.TextBox HexFilePathBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label StepLabel1;
        private System.Windows.Forms.Button openHexFileBtn;
        private System.Windows.Forms.ImageList PageTurner;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox picture3;
        private System.Windows.Forms.PictureBox Next2;
        private System.Windows.Forms.PictureBox Previous2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picture2;
        private System.Windows.Forms.PictureBox Next1;
        private System.Windows.Forms.PictureBox Previous1;
        private System.Windows.Forms.Button Finish;
        private System.Windows.Forms.Label statusText;
        private System.Windows.Forms.ProgressBar statusProgressBar;
        private System.Windows.Forms.Panel Step1;
        private System.Windows.Forms.Panel Step2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel Step3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox MultiLabCheckBox;
        private System.Windows.Forms.Panel Shape1;
        private System.Windows.Forms.Panel Shape2;
        private System.Windows.Forms.Panel Shape3;
    }
}
