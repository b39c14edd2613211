namespace DraneVo.Forms
{
    partial class SelectForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CtrlNumPanelStart = new System.Windows.Forms.NumericUpDown();
            this.CtrlNumPanelStop = new System.Windows.Forms.NumericUpDown();
            this.CtrlChkPanel = new System.Windows.Forms.CheckBox();
            this.CtrlBtnForceScan = new System.Windows.Forms.Button();
            this.CtrlNumDacStart = new System.Windows.Forms.NumericUpDown();
            this.CtrlNumDacStop = new System.Windows.Forms.NumericUpDown();
            this.CtrlChkDac = new System.Windows.Forms.CheckBox();
            this.CtrlNumVsbStart = new System.Windows.Forms.NumericUpDown();
            this.CtrlNumVsbStop = new System.Windows.Forms.NumericUpDown();
            this.CtrlChkVsb = new System.Windows.Forms.CheckBox();
            this.CtrlNumScuStart = new System.Windows.Forms.NumericUpDown();
            this.CtrlNumScuStop = new System.Windows.Forms.NumericUpDown();
            this.CtrlChkScu = new System.Windows.Forms.CheckBox();
            this.CtrlChkTerminal = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.CtrlNumTrmStart = new System.Windows.Forms.NumericUpDown();
            this.CtrlNumTrmStop = new System.Windows.Forms.NumericUpDown();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.CtrlBtnScan = new System.Windows.Forms.Button();
            this.CtrlBtnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumPanelStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumPanelStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumDacStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumDacStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumVsbStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumVsbStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumScuStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumScuStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumTrmStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumTrmStop)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CtrlNumPanelStart);
            this.groupBox1.Controls.Add(this.CtrlNumPanelStop);
            this.groupBox1.Controls.Add(this.CtrlChkPanel);
            this.groupBox1.Controls.Add(this.CtrlBtnForceScan);
            this.groupBox1.Controls.Add(this.CtrlNumDacStart);
            this.groupBox1.Controls.Add(this.CtrlNumDacStop);
            this.groupBox1.Controls.Add(this.CtrlChkDac);
            this.groupBox1.Controls.Add(this.CtrlNumVsbStart);
            this.groupBox1.Controls.Add(this.CtrlNumVsbStop);
            this.groupBox1.Controls.Add(this.CtrlChkVsb);
            this.groupBox1.Controls.Add(this.CtrlNumScuStart);
            this.groupBox1.Controls.Add(this.CtrlNumScuStop);
            this.groupBox1.Controls.Add(this.CtrlChkScu);
            this.groupBox1.Controls.Add(this.CtrlChkTerminal);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.CtrlNumTrmStart);
            this.groupBox1.Controls.Add(this.CtrlNumTrmStop);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(229, 200);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Target:";
            // 
            // CtrlNumPanelStart
            // 
            this.CtrlNumPanelStart.Enabled = false;
            this.CtrlNumPanelStart.Location = new System.Drawing.Point(95, 37);
            this.CtrlNumPanelStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumPanelStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumPanelStart.Name = "CtrlNumPanelStart";
            this.CtrlNumPanelStart.Size = new System.Drawing.Size(47, 20);
            this.CtrlNumPanelStart.TabIndex = 22;
            this.CtrlNumPanelStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CtrlNumPanelStop
            // 
            this.CtrlNumPanelStop.Enabled = false;
            this.CtrlNumPanelStop.Location = new System.Drawing.Point(165, 37);
            this.CtrlNumPanelStop.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumPanelStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumPanelStop.Name = "CtrlNumPanelStop";
            this.CtrlNumPanelStop.Size = new System.Drawing.Size(44, 20);
            this.CtrlNumPanelStop.TabIndex = 23;
            this.CtrlNumPanelStop.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // CtrlChkPanel
            // 
            this.CtrlChkPanel.AutoSize = true;
            this.CtrlChkPanel.Location = new System.Drawing.Point(18, 39);
            this.CtrlChkPanel.Name = "CtrlChkPanel";
            this.CtrlChkPanel.Size = new System.Drawing.Size(53, 17);
            this.CtrlChkPanel.TabIndex = 21;
            this.CtrlChkPanel.Text = "Panel";
            this.CtrlChkPanel.UseVisualStyleBackColor = true;
            this.CtrlChkPanel.CheckedChanged += new System.EventHandler(this.CtrlChkPanel_CheckedChanged);
            // 
            // CtrlBtnForceScan
            // 
            this.CtrlBtnForceScan.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CtrlBtnForceScan.Location = new System.Drawing.Point(95, 159);
            this.CtrlBtnForceScan.Name = "CtrlBtnForceScan";
            this.CtrlBtnForceScan.Size = new System.Drawing.Size(114, 23);
            this.CtrlBtnForceScan.TabIndex = 20;
            this.CtrlBtnForceScan.Text = "Force all Reset";
            this.CtrlBtnForceScan.UseVisualStyleBackColor = true;
            this.CtrlBtnForceScan.Click += new System.EventHandler(this.CtrlBtnForceScan_Click);
            // 
            // CtrlNumDacStart
            // 
            this.CtrlNumDacStart.Enabled = false;
            this.CtrlNumDacStart.Location = new System.Drawing.Point(95, 133);
            this.CtrlNumDacStart.Maximum = new decimal(new int[] {
            1999,
            0,
            0,
            0});
            this.CtrlNumDacStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumDacStart.Name = "CtrlNumDacStart";
            this.CtrlNumDacStart.Size = new System.Drawing.Size(47, 20);
            this.CtrlNumDacStart.TabIndex = 13;
            this.CtrlNumDacStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CtrlNumDacStop
            // 
            this.CtrlNumDacStop.Enabled = false;
            this.CtrlNumDacStop.Location = new System.Drawing.Point(165, 133);
            this.CtrlNumDacStop.Maximum = new decimal(new int[] {
            1999,
            0,
            0,
            0});
            this.CtrlNumDacStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumDacStop.Name = "CtrlNumDacStop";
            this.CtrlNumDacStop.Size = new System.Drawing.Size(44, 20);
            this.CtrlNumDacStop.TabIndex = 14;
            this.CtrlNumDacStop.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // CtrlChkDac
            // 
            this.CtrlChkDac.AutoSize = true;
            this.CtrlChkDac.Location = new System.Drawing.Point(18, 135);
            this.CtrlChkDac.Name = "CtrlChkDac";
            this.CtrlChkDac.Size = new System.Drawing.Size(48, 17);
            this.CtrlChkDac.TabIndex = 12;
            this.CtrlChkDac.Text = "DAC";
            this.CtrlChkDac.UseVisualStyleBackColor = true;
            this.CtrlChkDac.CheckedChanged += new System.EventHandler(this.CtrlChkDac_CheckedChanged);
            // 
            // CtrlNumVsbStart
            // 
            this.CtrlNumVsbStart.Enabled = false;
            this.CtrlNumVsbStart.Location = new System.Drawing.Point(95, 108);
            this.CtrlNumVsbStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumVsbStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumVsbStart.Name = "CtrlNumVsbStart";
            this.CtrlNumVsbStart.Size = new System.Drawing.Size(47, 20);
            this.CtrlNumVsbStart.TabIndex = 10;
            this.CtrlNumVsbStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CtrlNumVsbStop
            // 
            this.CtrlNumVsbStop.Enabled = false;
            this.CtrlNumVsbStop.Location = new System.Drawing.Point(165, 108);
            this.CtrlNumVsbStop.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumVsbStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumVsbStop.Name = "CtrlNumVsbStop";
            this.CtrlNumVsbStop.Size = new System.Drawing.Size(44, 20);
            this.CtrlNumVsbStop.TabIndex = 11;
            this.CtrlNumVsbStop.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // CtrlChkVsb
            // 
            this.CtrlChkVsb.AutoSize = true;
            this.CtrlChkVsb.Location = new System.Drawing.Point(18, 110);
            this.CtrlChkVsb.Name = "CtrlChkVsb";
            this.CtrlChkVsb.Size = new System.Drawing.Size(47, 17);
            this.CtrlChkVsb.TabIndex = 9;
            this.CtrlChkVsb.Text = "VSB";
            this.CtrlChkVsb.UseVisualStyleBackColor = true;
            this.CtrlChkVsb.CheckedChanged += new System.EventHandler(this.CtrlChkVsb_CheckedChanged);
            // 
            // CtrlNumScuStart
            // 
            this.CtrlNumScuStart.Enabled = false;
            this.CtrlNumScuStart.Location = new System.Drawing.Point(95, 83);
            this.CtrlNumScuStart.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumScuStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumScuStart.Name = "CtrlNumScuStart";
            this.CtrlNumScuStart.Size = new System.Drawing.Size(47, 20);
            this.CtrlNumScuStart.TabIndex = 7;
            this.CtrlNumScuStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CtrlNumScuStop
            // 
            this.CtrlNumScuStop.Enabled = false;
            this.CtrlNumScuStop.Location = new System.Drawing.Point(165, 83);
            this.CtrlNumScuStop.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.CtrlNumScuStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumScuStop.Name = "CtrlNumScuStop";
            this.CtrlNumScuStop.Size = new System.Drawing.Size(44, 20);
            this.CtrlNumScuStop.TabIndex = 8;
            this.CtrlNumScuStop.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // CtrlChkScu
            // 
            this.CtrlChkScu.AutoSize = true;
            this.CtrlChkScu.Location = new System.Drawing.Point(18, 85);
            this.CtrlChkScu.Name = "CtrlChkScu";
            this.CtrlChkScu.Size = new System.Drawing.Size(48, 17);
            this.CtrlChkScu.TabIndex = 6;
            this.CtrlChkScu.Text = "SCU";
            this.CtrlChkScu.UseVisualStyleBackColor = true;
            this.CtrlChkScu.CheckedChanged += new System.EventHandler(this.CtrlChkScu_CheckedChanged);
            // 
            // CtrlChkTerminal
            // 
            this.CtrlChkTerminal.AutoSize = true;
            this.CtrlChkTerminal.Location = new System.Drawing.Point(18, 62);
            this.CtrlChkTerminal.Name = "CtrlChkTerminal";
            this.CtrlChkTerminal.Size = new System.Drawing.Size(71, 17);
            this.CtrlChkTerminal.TabIndex = 0;
            this.CtrlChkTerminal.Text = "Terminals";
            this.CtrlChkTerminal.UseVisualStyleBackColor = true;
            this.CtrlChkTerminal.CheckedChanged += new System.EventHandler(this.CtrlChkTerminal_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(171, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "To:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(99, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "From:";
            // 
            // CtrlNumTrmStart
            // 
            this.CtrlNumTrmStart.Enabled = false;
            this.CtrlNumTrmStart.Location = new System.Drawing.Point(95, 61);
            this.CtrlNumTrmStart.Maximum = new decimal(new int[] {
            1999,
            0,
            0,
            0});
            this.CtrlNumTrmStart.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumTrmStart.Name = "CtrlNumTrmStart";
            this.CtrlNumTrmStart.Size = new System.Drawing.Size(47, 20);
            this.CtrlNumTrmStart.TabIndex = 1;
            this.CtrlNumTrmStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // CtrlNumTrmStop
            // 
            this.CtrlNumTrmStop.Enabled = false;
            this.CtrlNumTrmStop.Location = new System.Drawing.Point(165, 61);
            this.CtrlNumTrmStop.Maximum = new decimal(new int[] {
            1999,
            0,
            0,
            0});
            this.CtrlNumTrmStop.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.CtrlNumTrmStop.Name = "CtrlNumTrmStop";
            this.CtrlNumTrmStop.Size = new System.Drawing.Size(44, 20);
            this.CtrlNumTrmStop.TabIndex = 2;
            this.CtrlNumTrmStop.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // CtrlBtnScan
            // 
            this.CtrlBtnScan.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CtrlBtnScan.Location = new System.Drawing.Point(12, 218);
            this.CtrlBtnScan.Name = "CtrlBtnScan";
            this.CtrlBtnScan.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnScan.TabIndex = 1;
            this.CtrlBtnScan.Text = "Scan";
            this.CtrlBtnScan.UseVisualStyleBackColor = true;
            this.CtrlBtnScan.Click += new System.EventHandler(this.CtrlBtnScan_Click);
            // 
            // CtrlBtnCancel
            // 
            this.CtrlBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CtrlBtnCancel.Location = new System.Drawing.Point(139, 218);
            this.CtrlBtnCancel.Name = "CtrlBtnCancel";
            this.CtrlBtnCancel.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnCancel.TabIndex = 2;
            this.CtrlBtnCancel.Text = "Cancel";
            this.CtrlBtnCancel.UseVisualStyleBackColor = true;
            this.CtrlBtnCancel.Click += new System.EventHandler(this.CtrlBtnCancel_Click);
            // 
            // SelectForm
            // 
            this.AcceptButton = this.CtrlBtnScan;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CtrlBtnCancel;
            this.ClientSize = new System.Drawing.Size(253, 253);
            this.Controls.Add(this.CtrlBtnCancel);
            this.Controls.Add(this.CtrlBtnScan);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Target";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumPanelStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumPanelStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumDacStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumDacStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumVsbStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumVsbStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumScuStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumScuStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumTrmStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlNumTrmStop)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox CtrlChkTerminal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown CtrlNumTrmStart;
        private System.Windows.Forms.NumericUpDown CtrlNumTrmStop;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.NumericUpDown CtrlNumDacStart;
        private System.Windows.Forms.NumericUpDown CtrlNumDacStop;
        private System.Windows.Forms.CheckBox CtrlChkDac;
        private System.Windows.Forms.NumericUpDown CtrlNumVsbStart;
        private System.Windows.Forms.NumericUpDown CtrlNumVsbStop;
        private System.Windows.Forms.CheckBox CtrlChkVsb;
        private System.Windows.Forms.NumericUpDown CtrlNumScuStart;
        private System.Windows.Forms.NumericUpDown CtrlNumScuStop;
        private System.Windows.Forms.CheckBox CtrlChkScu;
        private System.Windows.Forms.Button CtrlBtnScan;
        private System.Windows.Forms.Button CtrlBtnCancel;
        private System.Windows.Forms.Button CtrlBtnForceScan;
        private System.Windows.Forms.NumericUpDown CtrlNumPanelStart;
        private System.Windows.Forms.NumericUpDown CtrlNumPanelStop;
        private System.Windows.Forms.CheckBox CtrlChkPanel;
    }
}
