namespace DraneVo
{
    partial class MainForm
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
            this.CtrlLblPort = new System.Windows.Forms.Label();
            this.CtrlCmbPort = new System.Windows.Forms.ComboBox();
            this.CtrlLblBaud = new System.Windows.Forms.Label();
            this.CtrlCmbBaud = new System.Windows.Forms.ComboBox();
            this.CtrlBtnConnect = new System.Windows.Forms.Button();
            this.CtrlBtnDisconnect = new System.Windows.Forms.Button();
            this.CtrlLblDevice = new System.Windows.Forms.Label();
            this.CtrlColApt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CtrlColName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CtrlColToken = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CtrlGridApts = new System.Windows.Forms.DataGridView();
            this.CtrlGridTokens = new System.Windows.Forms.DataGridView();
            this.CtrlBtnRead = new System.Windows.Forms.Button();
            this.CtrlBtnWrite = new System.Windows.Forms.Button();
            this.CtrlBtnOpen = new System.Windows.Forms.Button();
            this.CtrlBtnSave = new System.Windows.Forms.Button();
            this.CtrlBtnAdvert = new System.Windows.Forms.Button();
            this.CtrlBtnAudio = new System.Windows.Forms.Button();
            this.CtrlBtnDiag = new System.Windows.Forms.Button();
            this.CtrlBtnFirmware = new System.Windows.Forms.Button();
            this.CtrlOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.CtrlSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.CtrlOpenFirmwareDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridApts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridTokens)).BeginInit();
            this.SuspendLayout();
            // 
            // CtrlLblPort
            // 
            this.CtrlLblPort.AutoSize = true;
            this.CtrlLblPort.Location = new System.Drawing.Point(12, 15);
            this.CtrlLblPort.Text = "Port:";
            this.CtrlLblPort.Name = "CtrlLblPort";
            // 
            // CtrlCmbPort
            // 
            this.CtrlCmbPort.Location = new System.Drawing.Point(50, 12);
            this.CtrlCmbPort.Size = new System.Drawing.Size(200, 21);
            this.CtrlCmbPort.TabIndex = 0;
            this.CtrlCmbPort.Name = "CtrlCmbPort";
            // 
            // CtrlLblBaud
            // 
            this.CtrlLblBaud.AutoSize = true;
            this.CtrlLblBaud.Location = new System.Drawing.Point(260, 15);
            this.CtrlLblBaud.Text = "Baud:";
            this.CtrlLblBaud.Name = "CtrlLblBaud";
            // 
            // CtrlCmbBaud
            // 
            this.CtrlCmbBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            this.CtrlCmbBaud.Location = new System.Drawing.Point(300, 12);
            this.CtrlCmbBaud.Size = new System.Drawing.Size(80, 21);
            this.CtrlCmbBaud.TabIndex = 1;
            this.CtrlCmbBaud.Text = "115200";
            this.CtrlCmbBaud.Name = "CtrlCmbBaud";
            // 
            // CtrlBtnConnect
            // 
            this.CtrlBtnConnect.Location = new System.Drawing.Point(400, 11);
            this.CtrlBtnConnect.Size = new System.Drawing.Size(100, 23);
            this.CtrlBtnConnect.TabIndex = 2;
            this.CtrlBtnConnect.Text = "Connect";
            this.CtrlBtnConnect.UseVisualStyleBackColor = true;
            this.CtrlBtnConnect.Name = "CtrlBtnConnect";
            this.CtrlBtnConnect.Click += new System.EventHandler(this.CtrlBtnConnect_Click);
            // 
            // CtrlBtnDisconnect
            // 
            this.CtrlBtnDisconnect.Location = new System.Drawing.Point(506, 11);
            this.CtrlBtnDisconnect.Size = new System.Drawing.Size(100, 23);
            this.CtrlBtnDisconnect.TabIndex = 3;
            this.CtrlBtnDisconnect.Text = "Disconnect";
            this.CtrlBtnDisconnect.UseVisualStyleBackColor = true;
            this.CtrlBtnDisconnect.Name = "CtrlBtnDisconnect";
            this.CtrlBtnDisconnect.Click += new System.EventHandler(this.CtrlBtnDisconnect_Click);
            // 
            // CtrlLblDevice
            // 
            this.CtrlLblDevice.AutoSize = true;
            this.CtrlLblDevice.Location = new System.Drawing.Point(12, 45);
            this.CtrlLblDevice.Text = "Not connected.";
            this.CtrlLblDevice.Name = "CtrlLblDevice";
            // 
            // CtrlGridApts
            // 
            this.CtrlGridApts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.CtrlColApt, this.CtrlColName });
            this.CtrlGridApts.Location = new System.Drawing.Point(12, 70);
            this.CtrlGridApts.Size = new System.Drawing.Size(380, 330);
            this.CtrlGridApts.TabIndex = 4;
            this.CtrlGridApts.Name = "CtrlGridApts";
            // 
            // CtrlGridTokens
            // 
            this.CtrlGridTokens.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.CtrlColToken });
            this.CtrlGridTokens.Location = new System.Drawing.Point(400, 70);
            this.CtrlGridTokens.Size = new System.Drawing.Size(230, 330);
            this.CtrlGridTokens.TabIndex = 5;
            this.CtrlGridTokens.Name = "CtrlGridTokens";
            this.CtrlColApt.HeaderText = "Apt";
            this.CtrlColApt.Name = "CtrlColApt";
            this.CtrlColName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CtrlColName.HeaderText = "Name";
            this.CtrlColName.MaxInputLength = 16;
            this.CtrlColName.Name = "CtrlColName";
            this.CtrlColToken.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CtrlColToken.HeaderText = "Value";
            this.CtrlColToken.Name = "CtrlColToken";
            // 
            // CtrlBtnRead
            // 
            this.CtrlBtnRead.Location = new System.Drawing.Point(12, 412);
            this.CtrlBtnRead.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnRead.TabIndex = 6;
            this.CtrlBtnRead.Text = "Read";
            this.CtrlBtnRead.UseVisualStyleBackColor = true;
            this.CtrlBtnRead.Name = "CtrlBtnRead";
            this.CtrlBtnRead.Click += new System.EventHandler(this.CtrlBtnRead_Click);
            // 
            // CtrlBtnWrite
            // 
            this.CtrlBtnWrite.Location = new System.Drawing.Point(90, 412);
            this.CtrlBtnWrite.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnWrite.TabIndex = 7;
            this.CtrlBtnWrite.Text = "Write";
            this.CtrlBtnWrite.UseVisualStyleBackColor = true;
            this.CtrlBtnWrite.Name = "CtrlBtnWrite";
            this.CtrlBtnWrite.Click += new System.EventHandler(this.CtrlBtnWrite_Click);
            // 
            // CtrlBtnOpen
            // 
            this.CtrlBtnOpen.Location = new System.Drawing.Point(168, 412);
            this.CtrlBtnOpen.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnOpen.TabIndex = 8;
            this.CtrlBtnOpen.Text = "Open...";
            this.CtrlBtnOpen.UseVisualStyleBackColor = true;
            this.CtrlBtnOpen.Name = "CtrlBtnOpen";
            this.CtrlBtnOpen.Click += new System.EventHandler(this.CtrlBtnOpen_Click);
            // 
            // CtrlBtnSave
            // 
            this.CtrlBtnSave.Location = new System.Drawing.Point(246, 412);
            this.CtrlBtnSave.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnSave.TabIndex = 9;
            this.CtrlBtnSave.Text = "Save...";
            this.CtrlBtnSave.UseVisualStyleBackColor = true;
            this.CtrlBtnSave.Name = "CtrlBtnSave";
            this.CtrlBtnSave.Click += new System.EventHandler(this.CtrlBtnSave_Click);
            // 
            // CtrlBtnAdvert
            // 
            this.CtrlBtnAdvert.Location = new System.Drawing.Point(324, 412);
            this.CtrlBtnAdvert.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnAdvert.TabIndex = 10;
            this.CtrlBtnAdvert.Text = "Advert...";
            this.CtrlBtnAdvert.UseVisualStyleBackColor = true;
            this.CtrlBtnAdvert.Name = "CtrlBtnAdvert";
            this.CtrlBtnAdvert.Click += new System.EventHandler(this.CtrlBtnAdvert_Click);
            // 
            // CtrlBtnAudio
            // 
            this.CtrlBtnAudio.Location = new System.Drawing.Point(402, 412);
            this.CtrlBtnAudio.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnAudio.TabIndex = 11;
            this.CtrlBtnAudio.Text = "Audio...";
            this.CtrlBtnAudio.UseVisualStyleBackColor = true;
            this.CtrlBtnAudio.Name = "CtrlBtnAudio";
            this.CtrlBtnAudio.Click += new System.EventHandler(this.CtrlBtnAudio_Click);
            // 
            // CtrlBtnDiag
            // 
            this.CtrlBtnDiag.Location = new System.Drawing.Point(480, 412);
            this.CtrlBtnDiag.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnDiag.TabIndex = 12;
            this.CtrlBtnDiag.Text = "Diagnostics...";
            this.CtrlBtnDiag.UseVisualStyleBackColor = true;
            this.CtrlBtnDiag.Name = "CtrlBtnDiag";
            this.CtrlBtnDiag.Click += new System.EventHandler(this.CtrlBtnDiag_Click);
            // 
            // CtrlBtnFirmware
            // 
            this.CtrlBtnFirmware.Location = new System.Drawing.Point(558, 412);
            this.CtrlBtnFirmware.Size = new System.Drawing.Size(72, 23);
            this.CtrlBtnFirmware.TabIndex = 13;
            this.CtrlBtnFirmware.Text = "Firmware...";
            this.CtrlBtnFirmware.UseVisualStyleBackColor = true;
            this.CtrlBtnFirmware.Name = "CtrlBtnFirmware";
            this.CtrlBtnFirmware.Click += new System.EventHandler(this.CtrlBtnFirmware_Click);
            this.CtrlOpenFileDialog.Filter = "Intercom data (*.etd;*.mss)|*.etd;*.mss|All files (*.*)|*.*";
            this.CtrlSaveFileDialog.Filter = "Intercom data (*.etd)|*.etd|Legacy data (*.mss)|*.mss";
            this.CtrlOpenFirmwareDialog.Filter = "Firmware (*.hex;*.efw)|*.hex;*.efw|All files (*.*)|*.*";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 447);
            this.Controls.Add(this.CtrlLblPort);
            this.Controls.Add(this.CtrlCmbPort);
            this.Controls.Add(this.CtrlLblBaud);
            this.Controls.Add(this.CtrlCmbBaud);
            this.Controls.Add(this.CtrlBtnConnect);
            this.Controls.Add(this.CtrlBtnDisconnect);
            this.Controls.Add(this.CtrlLblDevice);
            this.Controls.Add(this.CtrlGridApts);
            this.Controls.Add(this.CtrlGridTokens);
            this.Controls.Add(this.CtrlBtnRead);
            this.Controls.Add(this.CtrlBtnWrite);
            this.Controls.Add(this.CtrlBtnOpen);
            this.Controls.Add(this.CtrlBtnSave);
            this.Controls.Add(this.CtrlBtnAdvert);
            this.Controls.Add(this.CtrlBtnAudio);
            this.Controls.Add(this.CtrlBtnDiag);
            this.Controls.Add(this.CtrlBtnFirmware);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Intercom Programmer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridApts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridTokens)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label CtrlLblPort;
        private System.Windows.Forms.ComboBox CtrlCmbPort;
        private System.Windows.Forms.Label CtrlLblBaud;
        private System.Windows.Forms.ComboBox CtrlCmbBaud;
        private System.Windows.Forms.Button CtrlBtnConnect;
        private System.Windows.Forms.Button CtrlBtnDisconnect;
        private System.Windows.Forms.Label CtrlLblDevice;
        private System.Windows.Forms.DataGridViewTextBoxColumn CtrlColApt;
        private System.Windows.Forms.DataGridViewTextBoxColumn CtrlColName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CtrlColToken;
        private System.Windows.Forms.DataGridView CtrlGridApts;
        private System.Windows.Forms.DataGridView CtrlGridTokens;
        private System.Windows.Forms.Button CtrlBtnRead;
        private System.Windows.Forms.Button CtrlBtnWrite;
        private System.Windows.Forms.Button CtrlBtnOpen;
        private System.Windows.Forms.Button CtrlBtnSave;
        private System.Windows.Forms.Button CtrlBtnAdvert;
        private System.Windows.Forms.Button CtrlBtnAudio;
        private System.Windows.Forms.Button CtrlBtnDiag;
        private System.Windows.Forms.Button CtrlBtnFirmware;
        private System.Windows.Forms.OpenFileDialog CtrlOpenFileDialog;
        private System.Windows.Forms.SaveFileDialog CtrlSaveFileDialog;
        private System.Windows.Forms.OpenFileDialog CtrlOpenFirmwareDialog;
    }
}
