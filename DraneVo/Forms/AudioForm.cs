/*
 * A dialog that collects audio files in a grid, compiles them through InterProg into an image
 * file, and sends that image out on a background thread. Adding a file fills a new row's six cells
 * with defaults. Compile reads those cells back, by the same indices, into AudioEntry objects in
 * row order. When Compile succeeds it stores the returned image path in eai_file, which Load can
 * also set and Update reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorlaNo;
using DraneVo.Implementation;

namespace DraneVo.Forms
{
    public class AudioForm : Form
    {
        private readonly InterProg _inter;
        /// <summary>
        /// Path of the image last compiled or loaded; stays null until one of those succeeds.
        /// </summary>
        private string eai_file;

        public AudioForm(InterProg inter)
        {
            InitializeComponent();
            _inter = inter;
        }

        private void bClose_Click(object sender, EventArgs e) => Close();

        private void CtrlBtnAddUser_Click(object sender, EventArgs e)
        {
            if (CtrlOpenFileDialogWav.ShowDialog() != DialogResult.OK) return;

            // Cell indices 0 to 5 follow the column order set in InitializeComponent (name,
            // format, type, delay, repeat, hidden path), and the compile handler relies on the
            // same indices.
            var index = CtrlGridWaves.Rows.Add();
            var row   = CtrlGridWaves.Rows[index];

            row.Cells[0].Value = System.IO.Path.GetFileName(CtrlOpenFileDialogWav.FileName);
            row.Cells[1].Value = _inter.AudioInfo(CtrlOpenFileDialogWav.FileName);
            // The default label must be one of the Type column's items so that IndexOf in the
            // compile handler finds it.
            row.Cells[2].Value = "Ring";
            row.Cells[3].Value = 2000;
            row.Cells[4].Value = 1;
            row.Cells[5].Value = CtrlOpenFileDialogWav.FileName;
        }

        private void CtrlBtnCompile_Click(object sender, EventArgs e)
        {
            if (CtrlGridWaves.RowCount == 0)
            {
                MessageBox.Show(@"You must add audio files.", @"Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var list = new List<AudioEntry>();
            string errors = "";
            string eaiFile = "";

            foreach (DataGridViewRow row in CtrlGridWaves.Rows)
            {
                var ae = new AudioEntry();
                // The type code is the label's position in the combo items, for example "Ring"
                // gives 5.
                ae.type = (row.Cells[2] as DataGridViewComboBoxCell).Items.IndexOf(row.Cells[2].Value);
                ae.typeStr = row.Cells[2].Value.ToString();
                // Text that does not parse falls back to the defaults, so a delay of "abc" becomes
                // 2000 and a repeat of "x" becomes 1.
                if (!int.TryParse(row.Cells[3].Value.ToString(), out ae.loop_delay)) ae.loop_delay = 2000;
                if (!int.TryParse(row.Cells[4].Value.ToString(), out ae.loop_count)) ae.loop_count = 1;
                ae.path  = row.Cells[5].Value.ToString();
                // Entries keep the grid's row order through their index.
                ae.index = row.Index;
                list.Add(ae);
            }

            if (list.Count <= 0) return;

            // On failure, errors holds the text to show; on success, eaiFile holds the path of the
            // produced image.
            if (!_inter.Compile(list, ref errors, ref eaiFile))
            {
                MessageBox.Show(errors, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MessageBox.Show(@"Audio image successful created and loaded.", @"Info", 
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            CtrlLabelEaiFile.Text = @"Loaded: " + System.IO.Path.GetFileName(eaiFile);
            eai_file = eaiFile;
        }

        private void CtrlBtnRem_Click(object sender, EventArgs e)
        {
            // Only the row of the first selected cell is removed, even when the selection spans
            // several rows.
            if (CtrlGridWaves.SelectedCells.Count > 0)
                CtrlGridWaves.Rows.RemoveAt(CtrlGridWaves.SelectedCells[0].RowIndex);
        }

        private void CtrlBtnUpdate_Click(object sender, EventArgs e)
        {
            string errors = "";

            if (string.IsNullOrEmpty(eai_file)) CtrlBtnLoad_Click(sender, e);
            // Still empty here means there was no image and the user cancelled the load dialog.
            if (string.IsNullOrEmpty(eai_file)) return;

            // The send runs off the UI thread, so the dialog stays usable while the image is
            // transferred.
            var myNewThread = new Thread(() => { _inter.SendAudioImage(eai_file, ref errors); });
            myNewThread.Start();
        }

        private void CtrlBtnLoad_Click(object sender, EventArgs e)
        {
            if (CtrlOpenFileDialogEai.ShowDialog() != DialogResult.OK) return;
            eai_file                      = CtrlOpenFileDialogEai.FileName;
            CtrlLabelEaiFile.Text = @"Loaded: " + System.IO.Path.GetFileName(eai_file);
        }

        //==============================================Just Graphical Stuff==================================================//

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.GrAudioList = new System.Windows.Forms.GroupBox();
            this.CtrlLabelEaiFile = new System.Windows.Forms.Label();
            this.CtrlBtnUpdate = new System.Windows.Forms.Button();
            this.CtrlBtnLoad = new System.Windows.Forms.Button();
            this.CtrlGridWaves = new System.Windows.Forms.DataGridView();
            this.CtrlBtnCompile = new System.Windows.Forms.Button();
            this.CtrlBtnAddUser = new System.Windows.Forms.Button();
            this.CtrlBtnRem = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.CtrlOpenFileDialogWav = new System.Windows.Forms.OpenFileDialog();
            this.CtrlOpenFileDialogEai = new System.Windows.Forms.OpenFileDialog();
            this.WavName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Format = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.LoopDelay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LoopCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GrAudioList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridWaves)).BeginInit();
            this.SuspendLayout();
            // 
            // GrAudioList
            // 
            this.GrAudioList.Controls.Add(this.CtrlLabelEaiFile);
            this.GrAudioList.Controls.Add(this.CtrlBtnUpdate);
            this.GrAudioList.Controls.Add(this.CtrlBtnLoad);
            this.GrAudioList.Controls.Add(this.CtrlGridWaves);
            this.GrAudioList.Controls.Add(this.CtrlBtnCompile);
            this.GrAudioList.Controls.Add(this.CtrlBtnAddUser);
            this.GrAudioList.Controls.Add(this.CtrlBtnRem);
            this.GrAudioList.Location = new System.Drawing.Point(12, 12);
            this.GrAudioList.Name = "GrAudioList";
            this.GrAudioList.Size = new System.Drawing.Size(605, 439);
            this.GrAudioList.TabIndex = 0;
            this.GrAudioList.TabStop = false;
            this.GrAudioList.Text = "Sound List:";
            // 
            // CtrlLabelEaiFile
            // 
            this.CtrlLabelEaiFile.AutoSize = true;
            this.CtrlLabelEaiFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.CtrlLabelEaiFile.Location = new System.Drawing.Point(15, 377);
            this.CtrlLabelEaiFile.Name = "CtrlLabelEaiFile";
            this.CtrlLabelEaiFile.Size = new System.Drawing.Size(56, 13);
            this.CtrlLabelEaiFile.TabIndex = 15;
            this.CtrlLabelEaiFile.Text = "[no image]";
            // 
            // CtrlBtnUpdate
            // 
            this.CtrlBtnUpdate.Location = new System.Drawing.Point(474, 400);
            this.CtrlBtnUpdate.Name = "CtrlBtnUpdate";
            this.CtrlBtnUpdate.Size = new System.Drawing.Size(113, 23);
            this.CtrlBtnUpdate.TabIndex = 3;
            this.CtrlBtnUpdate.Text = "Update Terminal";
            this.CtrlBtnUpdate.UseVisualStyleBackColor = true;
            this.CtrlBtnUpdate.Click += new System.EventHandler(this.CtrlBtnUpdate_Click);
            // 
            // CtrlBtnLoad
            // 
            this.CtrlBtnLoad.Location = new System.Drawing.Point(15, 400);
            this.CtrlBtnLoad.Name = "CtrlBtnLoad";
            this.CtrlBtnLoad.Size = new System.Drawing.Size(113, 23);
            this.CtrlBtnLoad.TabIndex = 2;
            this.CtrlBtnLoad.Text = "Load...";
            this.CtrlBtnLoad.UseVisualStyleBackColor = true;
            this.CtrlBtnLoad.Click += new System.EventHandler(this.CtrlBtnLoad_Click);
            // 
            // CtrlGridWaves
            // 
            this.CtrlGridWaves.AllowUserToAddRows = false;
            this.CtrlGridWaves.AllowUserToDeleteRows = false;
            this.CtrlGridWaves.AllowUserToResizeRows = false;
            this.CtrlGridWaves.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CtrlGridWaves.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.CtrlGridWaves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CtrlGridWaves.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.WavName,
            this.Format,
            this.Type,
            this.LoopDelay,
            this.LoopCount,
            this.Path});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold,
                System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.CtrlGridWaves.DefaultCellStyle = dataGridViewCellStyle2;
            this.CtrlGridWaves.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.CtrlGridWaves.Location = new System.Drawing.Point(15, 49);
            this.CtrlGridWaves.Name = "CtrlGridWaves";
            this.CtrlGridWaves.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CtrlGridWaves.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.CtrlGridWaves.RowHeadersVisible = false;
            this.CtrlGridWaves.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CtrlGridWaves.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.CtrlGridWaves.Size = new System.Drawing.Size(572, 321);
            this.CtrlGridWaves.TabIndex = 14;
            // 
            // CtrlBtnCompile
            // 
            this.CtrlBtnCompile.Location = new System.Drawing.Point(137, 400);
            this.CtrlBtnCompile.Name = "CtrlBtnCompile";
            this.CtrlBtnCompile.Size = new System.Drawing.Size(113, 23);
            this.CtrlBtnCompile.TabIndex = 1;
            this.CtrlBtnCompile.Text = "Compile";
            this.CtrlBtnCompile.UseVisualStyleBackColor = true;
            this.CtrlBtnCompile.Click += new System.EventHandler(this.CtrlBtnCompile_Click);
            // 
            // CtrlBtnAddUser
            // 
            this.CtrlBtnAddUser.FlatAppearance.BorderSize = 0;
            this.CtrlBtnAddUser.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CtrlBtnAddUser.Image = global::DraneVo.Properties.Resources.add_icon1;
            this.CtrlBtnAddUser.Location = new System.Drawing.Point(15, 19);
            this.CtrlBtnAddUser.Name = "CtrlBtnAddUser";
            this.CtrlBtnAddUser.Size = new System.Drawing.Size(28, 23);
            this.CtrlBtnAddUser.TabIndex = 13;
            this.CtrlBtnAddUser.TabStop = false;
            this.CtrlBtnAddUser.UseVisualStyleBackColor = true;
            this.CtrlBtnAddUser.Click += new System.EventHandler(this.CtrlBtnAddUser_Click);
            // 
            // CtrlBtnRem
            // 
            this.CtrlBtnRem.FlatAppearance.BorderSize = 0;
            this.CtrlBtnRem.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.CtrlBtnRem.Image = global::DraneVo.Properties.Resources._14_Delete_icon2;
            this.CtrlBtnRem.Location = new System.Drawing.Point(48, 19);
            this.CtrlBtnRem.Name = "CtrlBtnRem";
            this.CtrlBtnRem.Size = new System.Drawing.Size(28, 23);
            this.CtrlBtnRem.TabIndex = 12;
            this.CtrlBtnRem.TabStop = false;
            this.CtrlBtnRem.UseVisualStyleBackColor = true;
            this.CtrlBtnRem.Click += new System.EventHandler(this.CtrlBtnRem_Click);
            // 
            // bClose
            // 
            this.bClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bClose.Location = new System.Drawing.Point(486, 465);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(113, 23);
            this.bClose.TabIndex = 4;
            this.bClose.Text = "Close";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // CtrlOpenFileDialogWav
            // 
            this.CtrlOpenFileDialogWav.Filter = "Audio Files  (*.wav;*.mp3)|*.wav;*.mp3|All files (*.*)|*.*";
            // 
            // CtrlOpenFileDialogEai
            // 
            this.CtrlOpenFileDialogEai.Filter = "Garsaza Audio Image  (*.eai)|*.eai|All files (*.*)|*.*";
            // 
            // WavName
            // 
            this.WavName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = null;
            this.WavName.DefaultCellStyle = dataGridViewCellStyle4;
            this.WavName.HeaderText = "Name";
            this.WavName.MaxInputLength = 4;
            this.WavName.Name = "WavName";
            this.WavName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Format
            // 
            this.Format.HeaderText = "Format";
            this.Format.Name = "Format";
            this.Format.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Format.Width = 130;
            // 
            // Type
            // 
            this.Type.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Type.FillWeight = 150F;
            this.Type.HeaderText = "Type";
            this.Type.Items.AddRange(new object[] {
            "Key",
            "LongKey",
            "Error",
            "Address",
            "Alarm",
            "Ring",
            "Access",
            "DoorBell"});
            this.Type.Name = "Type";
            this.Type.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // LoopDelay
            // 
            this.LoopDelay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.LoopDelay.HeaderText = "Loop Delay";
            this.LoopDelay.Name = "LoopDelay";
            this.LoopDelay.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.LoopDelay.Width = 75;
            // 
            // LoopCount
            // 
            this.LoopCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.LoopCount.HeaderText = "Repeat";
            this.LoopCount.Name = "LoopCount";
            this.LoopCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.LoopCount.Width = 54;
            // 
            // Path
            // 
            this.Path.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Path.HeaderText = "Path";
            this.Path.Name = "Path";
            this.Path.ReadOnly = true;
            this.Path.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Path.Visible = false;
            // 
            // AudioForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(628, 505);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.GrAudioList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AudioForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Terminal Audio Image";
            this.GrAudioList.ResumeLayout(false);
            this.GrAudioList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CtrlGridWaves)).EndInit();
            this.ResumeLayout(false);

        }

        private IContainer components;
        private GroupBox GrAudioList;
        private DataGridView CtrlGridWaves;
        private Button CtrlBtnAddUser;
        private Button CtrlBtnRem;
        private Button CtrlBtnLoad;
        private Button CtrlBtnCompile;
        private Button bClose;
        private Button CtrlBtnUpdate;
        private OpenFileDialog CtrlOpenFileDialogWav;
        private OpenFileDialog CtrlOpenFileDialogEai;
        private Label CtrlLabelEaiFile;
        private DataGridViewTextBoxColumn WavName;
        private DataGridViewTextBoxColumn Format;
        /// <summary>
        /// The order of this column's items defines the numeric type codes passed to Compile.
        /// </summary>
        private DataGridViewComboBoxColumn Type;
        private DataGridViewTextBoxColumn LoopDelay;
        private DataGridViewTextBoxColumn LoopCount;
        private DataGridViewTextBoxColumn Path;
    }
}
