namespace DraneVo.Forms
{
    partial class DiagForm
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
            this.CtrlGrp = new System.Windows.Forms.GroupBox();
            this.CtrlLblStatus = new System.Windows.Forms.Label();
            this.CtrlLblStatusStatic = new System.Windows.Forms.Label();
            this.CtrlTabMain = new System.Windows.Forms.TabControl();
            this.CtrlTabDevices = new System.Windows.Forms.TabPage();
            this.CtrlLblImg = new System.Windows.Forms.Label();
            this.CtrlBtnUpdate = new System.Windows.Forms.Button();
            this.CtrlBtnSelNone = new System.Windows.Forms.Button();
            this.CtrlBtnSelCom = new System.Windows.Forms.Button();
            this.CtrlBtnLoad = new System.Windows.Forms.Button();
            this.CtrlBtnScan = new System.Windows.Forms.Button();
            this.CtrlDevList = new System.Windows.Forms.ListView();
            this.CheckId = new System.Windows.Forms.ColumnHeader();
            this.Addr = new System.Windows.Forms.ColumnHeader();
            this.Status = new System.Windows.Forms.ColumnHeader();
            this.Target = new System.Windows.Forms.ColumnHeader();
            this.FwDate = new System.Windows.Forms.ColumnHeader();
            this.HwId = new System.Windows.Forms.ColumnHeader();
            this.BootVer = new System.Windows.Forms.ColumnHeader();
            this.Description = new System.Windows.Forms.ColumnHeader();
            this.CtrlCtxFWList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.identifyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rebootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CtrlTabDiagnose = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.CtrlBtnDialCancel = new System.Windows.Forms.Button();
            this.CtrlBtnDial = new System.Windows.Forms.Button();
            this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
            this.bClose = new System.Windows.Forms.Button();
            this.CtrlOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.CtrlGrp.SuspendLayout();
            this.CtrlTabMain.SuspendLayout();
            this.CtrlTabDevices.SuspendLayout();
            this.CtrlCtxFWList.SuspendLayout();
            this.CtrlTabDiagnose.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
            this.SuspendLayout();
            // 
            // CtrlGrp
            // 
            this.CtrlGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CtrlGrp.Controls.Add(this.CtrlLblStatus);
            this.CtrlGrp.Controls.Add(this.CtrlLblStatusStatic);
            this.CtrlGrp.Controls.Add(this.CtrlTabMain);
            this.CtrlGrp.Location = new System.Drawing.Point(12, 12);
            this.CtrlGrp.Name = "CtrlGrp";
            this.CtrlGrp.Size = new System.Drawing.Size(821, 507);
            this.CtrlGrp.TabIndex = 0;
            this.CtrlGrp.TabStop = false;
            this.CtrlGrp.Text = "Response:";
            // 
            // CtrlLblStatus
            // 
            this.CtrlLblStatus.AutoSize = true;
            this.CtrlLblStatus.Location = new System.Drawing.Point(48, 29);
            this.CtrlLblStatus.Name = "CtrlLblStatus";
            this.CtrlLblStatus.Size = new System.Drawing.Size(36, 13);
            this.CtrlLblStatus.TabIndex = 2;
            this.CtrlLblStatus.Text = "ready.";
            // 
            // CtrlLblStatusStatic
            // 
            this.CtrlLblStatusStatic.AutoSize = true;
            this.CtrlLblStatusStatic.Location = new System.Drawing.Point(11, 29);
            this.CtrlLblStatusStatic.Name = "CtrlLblStatusStatic";
            this.CtrlLblStatusStatic.Size = new System.Drawing.Size(40, 13);
            this.CtrlLblStatusStatic.TabIndex = 1;
            this.CtrlLblStatusStatic.Text = "Status:";
            // 
            // CtrlTabMain
            // 
            this.CtrlTabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CtrlTabMain.Controls.Add(this.CtrlTabDevices);
            this.CtrlTabMain.Controls.Add(this.CtrlTabDiagnose);
            this.CtrlTabMain.Location = new System.Drawing.Point(10, 57);
            this.CtrlTabMain.Name = "CtrlTabMain";
            this.CtrlTabMain.SelectedIndex = 0;
            this.CtrlTabMain.Size = new System.Drawing.Size(809, 439);
            this.CtrlTabMain.TabIndex = 0;
            // 
            // CtrlTabDevices
            // 
            this.CtrlTabDevices.Controls.Add(this.CtrlLblImg);
            this.CtrlTabDevices.Controls.Add(this.CtrlBtnUpdate);
            this.CtrlTabDevices.Controls.Add(this.CtrlBtnSelNone);
            this.CtrlTabDevices.Controls.Add(this.CtrlBtnSelCom);
            this.CtrlTabDevices.Controls.Add(this.CtrlBtnLoad);
            this.CtrlTabDevices.Controls.Add(this.CtrlBtnScan);
            this.CtrlTabDevices.Controls.Add(this.CtrlDevList);
            this.CtrlTabDevices.Location = new System.Drawing.Point(4, 22);
            this.CtrlTabDevices.Name = "CtrlTabDevices";
            this.CtrlTabDevices.Padding = new System.Windows.Forms.Padding(3);
            this.CtrlTabDevices.Size = new System.Drawing.Size(801, 413);
            this.CtrlTabDevices.TabIndex = 0;
            this.CtrlTabDevices.Text = "Firmware";
            this.CtrlTabDevices.UseVisualStyleBackColor = true;
            // 
            // CtrlLblImg
            // 
            this.CtrlLblImg.AutoSize = true;
            this.CtrlLblImg.Location = new System.Drawing.Point(3, 362);
            this.CtrlLblImg.Name = "CtrlLblImg";
            this.CtrlLblImg.Size = new System.Drawing.Size(91, 13);
            this.CtrlLblImg.TabIndex = 12;
            this.CtrlLblImg.Text = "[no image loaded]";
            // 
            // CtrlBtnUpdate
            // 
            this.CtrlBtnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CtrlBtnUpdate.Enabled = false;
            this.CtrlBtnUpdate.Location = new System.Drawing.Point(222, 384);
            this.CtrlBtnUpdate.Name = "CtrlBtnUpdate";
            this.CtrlBtnUpdate.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnUpdate.TabIndex = 10;
            this.CtrlBtnUpdate.Text = "Update";
            this.CtrlBtnUpdate.UseVisualStyleBackColor = true;
            this.CtrlBtnUpdate.Click += new System.EventHandler(this.CtrlBtnUpdate_Click);
            // 
            // CtrlBtnSelNone
            // 
            this.CtrlBtnSelNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CtrlBtnSelNone.Location = new System.Drawing.Point(693, 384);
            this.CtrlBtnSelNone.Name = "CtrlBtnSelNone";
            this.CtrlBtnSelNone.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnSelNone.TabIndex = 9;
            this.CtrlBtnSelNone.Text = "Select None";
            this.CtrlBtnSelNone.UseVisualStyleBackColor = true;
            this.CtrlBtnSelNone.Click += new System.EventHandler(this.CtrlBtnSelNone_Click);
            // 
            // CtrlBtnSelCom
            // 
            this.CtrlBtnSelCom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CtrlBtnSelCom.Enabled = false;
            this.CtrlBtnSelCom.Location = new System.Drawing.Point(585, 384);
            this.CtrlBtnSelCom.Name = "CtrlBtnSelCom";
            this.CtrlBtnSelCom.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnSelCom.TabIndex = 8;
            this.CtrlBtnSelCom.Text = "Select Compatible";
            this.CtrlBtnSelCom.UseVisualStyleBackColor = true;
            this.CtrlBtnSelCom.Click += new System.EventHandler(this.CtrlBtnSelCom_Click);
            // 
            // CtrlBtnLoad
            // 
            this.CtrlBtnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CtrlBtnLoad.Location = new System.Drawing.Point(114, 384);
            this.CtrlBtnLoad.Name = "CtrlBtnLoad";
            this.CtrlBtnLoad.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnLoad.TabIndex = 7;
            this.CtrlBtnLoad.Text = "Load Firmware";
            this.CtrlBtnLoad.UseVisualStyleBackColor = true;
            this.CtrlBtnLoad.Click += new System.EventHandler(this.CtrlBtnLoad_Click);
            // 
            // CtrlBtnScan
            // 
            this.CtrlBtnScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CtrlBtnScan.Location = new System.Drawing.Point(6, 384);
            this.CtrlBtnScan.Name = "CtrlBtnScan";
            this.CtrlBtnScan.Size = new System.Drawing.Size(102, 23);
            this.CtrlBtnScan.TabIndex = 6;
            this.CtrlBtnScan.Text = "Scan";
            this.CtrlBtnScan.UseVisualStyleBackColor = true;
            this.CtrlBtnScan.Click += new System.EventHandler(this.CtrlBtnScan_Click);
            // 
            // CtrlDevList
            // 
            this.CtrlDevList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CtrlDevList.AutoArrange = false;
            this.CtrlDevList.CheckBoxes = true;
            this.CtrlDevList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CheckId,
            this.Addr,
            this.Status,
            this.Target,
            this.FwDate,
            this.HwId,
            this.BootVer,
            this.Description});
            this.CtrlDevList.ContextMenuStrip = this.CtrlCtxFWList;
            this.CtrlDevList.FullRowSelect = true;
            this.CtrlDevList.Location = new System.Drawing.Point(6, 6);
            this.CtrlDevList.MultiSelect = false;
            this.CtrlDevList.Name = "CtrlDevList";
            this.CtrlDevList.Size = new System.Drawing.Size(789, 350);
            this.CtrlDevList.TabIndex = 0;
            this.CtrlDevList.UseCompatibleStateImageBehavior = false;
            this.CtrlDevList.View = System.Windows.Forms.View.Details;
            this.CtrlDevList.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.CtrlDevList_DrawItem);
            this.CtrlDevList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.CtrlDevList_ItemChecked);
            // 
            // CheckId
            // 
            this.CheckId.Text = "";
            this.CheckId.Width = 20;
            // 
            // Addr
            // 
            this.Addr.Text = "Addr";
            this.Addr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Addr.Width = 54;
            // 
            // Status
            // 
            this.Status.Text = "Status";
            this.Status.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Status.Width = 80;
            // 
            // Target
            // 
            this.Target.Text = "Target";
            this.Target.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Target.Width = 100;
            // 
            // FwDate
            // 
            this.FwDate.Text = "Firmware Date";
            this.FwDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.FwDate.Width = 123;
            // 
            // HwId
            // 
            this.HwId.Text = "Hardware ID";
            this.HwId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.HwId.Width = 80;
            // 
            // BootVer
            // 
            this.BootVer.Text = "Boot Version";
            this.BootVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.BootVer.Width = 80;
            // 
            // Description
            // 
            this.Description.Text = "Description";
            this.Description.Width = 246;
            // 
            // CtrlCtxFWList
            // 
            this.CtrlCtxFWList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.identifyToolStripMenuItem,
            this.startToolStripMenuItem,
            this.rebootToolStripMenuItem,
            this.pingToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.CtrlCtxFWList.Name = "CtrlCtxFWList";
            this.CtrlCtxFWList.Size = new System.Drawing.Size(128, 114);
            this.CtrlCtxFWList.Opening += new System.ComponentModel.CancelEventHandler(this.CtrlCtxFWList_Opening);
            // 
            // identifyToolStripMenuItem
            // 
            this.identifyToolStripMenuItem.Name = "identifyToolStripMenuItem";
            this.identifyToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.identifyToolStripMenuItem.Text = "Identify";
            this.identifyToolStripMenuItem.Click += new System.EventHandler(this.identifyToolStripMenuItem_Click);
            // 
            // startToolStripMenuItem
            // 
            this.startToolStripMenuItem.Name = "startToolStripMenuItem";
            this.startToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.startToolStripMenuItem.Text = "Start";
            this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
            // 
            // rebootToolStripMenuItem
            // 
            this.rebootToolStripMenuItem.Name = "rebootToolStripMenuItem";
            this.rebootToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.rebootToolStripMenuItem.Text = "Reboot";
            this.rebootToolStripMenuItem.Click += new System.EventHandler(this.rebootToolStripMenuItem_Click);
            // 
            // pingToolStripMenuItem
            // 
            this.pingToolStripMenuItem.Name = "pingToolStripMenuItem";
            this.pingToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.pingToolStripMenuItem.Text = "Ping";
            this.pingToolStripMenuItem.Click += new System.EventHandler(this.pingToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // CtrlTabDiagnose
            // 
            this.CtrlTabDiagnose.Controls.Add(this.label3);
            this.CtrlTabDiagnose.Controls.Add(this.CtrlBtnDialCancel);
            this.CtrlTabDiagnose.Controls.Add(this.CtrlBtnDial);
            this.CtrlTabDiagnose.Controls.Add(this.numericUpDown3);
            this.CtrlTabDiagnose.Location = new System.Drawing.Point(4, 22);
            this.CtrlTabDiagnose.Name = "CtrlTabDiagnose";
            this.CtrlTabDiagnose.Padding = new System.Windows.Forms.Padding(3);
            this.CtrlTabDiagnose.Size = new System.Drawing.Size(801, 413);
            this.CtrlTabDiagnose.TabIndex = 1;
            this.CtrlTabDiagnose.Text = "Diagnose";
            this.CtrlTabDiagnose.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(28, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Dial:";
            // 
            // CtrlBtnDialCancel
            // 
            this.CtrlBtnDialCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CtrlBtnDialCancel.Location = new System.Drawing.Point(72, 60);
            this.CtrlBtnDialCancel.Name = "CtrlBtnDialCancel";
            this.CtrlBtnDialCancel.Size = new System.Drawing.Size(51, 23);
            this.CtrlBtnDialCancel.TabIndex = 19;
            this.CtrlBtnDialCancel.Text = "Cancel";
            this.CtrlBtnDialCancel.UseVisualStyleBackColor = true;
            // 
            // CtrlBtnDial
            // 
            this.CtrlBtnDial.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CtrlBtnDial.Location = new System.Drawing.Point(15, 60);
            this.CtrlBtnDial.Name = "CtrlBtnDial";
            this.CtrlBtnDial.Size = new System.Drawing.Size(51, 23);
            this.CtrlBtnDial.TabIndex = 17;
            this.CtrlBtnDial.Text = "Dial";
            this.CtrlBtnDial.UseVisualStyleBackColor = true;
            // 
            // numericUpDown3
            // 
            this.numericUpDown3.Location = new System.Drawing.Point(16, 31);
            this.numericUpDown3.Maximum = new decimal(new int[] {
            1999,
            0,
            0,
            0});
            this.numericUpDown3.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown3.Name = "numericUpDown3";
            this.numericUpDown3.Size = new System.Drawing.Size(108, 20);
            this.numericUpDown3.TabIndex = 18;
            this.numericUpDown3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // bClose
            // 
            this.bClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(720, 525);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(113, 23);
            this.bClose.TabIndex = 5;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // DiagForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(844, 560);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.CtrlGrp);
            this.MaximumSize = new System.Drawing.Size(860, 10000);
            this.Name = "DiagForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnose";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DiagForm_FormClosed);
            this.Shown += new System.EventHandler(this.DiagForm_Shown);
            this.CtrlGrp.ResumeLayout(false);
            this.CtrlGrp.PerformLayout();
            this.CtrlTabMain.ResumeLayout(false);
            this.CtrlTabDevices.ResumeLayout(false);
            this.CtrlTabDevices.PerformLayout();
            this.CtrlCtxFWList.ResumeLayout(false);
            this.CtrlTabDiagnose.ResumeLayout(false);
            this.CtrlTabDiagnose.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox CtrlGrp;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.TabControl CtrlTabMain;
        private System.Windows.Forms.TabPage CtrlTabDevices;
        private System.Windows.Forms.TabPage CtrlTabDiagnose;
        private System.Windows.Forms.ListView CtrlDevList;
        public System.Windows.Forms.ColumnHeader Addr;
        private System.Windows.Forms.ColumnHeader Status;
        public System.Windows.Forms.ColumnHeader Target;
        public System.Windows.Forms.ColumnHeader FwDate;
        public System.Windows.Forms.ColumnHeader HwId;
        private System.Windows.Forms.ColumnHeader BootVer;
        public System.Windows.Forms.ColumnHeader CheckId;
        public System.Windows.Forms.ColumnHeader Description;
        private System.Windows.Forms.Button CtrlBtnScan;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button CtrlBtnDialCancel;
        private System.Windows.Forms.Button CtrlBtnDial;
        private System.Windows.Forms.NumericUpDown numericUpDown3;
        private System.Windows.Forms.Label CtrlLblStatusStatic;
        private System.Windows.Forms.Label CtrlLblStatus;
        private System.Windows.Forms.OpenFileDialog CtrlOpenFileDialog;
        private System.Windows.Forms.Button CtrlBtnLoad;
        private System.Windows.Forms.Button CtrlBtnSelCom;
        private System.Windows.Forms.Button CtrlBtnSelNone;
        private System.Windows.Forms.Button CtrlBtnUpdate;
        private System.Windows.Forms.Label CtrlLblImg;
        private System.Windows.Forms.ContextMenuStrip CtrlCtxFWList;
        private System.Windows.Forms.ToolStripMenuItem identifyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rebootToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pingToolStripMenuItem;
    }
}
