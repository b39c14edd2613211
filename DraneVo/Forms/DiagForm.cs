/*
 * A diagnostics window lists target devices found by a scan, lets the user load one firmware
 * image, and sends updates or control commands to chosen devices. Each list row carries its
 * TargetDevice in Tag, and row colour and button state depend on that device and on whether an
 * image is held in hex. Long operations run on new threads that call into the InterProg given by
 * SetInter, and the public Diag* methods are how results come back into the form. SetInter must be
 * called before any button or menu action, since those use inter without a null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DraneVo.Implementation;
using SynoTro;
using SynoTro.Prototype;

namespace DraneVo.Forms
{
    public partial class DiagForm : Form
    {
        /// <summary>
        /// Set only through SetInter; used by every scan, load, update and device command.
        /// </summary>
        InterProg inter;
        /// <summary>
        /// The loaded firmware image, or null when none is loaded; most enabling and colouring
        /// decisions test this.
        /// </summary>
        HexUpdate hex;
        /// <summary>
        /// True from the start of a scan until DiagStopScan; it switches the Scan button between
        /// starting and cancelling.
        /// </summary>
        bool scanning;
        /// <summary>
        /// Created once and reused for every scan, so its dialog result and target list come from
        /// the latest showing.
        /// </summary>
        SelectForm selectform = new SelectForm();
        ProprForm proprform = new ProprForm();


        /// <summary>
        /// CreateHandles runs right after InitializeComponent, so the window handle exists before
        /// the form is first shown.
        /// </summary>
        public DiagForm()
        {
            InitializeComponent();
            CreateHandles();
        }

        public void CreateHandles()
        {
            if (!IsHandleCreated) CreateHandle();
        }

        /// <summary>
        /// Sets the row colour for the loaded image. With no image every row is white. A matching
        /// hardware ID gives salmon when checked and updating, light blue when checked,
        /// and light green when unchecked. Any other device is grey.
        /// </summary>
        private void ColorItem(ListViewItem item)
        {
            // Without an image there is nothing to match, so the check state is ignored.
            if (hex == null) { item.BackColor = Color.White; return; }
            // Example: with hex.HwId 0x1A, a device with hw_id 0x1A gets one of the three match
            // colours, and a device with 0x1B is grey.
            if (item.Tag is TargetDevice && (item.Tag as TargetDevice).hw_id == hex.HwId)
            {
                if (item.Checked) 
                {
                    if ((item.Tag as TargetDevice).status == TargetDevice.Status.kStatusFlashing) { item.BackColor = Color.Salmon; return; }
                    item.BackColor = Color.LightSkyBlue; 
                    return; 
                }
                item.BackColor = Color.FromArgb(193, 255, 235);
            }
            else
            {
                item.BackColor = Color.FromArgb(225, 225, 225);
            }
        }

        /// <summary>
        /// The same InterProg is also passed to the properties form, so both forms work with one
        /// instance.
        /// </summary>
        public void SetInter(InterProg inter)
        {
            this.inter = inter;
            proprform.SetInter(inter);
        }

        public void DiagStartScan()
        {

        }

        /// <summary>
        /// The selection and Update buttons come back only when an image is loaded; Load and Scan
        /// always come back.
        /// </summary>
        public void DiagStopScan()
        {
            CtrlBtnScan.Text = "Scan";
            CtrlLblStatus.Text = "ready.";
            CtrlBtnLoad.Enabled = true;
            CtrlBtnSelCom.Enabled = hex != null;
            CtrlBtnSelNone.Enabled = hex != null;
            CtrlBtnUpdate.Enabled = hex != null;
            CtrlBtnScan.Enabled = true;
            scanning = false;
        }

        public void DiagStatus(string text)
        {
            CtrlLblStatus.Text = text;
        }

        private void UpdateItem(ListViewItem item, TargetDevice dev)
        {
            // One string per column. Slot 0 stays null, so the check-box column shows no text.
            string[] items = new string[CtrlDevList.Columns.Count];
            items[1] = "" + dev.addr;
            items[2] = TargetDevice.GetStatusStr(dev.status);
            items[3] = TargetDevice.GetTargetStr(dev.target);
            // A raw date of 0xFFFF shows "---" rather than a formatted date.
            if (dev.fw_date_raw != 0xFFFF)
               items[4] = dev.fw_date.ToString("dd/MM/yyyy");
            else
                items[4] = "---";
            // The hardware ID is shown in upper-case hex, so 26 appears as "1A".
            items[5] = "" + dev.hw_id.ToString("X");
            items[6] = "" + dev.boot_version;
            items[7] = TargetDevice.GetDescription(dev.hw_id);
            // Sub-items are cleared before the new set is added, so repeated updates replace the
            // row's text instead of adding columns.
            item.SubItems.Clear();
            item.SubItems.AddRange(items);
        }

        /// <summary>
        /// The device goes into Tag after the text is filled; later lookups, colouring and commands
        /// all read the device back from Tag.
        /// </summary>
        public void DiagAddTarget(TargetDevice dev)
        {
            ListViewItem item = new ListViewItem();
            UpdateItem(item, dev);
            item.Tag = dev;
            CtrlDevList.Items.Add(item);
        }
        
        /// <summary>
        /// Finds the row in three steps: the row whose Tag equals dev is refreshed and recoloured;
        /// otherwise a row with the same addr and target is left untouched; otherwise a new row is
        /// added.
        /// </summary>
        public void DiagUpdateTarget(TargetDevice dev)
        {
            foreach(ListViewItem item in CtrlDevList.Items)
            {
                if (item.Tag is TargetDevice && (TargetDevice)item.Tag == dev)
                {
                    UpdateItem(item, dev);
                    ColorItem(item);
                    return;
                }
            }
            // not found, test for matching addr and target
            foreach (ListViewItem item in CtrlDevList.Items)
            {
                // A different object for a device already listed is dropped instead of adding a
                // second row.
                if (item.Tag is TargetDevice && ((TargetDevice)item.Tag).addr == dev.addr &&
                    ((TargetDevice)item.Tag).target == dev.target)
                {
                    return;
                }
            }
            DiagAddTarget(dev); 
        }

        public void DiagUpdateAttr(Dictionary<string, object> attrs)
        {
            proprform.DiagUpdateAttr(attrs);
        }

        public void DiagStartUpdate()
        {

        }

        /// <summary>
        /// Checks are cleared only on success, so after a failure the same devices stay selected
        /// for another try.
        /// </summary>
        public void DiagStopUpdate(bool success)
        {
            if (success)
            {
                foreach(ListViewItem item in CtrlDevList.Items)
                {
                    item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Keeping the form's DialogResult at None keeps a modal showing of this form open after
        /// the click. The other button handlers do the same.
        /// </summary>
        private void CtrlBtnScan_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            if (!scanning)
            {
                // OK scans the targets picked in the select form. Retry scans with null instead of
                // a list. Any other result leaves the list and the buttons as they were.
                selectform.ShowDialog();
                if (selectform.DialogResult == DialogResult.OK)
                {
                    CtrlDevList.Items.Clear();
                    // GetTargetList is called inside the lambda, so it runs on the new thread, not
                    // the UI thread.
                    Thread t = new Thread(() => inter.DiagPingAll(selectform.GetTargetList()));
                    t.Start();
                    scanning = true;
                }
                else if (selectform.DialogResult == DialogResult.Retry)
                {
                    CtrlDevList.Items.Clear();
                    Thread t = new Thread(() => inter.DiagPingAll(null));
                    t.Start();
                    scanning = true;
                }

                if (scanning)
                {
                    CtrlBtnScan.Text = "Stop";
                    CtrlBtnLoad.Enabled = false;
                    CtrlBtnSelCom.Enabled = false;
                    CtrlBtnSelNone.Enabled = false;
                    CtrlBtnUpdate.Enabled = false;
                }
            }
            else //if scanning
            {
                // Cancelling only asks for a stop; Scan stays disabled until DiagStopScan
                // re-enables it.
                inter.DiagCancelOperation();
                CtrlBtnScan.Enabled = false;
            }
        }

        private void CtrlBtnDialCancel_Click(object sender, EventArgs e)
        {

        }

        private void DiagForm_Shown(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Toggles between loading and unloading, decided by whether hex is null.
        /// </summary>
        private void CtrlBtnLoad_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            if (hex == null)
            {
                
                CtrlOpenFileDialog.DefaultExt = "efw";
                CtrlOpenFileDialog.Filter = "Garsaza Firmware  (*.efw;*.hex)|*.efw;*.hex|All files (*.*)|*.*";
                // Cutting the previous path down to its file name makes the dialog reopen with
                // just the last chosen name.
                if (!string.IsNullOrEmpty(CtrlOpenFileDialog.FileName))
                    CtrlOpenFileDialog.FileName = Path.GetFileName(CtrlOpenFileDialog.FileName);
                if (CtrlOpenFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // If LoadHex returns null, the form stays in its no-image state and the
                    // buttons keep their settings.
                    hex = inter.LoadHex(CtrlOpenFileDialog.FileName);
                    if (hex != null)
                    {
                        CtrlBtnSelCom.Enabled = true;
                        CtrlBtnSelNone.Enabled = true;
                        CtrlBtnUpdate.Enabled = true;
                        CtrlBtnLoad.Text = "Unload Firmware";
                        CtrlLblImg.Text = "Loaded Firmare date: " + hex.Date.ToString("dd/MM/yyyy") +
                            ", Hardware ID: " + hex.HwId.ToString("X");
                        // reset status
                        foreach (ListViewItem item in CtrlDevList.Items)
                        {
                            // A pending response from an earlier run is reset to kStatusBoot so the
                            // colours reflect the newly loaded image.
                            if ((item.Tag as TargetDevice).status == TargetDevice.Status.kStatusFlashing)
                                (item.Tag as TargetDevice).status = TargetDevice.Status.kStatusBoot;

                            ColorItem(item);
                        }
                    }
                }
            }
            else
            {
                // Unloading also unchecks every row, so no selection stays that was based on the
                // old image's hardware ID.
                CtrlBtnLoad.Text = "Load Firmware";
                CtrlBtnUpdate.Enabled = false;
                CtrlBtnSelCom.Enabled = false;
                CtrlBtnSelNone.Enabled = false;
                CtrlLblImg.Text = "[no image loaded]";
                hex = null;
                foreach (ListViewItem item in CtrlDevList.Items)
                {
                    if ((item.Tag as TargetDevice).status == TargetDevice.Status.kStatusFlashing)
                        (item.Tag as TargetDevice).status = TargetDevice.Status.kStatusBoot;
                    item.Checked = false;
                    ColorItem(item);
                }
            }
        }

        /// <summary>
        /// Row colour is worked out again whenever an item is drawn or its check changes, so it
        /// follows device status and the loaded image.
        /// </summary>
        private void CtrlDevList_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ColorItem(e.Item);
        }

        private void CtrlDevList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ColorItem(e.Item);
        }

        /// <summary>
        /// Checks exactly the rows whose hardware ID equals the image's, and unchecks all others.
        /// </summary>
        private void CtrlBtnSelCom_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            if (hex != null)
            {
                foreach (ListViewItem item in CtrlDevList.Items)
                {
                    if (item.Tag is TargetDevice && (item.Tag as TargetDevice).hw_id == hex.HwId) item.Checked = true;
                    else item.Checked = false;
                }
            }
        }

        private void CtrlBtnSelNone_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            foreach (ListViewItem item in CtrlDevList.Items)
            {
                item.Checked = false;
            }
        }

        /// <summary>
        /// hex is used without a null test; the Update button is enabled only while an image is
        /// loaded.
        /// </summary>
        private void CtrlBtnUpdate_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.None;
            List<TargetDevice> devs = new List<TargetDevice>();
            foreach(ListViewItem item in CtrlDevList.Items)
            {
                // Only checked rows are considered. Stale kStatusFlashing states are reset before
                // the new update is queued.
                if (item.Checked && item.Tag is TargetDevice)
                {
                    // reset status
                    if ((item.Tag as TargetDevice).status == TargetDevice.Status.kStatusFlashing)
                        (item.Tag as TargetDevice).status = TargetDevice.Status.kStatusBoot;
                   
                    // A checked row with a different hardware ID is unchecked instead of being
                    // sent the image.
                    if ((item.Tag as TargetDevice).hw_id == hex.HwId) devs.Add(item.Tag as TargetDevice);
                    else item.Checked = false;
                    ColorItem(item);
                }
            }

            if (devs.Count > 0)
            {
                // The filtered list is handed to a new thread; the form does not touch devs after
                // this point.
                Thread t = new Thread(() => inter.DiagUpdateFirmware(devs, hex));
                t.Start();
            }
            else
                MessageBox.Show("No compatible device selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Closing during a scan asks for the scan to stop, so it does not go on after the window
        /// is gone.
        /// </summary>
        private void DiagForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (scanning) { inter.DiagCancelOperation(); }
        }

        /// <summary>
        /// Checked rows take priority over the selected row. With either, the menu opens and Ping
        /// always stays visible. With neither, the menu is cancelled.
        /// </summary>
        private void CtrlCtxFWList_Opening(object sender, CancelEventArgs e)
        {
            // Don't pop up unless there is an item checked or selected
            if (CtrlDevList.Items.Count == 0) { e.Cancel = true; return; }
            // An option is shown if any checked device qualifies. Example: one booting device with
            // a valid date and one running device together show every option.
            if (CtrlDevList.CheckedItems != null && CtrlDevList.CheckedItems.Count > 0)
            {
                // Show the options that are valid for any of the checked items
                bool ena_running = false;
                bool ena_start = false;
                foreach(ListViewItem item in CtrlDevList.CheckedItems)
                {
                    TargetDevice dev = (item.Tag as TargetDevice);
                    // Start needs a device in its bootloader that reports a firmware date.
                    if (!ena_start) ena_start = (dev.status == TargetDevice.Status.kStatusBoot) && (dev.fw_date_raw != 0xFFFF);
                    // Identify, reboot and properties need a device whose firmware runs.
                    if (!ena_running) ena_running = dev.status == TargetDevice.Status.kStatusRuning;    
                }

                startToolStripMenuItem.Visible = ena_start;
                identifyToolStripMenuItem.Visible = ena_running;
                rebootToolStripMenuItem.Visible = ena_running;
                propertiesToolStripMenuItem.Visible = ena_running;
            }
            else if (CtrlDevList.SelectedItems != null && CtrlDevList.SelectedItems.Count > 0)
            {
                TargetDevice dev = (CtrlDevList.SelectedItems[0].Tag as TargetDevice);
                startToolStripMenuItem.Visible = (dev.status == TargetDevice.Status.kStatusBoot) && 
                    (dev.fw_date_raw != 0xFFFF);
                identifyToolStripMenuItem.Visible = dev.status == TargetDevice.Status.kStatusRuning;
                rebootToolStripMenuItem.Visible = dev.status == TargetDevice.Status.kStatusRuning;
                propertiesToolStripMenuItem.Visible = dev.status == TargetDevice.Status.kStatusRuning;
            }
            else e.Cancel = true;
        }

        /// <summary>
        /// For checked rows, the command goes only to devices whose status equals the given status.
        /// A single selected row gets the command whatever its status.
        /// </summary>
        private void DiagInvokeContextCmd(TargetDevice.Command cmd, TargetDevice.Status status)
        {
            if (CtrlDevList.CheckedItems != null && CtrlDevList.CheckedItems.Count > 0)
            {
                List<TargetDevice> devs = new List<TargetDevice>();
                foreach (ListViewItem item in CtrlDevList.CheckedItems)
                {
                    TargetDevice dev = (item.Tag as TargetDevice);
                    // kStatusUnknown is used here as a wildcard, so ping goes to every checked device
                    // whatever its status.
                    if (status == TargetDevice.Status.kStatusUnknown || dev.status == status)
                        devs.Add(dev);
                }
                // When no checked device has the required status, no thread is started and nothing
                // is sent.
                if (devs.Count > 0)
                {
                    Thread t = new Thread(() => inter.DiagTargetCtrl(cmd, devs));
                    t.Start();
                }
            }
            else if (CtrlDevList.SelectedItems != null && CtrlDevList.SelectedItems.Count > 0)
            {
                TargetDevice dev = (CtrlDevList.SelectedItems[0].Tag as TargetDevice);
                Thread t = new Thread(() => inter.DiagTargetCtrl(cmd, new List<TargetDevice>(){ dev }));
                t.Start();
            }
        }

        /// <summary>
        /// Start goes only to devices in kStatusBoot. Reboot and Identify go only to devices in
        /// kStatusRuning.
        /// </summary>
        private void startToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DiagInvokeContextCmd(TargetDevice.Command.kCommandStart, TargetDevice.Status.kStatusBoot);
        }

        private void rebootToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DiagInvokeContextCmd(TargetDevice.Command.kCommandReboot, TargetDevice.Status.kStatusRuning);
        }

        private void identifyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DiagInvokeContextCmd(TargetDevice.Command.kCommandIdentify, TargetDevice.Status.kStatusRuning);
        }

        private void pingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DiagInvokeContextCmd(TargetDevice.Command.kCommandPing, TargetDevice.Status.kStatusUnknown);
        }

        /// <summary>
        /// Reads only the selected row, so when the menu opened because of checked rows and nothing
        /// is selected, this does nothing.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CtrlDevList.SelectedItems.Count > 0)
            {
                TargetDevice dev = (CtrlDevList.SelectedItems[0].Tag as TargetDevice);
                proprform.DisplayTarget(dev);
            }
        }

    }
}
