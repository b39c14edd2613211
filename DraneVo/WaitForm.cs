using System;
using System.Windows.Forms;

namespace DraneVo {
	public partial class WaitForm : Form {
		bool closing;

		/// <summary>
		/// Raised by the Cancel button; MainForm ends the wait through InterProg.CancelUpdate.
		/// </summary>
		public event EventHandler CancelWait;

		public WaitForm() {
			InitializeComponent();
			CreateHandles();
		}

		public void CreateHandles() { if(!IsHandleCreated) CreateHandle(); }

		public void StartWait() {
			closing = false;
			// Blocks until StopWait or Cancel closes the dialog.
			ShowDialog();
		}

		public void StopWait() {
			closing = true;
			Close();
		}

		void BtnCancel_Click(object sender, EventArgs e) {
			if(CancelWait != null)
				CancelWait(this, EventArgs.Empty);
			StopWait();
		}

		void WaitForm_FormClosing(object sender, FormClosingEventArgs e) {
			if(!closing)
				e.Cancel = true;
		}
	}
}
