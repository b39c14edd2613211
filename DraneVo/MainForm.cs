using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DraneVo.Implementation;
using MellaLor;

namespace DraneVo
{
    /// <summary>
    /// The main window: creates the forms, the notification and InterProg, and offers the jobs
    /// InterProg provides.
    /// </summary>
    public partial class MainForm : Form
    {
        private readonly InterProg inter;
        private readonly Forms.DiagForm diagForm;

        public MainForm()
        {
            InitializeComponent();

            var progrForm = new ProgrForm();
            var waitForm = new WaitForm();
            diagForm = new Forms.DiagForm();
            // The notification holds diagForm, so diagForm has to exist before InterProg, and it
            // only gets InterProg afterwards.
            inter = new InterProg(new SerialUpdateNotification(this, progrForm, waitForm, diagForm));
            diagForm.SetInter(inter);
            // Invoke runs the PIN dialog on the UI thread whichever thread raises the event, and
            // blocks that thread until the dialog closes; null means the user cancelled.
            inter.GetDevicePin += () => (string)Invoke(new Func<string>(AskPin));
            waitForm.CancelWait += (s, e) => inter.CancelUpdate();

            CtrlCmbPort.Items.AddRange(inter.EnumComPorts().ToArray());
            // With no ports the combo stays empty, and Connect then gets an empty port name.
            if (CtrlCmbPort.Items.Count > 0)
                CtrlCmbPort.SelectedIndex = 0;
        }

        public void MsgBox(bool error, string msg)
        {
            MessageBox.Show(this, msg, error ? "Error" : "Info", MessageBoxButtons.OK,
                error ? MessageBoxIcon.Error : MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns up to 4 characters exactly as typed, or null on Cancel; digits are not checked
        /// here.
        /// </summary>
        private string AskPin()
        {
            using (var form = new Form { Text = "Device PIN", ClientSize = new Size(220, 80), FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var box = new TextBox { Name = "CtrlTxtPin", Location = new Point(12, 12), Width = 196, MaxLength = 4, UseSystemPasswordChar = true };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(52, 45) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(133, 45) };
                form.Controls.AddRange(new Control[] { box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog(this) == DialogResult.OK ? box.Text : null;
            }
        }

        /// <summary>
        /// Any text that is not an integer, such as an empty box, falls back to 115200.
        /// </summary>
        private int Baud()
        {
            int baud;
            return int.TryParse(CtrlCmbBaud.Text, out baud) ? baud : 115200;
        }

        private void CtrlBtnConnect_Click(object sender, EventArgs e)
        {
            // Closes any open link first so that a new port or baud rate starts clean, and clears
            // the label so a failed attempt does not keep showing the previous device.
            inter.Disconnect();
            CtrlLblDevice.Text = "Not connected.";
            if (!inter.Connect(CtrlCmbPort.Text, Baud()))
            {
                MsgBox(true, "Cannot open serial port " + CtrlCmbPort.Text);
                return;
            }
            bool supported = false;
            Cursor = Cursors.WaitCursor;
            // The return value says whether the device answered at all; supported is set through
            // the ref argument.
            bool answered = inter.GetInfo(ref supported);
            Cursor = Cursors.Default;
            if (!answered)
                MsgBox(true, "The device is not responding.");
            else if (!supported)
                MsgBox(true, "The device version (0x" + ((ushort)inter.Version).ToString("X4") + ") is not supported.");
            else
                CtrlLblDevice.Text = inter.DeviceInfo.Device + " - " + inter.DeviceInfo.Description +
                    ", firmware 0x" + ((ushort)inter.Version).ToString("X4");
        }

        private void CtrlBtnDisconnect_Click(object sender, EventArgs e)
        {
            inter.Disconnect();
            CtrlLblDevice.Text = "Not connected.";
        }

        /// <summary>
        /// Rows whose first cell does not parse are dropped without notice, so an empty grid gives
        /// empty lists, never null. The advert is not in the grids and is taken from InterProg.
        /// </summary>
        private Bloc GridsToBloc()
        {
            var bloc = new Bloc { Locs = new System.Collections.Generic.List<Locatar>(), Tokens = new System.Collections.Generic.List<TokenId>(), Adv = inter.DeviceAdvert };
            foreach (DataGridViewRow row in CtrlGridApts.Rows)
            {
                ushort apt;
                if (!row.IsNewRow && ushort.TryParse(Convert.ToString(row.Cells[0].Value), out apt))
                    bloc.Locs.Add(new Locatar { Apt = apt, Name = Convert.ToString(row.Cells[1].Value) });
            }
            foreach (DataGridViewRow row in CtrlGridTokens.Rows)
            {
                uint value;
                if (!row.IsNewRow && uint.TryParse(Convert.ToString(row.Cells[0].Value), out value))
                    bloc.Tokens.Add(new TokenId { Value = value });
            }
            return bloc;
        }

        /// <summary>
        /// Both grids are cleared first, so a bloc with null lists leaves them empty rather than
        /// stale.
        /// </summary>
        private void BlocToGrids(Bloc bloc)
        {
            CtrlGridApts.Rows.Clear();
            CtrlGridTokens.Rows.Clear();
            if (bloc.Locs != null)
                bloc.Locs.ForEach(x => CtrlGridApts.Rows.Add(x.Apt.ToString(), x.Name));
            if (bloc.Tokens != null)
                bloc.Tokens.ForEach(x => CtrlGridTokens.Rows.Add(x.Value.ToString()));
        }

        private void CtrlBtnRead_Click(object sender, EventArgs e)
        {
            Bloc bloc;
            Cursor = Cursors.WaitCursor;
            bool read = inter.Read(out bloc);
            Cursor = Cursors.Default;
            if (read)
                BlocToGrids(bloc);
            else
                MsgBox(true, "Reading from the device failed.");
        }

        private void CtrlBtnWrite_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            bool written = inter.Write(GridsToBloc());
            Cursor = Cursors.Default;
            if (written)
                MsgBox(false, "Successfully written.");
            else
                MsgBox(true, "Writing to the device failed.");
        }

        private void CtrlBtnOpen_Click(object sender, EventArgs e)
        {
            if (CtrlOpenFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            Bloc bloc;
            if (inter.LoadFromFile(out bloc, CtrlOpenFileDialog.FileName))
                BlocToGrids(bloc);
            else
                MsgBox(true, "Cannot load " + CtrlOpenFileDialog.FileName);
        }

        private void CtrlBtnSave_Click(object sender, EventArgs e)
        {
            if (CtrlSaveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            if (!inter.SaveToFile(GridsToBloc(), CtrlSaveFileDialog.FileName))
                MsgBox(true, "Cannot save " + CtrlSaveFileDialog.FileName);
        }

        private void CtrlBtnAdvert_Click(object sender, EventArgs e)
        {
            using (var form = new AdvertForm(inter))
            {
                bool use_main = false, use_page = false;
                string[] rows = null;
                // A device advert is used only if one exists and reading it succeeds; otherwise
                // the cached one is shown. If there is neither, the form opens without data.
                if (inter.HaveAdvert() && inter.GetAdvert(ref use_main, ref use_page, ref rows))
                    form.UpdateData(use_main, use_page, rows);
                else if (inter.DeviceAdvert != null)
                    form.UpdateData(inter.DeviceAdvert.UseAddr, inter.DeviceAdvert.UseAdv, inter.DeviceAdvert.Rows.ToArray());
                form.ShowDialog(this);
            }
        }

        private void CtrlBtnAudio_Click(object sender, EventArgs e)
        {
            using (var form = new Forms.AudioForm(inter))
                form.ShowDialog(this);
        }

        private void CtrlBtnDiag_Click(object sender, EventArgs e)
        {
            // The same instance is shown each time and never disposed here, because the
            // notification keeps a reference to it.
            diagForm.ShowDialog(this);
        }

        private void CtrlBtnFirmware_Click(object sender, EventArgs e)
        {
            if (CtrlOpenFirmwareDialog.ShowDialog(this) != DialogResult.OK)
                return;
            // The control values are read on the UI thread before the worker starts.
            string port = CtrlCmbPort.Text, file = CtrlOpenFirmwareDialog.FileName;
            int baud = Baud();
            CtrlLblDevice.Text = "Not connected.";
            // The update runs off the UI thread so the wait and progress forms stay responsive.
            // The last argument is true only for an exact, case-sensitive ".efw" extension.
            new Thread(() => inter.OpenForUpdate(port, baud, file, Path.GetExtension(file) == ".efw")).Start();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            inter.Disconnect();
        }
    }
}
