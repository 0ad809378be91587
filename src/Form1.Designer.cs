namespace PrinterController
{
    partial class Form1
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtLogicalName = new System.Windows.Forms.TextBox();
            this.btnPrintText = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtImagePath = new System.Windows.Forms.TextBox();
            this.btnPrintImage = new System.Windows.Forms.Button();
            this.btnOpenDrawer = new System.Windows.Forms.Button();
            this.btnReleasePrinter = new System.Windows.Forms.Button();
            this.btnReleaseDrawer = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblHostServer = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.txtPrinterHandle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnDisable = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnEnable = new System.Windows.Forms.Button();
            this.btnClaim = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.chkAutoCut = new System.Windows.Forms.CheckBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnStopSocket = new System.Windows.Forms.Button();
            this.btnStartSocket = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnReload = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.txtErrLog = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnClearErrLog = new System.Windows.Forms.Button();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(858, 123);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(155, 25);
            this.label2.TabIndex = 3;
            this.label2.Text = "Logical Name :";
            // 
            // txtLogicalName
            // 
            this.txtLogicalName.Location = new System.Drawing.Point(1020, 121);
            this.txtLogicalName.Margin = new System.Windows.Forms.Padding(4);
            this.txtLogicalName.Name = "txtLogicalName";
            this.txtLogicalName.Size = new System.Drawing.Size(386, 31);
            this.txtLogicalName.TabIndex = 4;
            this.txtLogicalName.Text = "Epson";
            // 
            // btnPrintText
            // 
            this.btnPrintText.Location = new System.Drawing.Point(1228, 227);
            this.btnPrintText.Margin = new System.Windows.Forms.Padding(4);
            this.btnPrintText.Name = "btnPrintText";
            this.btnPrintText.Size = new System.Drawing.Size(182, 48);
            this.btnPrintText.TabIndex = 5;
            this.btnPrintText.Text = "Print Text";
            this.btnPrintText.UseVisualStyleBackColor = true;
            this.btnPrintText.Click += new System.EventHandler(this.btnPrintText_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(882, 179);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(132, 25);
            this.label5.TabIndex = 11;
            this.label5.Text = "Image Path :";
            // 
            // txtImagePath
            // 
            this.txtImagePath.Location = new System.Drawing.Point(1020, 173);
            this.txtImagePath.Margin = new System.Windows.Forms.Padding(4);
            this.txtImagePath.Name = "txtImagePath";
            this.txtImagePath.Size = new System.Drawing.Size(196, 31);
            this.txtImagePath.TabIndex = 12;
            this.txtImagePath.Text = "bill_test.jpg";
            // 
            // btnPrintImage
            // 
            this.btnPrintImage.Location = new System.Drawing.Point(1228, 165);
            this.btnPrintImage.Margin = new System.Windows.Forms.Padding(4);
            this.btnPrintImage.Name = "btnPrintImage";
            this.btnPrintImage.Size = new System.Drawing.Size(182, 54);
            this.btnPrintImage.TabIndex = 14;
            this.btnPrintImage.Text = "Print Image";
            this.btnPrintImage.UseVisualStyleBackColor = true;
            this.btnPrintImage.Click += new System.EventHandler(this.btnPrintImage_Click);
            // 
            // btnOpenDrawer
            // 
            this.btnOpenDrawer.Location = new System.Drawing.Point(1228, 348);
            this.btnOpenDrawer.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpenDrawer.Name = "btnOpenDrawer";
            this.btnOpenDrawer.Size = new System.Drawing.Size(182, 46);
            this.btnOpenDrawer.TabIndex = 24;
            this.btnOpenDrawer.Text = "Open Drawer";
            this.btnOpenDrawer.UseVisualStyleBackColor = true;
            this.btnOpenDrawer.Click += new System.EventHandler(this.btnOpenDrawer_Click);
            // 
            // btnReleasePrinter
            // 
            this.btnReleasePrinter.Location = new System.Drawing.Point(842, 348);
            this.btnReleasePrinter.Margin = new System.Windows.Forms.Padding(4);
            this.btnReleasePrinter.Name = "btnReleasePrinter";
            this.btnReleasePrinter.Size = new System.Drawing.Size(182, 48);
            this.btnReleasePrinter.TabIndex = 27;
            this.btnReleasePrinter.Text = "Release Printer";
            this.btnReleasePrinter.UseVisualStyleBackColor = true;
            this.btnReleasePrinter.Click += new System.EventHandler(this.btnReleasePrinter_Click);
            // 
            // btnReleaseDrawer
            // 
            this.btnReleaseDrawer.Location = new System.Drawing.Point(1038, 348);
            this.btnReleaseDrawer.Margin = new System.Windows.Forms.Padding(4);
            this.btnReleaseDrawer.Name = "btnReleaseDrawer";
            this.btnReleaseDrawer.Size = new System.Drawing.Size(182, 48);
            this.btnReleaseDrawer.TabIndex = 29;
            this.btnReleaseDrawer.Text = "Release Drawer";
            this.btnReleaseDrawer.UseVisualStyleBackColor = true;
            this.btnReleaseDrawer.Click += new System.EventHandler(this.btnReleaseDrawer_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(946, 238);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 25);
            this.label1.TabIndex = 31;
            this.label1.Text = "Text :";
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(1020, 233);
            this.txtText.Margin = new System.Windows.Forms.Padding(4);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(196, 31);
            this.txtText.TabIndex = 32;
            this.txtText.Text = "Hello OPOS for .Net";
            // 
            // lblHostServer
            // 
            this.lblHostServer.AutoSize = true;
            this.lblHostServer.Location = new System.Drawing.Point(912, 21);
            this.lblHostServer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHostServer.Name = "lblHostServer";
            this.lblHostServer.Size = new System.Drawing.Size(87, 25);
            this.lblHostServer.TabIndex = 34;
            this.lblHostServer.Text = "Server :";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(844, 569);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 25);
            this.label3.TabIndex = 35;
            this.label3.Text = "label3";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(850, 625);
            this.button1.Margin = new System.Windows.Forms.Padding(6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(150, 44);
            this.button1.TabIndex = 36;
            this.button1.Text = "Close Node";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1460, 769);
            this.tabControl1.TabIndex = 38;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.txtPrinterHandle);
            this.tabPage1.Controls.Add(this.btnClose);
            this.tabPage1.Controls.Add(this.btnDisable);
            this.tabPage1.Controls.Add(this.btnOpen);
            this.tabPage1.Controls.Add(this.btnEnable);
            this.tabPage1.Controls.Add(this.btnClaim);
            this.tabPage1.Controls.Add(this.btnExit);
            this.tabPage1.Controls.Add(this.chkAutoCut);
            this.tabPage1.Controls.Add(this.txtLog);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.txtPort);
            this.tabPage1.Controls.Add(this.lblHostServer);
            this.tabPage1.Controls.Add(this.txtText);
            this.tabPage1.Controls.Add(this.btnClear);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.btnStopSocket);
            this.tabPage1.Controls.Add(this.btnReleaseDrawer);
            this.tabPage1.Controls.Add(this.btnStartSocket);
            this.tabPage1.Controls.Add(this.btnReleasePrinter);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.btnOpenDrawer);
            this.tabPage1.Controls.Add(this.txtLogicalName);
            this.tabPage1.Controls.Add(this.btnPrintImage);
            this.tabPage1.Controls.Add(this.btnPrintText);
            this.tabPage1.Controls.Add(this.txtImagePath);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Location = new System.Drawing.Point(8, 39);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(6);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage1.Size = new System.Drawing.Size(1444, 722);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Controller";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // txtPrinterHandle
            // 
            this.txtPrinterHandle.AutoSize = true;
            this.txtPrinterHandle.Location = new System.Drawing.Point(912, 71);
            this.txtPrinterHandle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.txtPrinterHandle.Name = "txtPrinterHandle";
            this.txtPrinterHandle.Size = new System.Drawing.Size(87, 25);
            this.txtPrinterHandle.TabIndex = 44;
            this.txtPrinterHandle.Text = "Printer :";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(1226, 475);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(184, 40);
            this.btnClose.TabIndex = 43;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnDisable
            // 
            this.btnDisable.Location = new System.Drawing.Point(1038, 475);
            this.btnDisable.Margin = new System.Windows.Forms.Padding(4);
            this.btnDisable.Name = "btnDisable";
            this.btnDisable.Size = new System.Drawing.Size(182, 40);
            this.btnDisable.TabIndex = 42;
            this.btnDisable.Text = "Disable";
            this.btnDisable.UseVisualStyleBackColor = true;
            this.btnDisable.Click += new System.EventHandler(this.btnDisable_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(1226, 413);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(184, 44);
            this.btnOpen.TabIndex = 41;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnEnable
            // 
            this.btnEnable.Location = new System.Drawing.Point(1038, 413);
            this.btnEnable.Margin = new System.Windows.Forms.Padding(4);
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.Size = new System.Drawing.Size(182, 44);
            this.btnEnable.TabIndex = 40;
            this.btnEnable.Text = "Enable";
            this.btnEnable.UseVisualStyleBackColor = true;
            this.btnEnable.Click += new System.EventHandler(this.btnEnable_Click);
            // 
            // btnClaim
            // 
            this.btnClaim.Location = new System.Drawing.Point(842, 413);
            this.btnClaim.Margin = new System.Windows.Forms.Padding(4);
            this.btnClaim.Name = "btnClaim";
            this.btnClaim.Size = new System.Drawing.Size(182, 44);
            this.btnClaim.TabIndex = 39;
            this.btnClaim.Text = "Claim";
            this.btnClaim.UseVisualStyleBackColor = true;
            this.btnClaim.Click += new System.EventHandler(this.btnClaim_Click);
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(1228, 625);
            this.btnExit.Margin = new System.Windows.Forms.Padding(4);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(178, 44);
            this.btnExit.TabIndex = 38;
            this.btnExit.Text = "Out";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // chkAutoCut
            // 
            this.chkAutoCut.AutoSize = true;
            this.chkAutoCut.Checked = true;
            this.chkAutoCut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoCut.Location = new System.Drawing.Point(1020, 285);
            this.chkAutoCut.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            this.chkAutoCut.Name = "chkAutoCut";
            this.chkAutoCut.Size = new System.Drawing.Size(184, 29);
            this.chkAutoCut.TabIndex = 37;
            this.chkAutoCut.Text = "Auto cut paper";
            this.chkAutoCut.UseVisualStyleBackColor = true;
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(14, 71);
            this.txtLog.Margin = new System.Windows.Forms.Padding(4);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(820, 606);
            this.txtLog.TabIndex = 36;
            this.txtLog.TextChanged += new System.EventHandler(this.txtLog_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(276, 25);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 25);
            this.label6.TabIndex = 35;
            this.label6.Text = "Port :";
            this.label6.Visible = false;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(348, 21);
            this.txtPort.Margin = new System.Windows.Forms.Padding(4);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(96, 31);
            this.txtPort.TabIndex = 34;
            this.txtPort.Text = "1100";
            this.txtPort.Visible = false;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(706, 15);
            this.btnClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(130, 46);
            this.btnClear.TabIndex = 33;
            this.btnClear.Text = "Clear Log";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnStopSocket
            // 
            this.btnStopSocket.Location = new System.Drawing.Point(138, 15);
            this.btnStopSocket.Margin = new System.Windows.Forms.Padding(4);
            this.btnStopSocket.Name = "btnStopSocket";
            this.btnStopSocket.Size = new System.Drawing.Size(112, 46);
            this.btnStopSocket.TabIndex = 32;
            this.btnStopSocket.Text = "Stop";
            this.btnStopSocket.UseVisualStyleBackColor = true;
            this.btnStopSocket.Visible = false;
            // 
            // btnStartSocket
            // 
            this.btnStartSocket.Location = new System.Drawing.Point(14, 15);
            this.btnStartSocket.Margin = new System.Windows.Forms.Padding(4);
            this.btnStartSocket.Name = "btnStartSocket";
            this.btnStartSocket.Size = new System.Drawing.Size(112, 46);
            this.btnStartSocket.TabIndex = 31;
            this.btnStartSocket.Text = "Start";
            this.btnStartSocket.UseVisualStyleBackColor = true;
            this.btnStartSocket.Visible = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.webBrowser1);
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Location = new System.Drawing.Point(8, 39);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(6);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(6);
            this.tabPage2.Size = new System.Drawing.Size(1444, 722);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Printer Log";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(6, 75);
            this.webBrowser1.Margin = new System.Windows.Forms.Padding(6);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(40, 38);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(1432, 641);
            this.webBrowser1.TabIndex = 37;
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnReload);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Margin = new System.Windows.Forms.Padding(6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1432, 69);
            this.panel1.TabIndex = 0;
            // 
            // btnReload
            // 
            this.btnReload.Location = new System.Drawing.Point(10, 23);
            this.btnReload.Margin = new System.Windows.Forms.Padding(6);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(150, 44);
            this.btnReload.TabIndex = 0;
            this.btnReload.Text = "Reload";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.txtErrLog);
            this.tabPage3.Controls.Add(this.panel2);
            this.tabPage3.Location = new System.Drawing.Point(8, 39);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(6);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(1444, 722);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Error Log";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // txtErrLog
            // 
            this.txtErrLog.Location = new System.Drawing.Point(6, 92);
            this.txtErrLog.Margin = new System.Windows.Forms.Padding(6);
            this.txtErrLog.Multiline = true;
            this.txtErrLog.Name = "txtErrLog";
            this.txtErrLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtErrLog.Size = new System.Drawing.Size(1406, 587);
            this.txtErrLog.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnClearErrLog);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1444, 81);
            this.panel2.TabIndex = 0;
            // 
            // btnClearErrLog
            // 
            this.btnClearErrLog.Location = new System.Drawing.Point(1266, 31);
            this.btnClearErrLog.Margin = new System.Windows.Forms.Padding(6);
            this.btnClearErrLog.Name = "btnClearErrLog";
            this.btnClearErrLog.Size = new System.Drawing.Size(150, 44);
            this.btnClearErrLog.TabIndex = 0;
            this.btnClearErrLog.Text = "Clear Log";
            this.btnClearErrLog.UseVisualStyleBackColor = true;
            this.btnClearErrLog.Click += new System.EventHandler(this.btnClearErrLog_Click);
            // 
            // timer2
            // 
            this.timer2.Interval = 10000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1460, 769);
            this.Controls.Add(this.tabControl1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Window Controller v3.29";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtLogicalName;
        private System.Windows.Forms.Button btnPrintText;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtImagePath;
        private System.Windows.Forms.Button btnPrintImage;
        private System.Windows.Forms.Button btnOpenDrawer;
        private System.Windows.Forms.Button btnReleasePrinter;
        private System.Windows.Forms.Button btnReleaseDrawer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtText;
        private System.Windows.Forms.Label lblHostServer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnStopSocket;
        private System.Windows.Forms.Button btnStartSocket;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox txtErrLog;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnClearErrLog;
        private System.Windows.Forms.CheckBox chkAutoCut;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnClaim;
        private System.Windows.Forms.Button btnEnable;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnDisable;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label txtPrinterHandle;
        private System.Windows.Forms.Timer timer2;
    }
}
