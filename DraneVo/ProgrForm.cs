/*
 * Modal progress dialog that only its owner can close. StartOperation shows it, SetProgress
 * updates the bar and the status text, and StopOperation sets the flag that lets FormClosing
 * through.
 */
using System;
using System.Windows.Forms;

namespace DraneVo {
	public partial class ProgrForm : Form {
		bool closing;

		public ProgrForm() {
			InitializeComponent();
			CreateHandles();
		}

		public void CreateHandles() { if(!IsHandleCreated) CreateHandle(); }

		public void StartOperation(string caption, string status) {
			Text = caption;
			LblStatus.Text = "Status: "+status;
			closing = false;
			ShowDialog();
		}

		public void StopOperation(string message, bool error) {
			if(!String.IsNullOrEmpty(message))
				MessageBox.Show(message, "Message:", MessageBoxButtons.OK, error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
			DialogResult = DialogResult.OK;
			closing = true;
			Close();
		}

		public void SetProgress(int max, int pos, string text) {
			if(PrgBar.Maximum != max)
				PrgBar.Maximum = max;
			if(PrgBar.Value != pos) {
				// Positions past the end are clamped, so max 100 with pos 120 shows 100.
				if(pos > PrgBar.Maximum)
					pos = PrgBar.Maximum;
				PrgBar.Value = pos;
				// Stepping up and back makes the bar redraw at the new position at once. This is
				// skipped at Maximum, where Value+1 would be out of range.
				if(PrgBar.Value != PrgBar.Maximum) {
					PrgBar.Value += 1;
					PrgBar.Value -= 1;
				}
			}
			if(!String.IsNullOrEmpty(text))
				LblStatus.Text = "Status: "+text;
		}

		void ProgrForm_FormClosing(object sender, FormClosingEventArgs e) {
			if(!closing)
				e.Cancel = true;
		}
	}
}
