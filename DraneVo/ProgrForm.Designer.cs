namespace DraneVo {
	partial class ProgrForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.grpMain = new System.Windows.Forms.GroupBox();
			this.LblStatus = new System.Windows.Forms.Label();
			this.PrgBar = new System.Windows.Forms.ProgressBar();
			this.grpMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpMain
			// 
			this.grpMain.Controls.Add(this.LblStatus);
			this.grpMain.Controls.Add(this.PrgBar);
			this.grpMain.Location = new System.Drawing.Point(12, 12);
			this.grpMain.Name = "grpMain";
			this.grpMain.Size = new System.Drawing.Size(368, 93);
			this.grpMain.TabIndex = 1;
			this.grpMain.TabStop = false;
			this.grpMain.Text = "Progress:";
			// 
			// LblStatus
			// 
			this.LblStatus.AutoSize = true;
			this.LblStatus.Location = new System.Drawing.Point(15, 27);
			this.LblStatus.Name = "LblStatus";
			this.LblStatus.Size = new System.Drawing.Size(40, 13);
			this.LblStatus.TabIndex = 1;
			this.LblStatus.Text = "Status:";
			// 
			// PrgBar
			// 
			this.PrgBar.Location = new System.Drawing.Point(18, 43);
			this.PrgBar.Name = "PrgBar";
			this.PrgBar.Size = new System.Drawing.Size(332, 23);
			this.PrgBar.Step = 1;
			this.PrgBar.TabIndex = 0;
			// 
			// ProgrForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 116);
			this.Controls.Add(this.grpMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgrForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Updating...";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgrForm_FormClosing);
			this.grpMain.ResumeLayout(false);
			this.grpMain.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox grpMain;
		private System.Windows.Forms.Label LblStatus;
		private System.Windows.Forms.ProgressBar PrgBar;
	}
}
