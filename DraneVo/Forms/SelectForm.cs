/*
 * Collects scan ranges for chosen device kinds in a modal dialog. Each checkbox enables its pair
 * of From/To spin boxes. On Scan, the checked rows are copied into target_list, keyed by a
 * TargetDevice.Target code cast to int, and the dialog closes with OK. Cancel and Force all Reset
 * close it with Cancel and Retry and leave the list untouched, so a caller should read
 * GetTargetList only after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SynoTro.Prototype;

namespace DraneVo.Forms
{
    public partial class SelectForm : Form
    {
        /// <summary>
        /// Maps a target kind code to a pair whose Key is the From value and whose Value is the To
        /// value.
        /// </summary>
        Dictionary<int, KeyValuePair<int, int>> target_list = new Dictionary<int, KeyValuePair<int, int>>();

        public SelectForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so a later Scan click changes what an earlier
        /// caller holds.
        /// </summary>
        public Dictionary<int, KeyValuePair<int, int>> GetTargetList()
        {
            return target_list;
        }

        private void CtrlBtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void CtrlBtnScan_Click(object sender, EventArgs e)
        {
            // Cleared first so rows unchecked since an earlier Scan drop out; without it, Add
            // would throw on a kind already present.
            target_list.Clear();

            if (CtrlChkPanel.Checked)
            {
                // The Panel row is stored under kTargetHost; with the default spin values it
                // becomes kTargetHost → (1, 4).
                target_list.Add((int)TargetDevice.Target.kTargetHost, new KeyValuePair<int, int>((int)CtrlNumPanelStart.Value, (int)CtrlNumPanelStop.Value));
            }

            if (CtrlChkScu.Checked)
            {
                target_list.Add((int)TargetDevice.Target.kTargetScu, new KeyValuePair<int, int>((int)CtrlNumScuStart.Value, (int)CtrlNumScuStop.Value));
            }

            if (CtrlChkVsb.Checked)
            {
                target_list.Add((int)TargetDevice.Target.kTargetVsb, new KeyValuePair<int, int>((int)CtrlNumVsbStart.Value, (int)CtrlNumVsbStop.Value));
            }

            if (CtrlChkTerminal.Checked)
            {
                target_list.Add((int)TargetDevice.Target.kTargetTerminal, new KeyValuePair<int, int>((int)CtrlNumTrmStart.Value, (int)CtrlNumTrmStop.Value));
            }
            

            if (CtrlChkDac.Checked)
            {
                // The converter range goes under kTargetDac (7), not 5; keys are kind codes, not positions.
                // Its spin boxes allow 1 to 1999, as the terminal ones do; the others stop at 255.
                target_list.Add((int)TargetDevice.Target.kTargetDac, new KeyValuePair<int, int>((int)CtrlNumDacStart.Value, (int)CtrlNumDacStop.Value));
            }


            // The Scan button's own DialogResult is Cancel in the designer; this assignment
            // replaces it and closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void CtrlChkTerminal_CheckedChanged(object sender, EventArgs e)
        {
            // These spin boxes start disabled in the designer, so each range can be edited only
            // while its checkbox is ticked.
            CtrlNumTrmStart.Enabled = CtrlChkTerminal.Checked;
            CtrlNumTrmStop.Enabled = CtrlChkTerminal.Checked;
        }

        private void CtrlChkPanel_CheckedChanged(object sender, EventArgs e)
        {
            CtrlNumPanelStart.Enabled = CtrlChkPanel.Checked;
            CtrlNumPanelStop.Enabled = CtrlChkPanel.Checked;
        }

        private void CtrlChkScu_CheckedChanged(object sender, EventArgs e)
        {
            CtrlNumScuStart.Enabled = CtrlChkScu.Checked;
            CtrlNumScuStop.Enabled = CtrlChkScu.Checked;
        }

        private void CtrlChkVsb_CheckedChanged(object sender, EventArgs e)
        {
            CtrlNumVsbStart.Enabled = CtrlChkVsb.Checked;
            CtrlNumVsbStop.Enabled = CtrlChkVsb.Checked;
        }

        private void CtrlChkDac_CheckedChanged(object sender, EventArgs e)
        {
            CtrlNumDacStart.Enabled = CtrlChkDac.Checked;
            CtrlNumDacStop.Enabled = CtrlChkDac.Checked;
        }

        private void CtrlBtnForceScan_Click(object sender, EventArgs e)
        {
            // Retry separates a forced reset from Scan (OK) and Cancel; target_list is not filled
            // on this path.
            DialogResult = DialogResult.Retry;
        }
    }
}
