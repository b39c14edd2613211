namespace DraneVo.Forms {
	partial class ProprForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.CtrlGrpAttr = new System.Windows.Forms.GroupBox();
			this.CtrlProprList = new System.Windows.Forms.DataGridView();
			this.Attr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Set = new System.Windows.Forms.DataGridViewButtonColumn();
			this.Get = new System.Windows.Forms.DataGridViewButtonColumn();
			this.CtrlSplitter = new System.Windows.Forms.Splitter();
			this.CtrlCmdList = new System.Windows.Forms.DataGridView();
			this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
			this.dataGridViewTextBoxColumnParams = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CtrlBtnClose = new System.Windows.Forms.Button();
			this.CtrlGrpAttr.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.CtrlProprList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlCmdList)).BeginInit();
			this.SuspendLayout();
			// 
			// CtrlGrpAttr
			// 
			this.CtrlGrpAttr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.CtrlGrpAttr.Controls.Add(this.CtrlProprList);
			this.CtrlGrpAttr.Controls.Add(this.CtrlSplitter);
			this.CtrlGrpAttr.Controls.Add(this.CtrlCmdList);
			this.CtrlGrpAttr.Location = new System.Drawing.Point(12, 12);
			this.CtrlGrpAttr.Name = "CtrlGrpAttr";
			this.CtrlGrpAttr.Size = new System.Drawing.Size(440, 482);
			this.CtrlGrpAttr.TabIndex = 4;
			this.CtrlGrpAttr.TabStop = false;
			this.CtrlGrpAttr.Text = "Attributes:";
			// 
			// CtrlProprList
			// 
			this.CtrlProprList.AllowUserToAddRows = false;
			this.CtrlProprList.AllowUserToDeleteRows = false;
			this.CtrlProprList.AllowUserToResizeRows = false;
			this.CtrlProprList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
			this.CtrlProprList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.CtrlProprList.ColumnHeadersVisible = false;
			this.CtrlProprList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Attr,
            this.Value,
            this.Set,
            this.Get});
			this.CtrlProprList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.CtrlProprList.Location = new System.Drawing.Point(3, 16);
			this.CtrlProprList.MultiSelect = false;
			this.CtrlProprList.Name = "CtrlProprList";
			this.CtrlProprList.RowHeadersVisible = false;
			this.CtrlProprList.RowTemplate.Height = 24;
			this.CtrlProprList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.CtrlProprList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.CtrlProprList.Size = new System.Drawing.Size(434, 290);
			this.CtrlProprList.TabIndex = 0;
			this.CtrlProprList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CtrlProprList_CellContentClick);
			// 
			// Attr
			// 
			dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this.Attr.DefaultCellStyle = dataGridViewCellStyle1;
			this.Attr.HeaderText = "Attribute";
			this.Attr.Name = "Attr";
			this.Attr.ReadOnly = true;
			this.Attr.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.Attr.Width = 130;
			// 
			// Value
			// 
			this.Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Value.HeaderText = "Value";
			this.Value.Name = "Value";
			this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// Set
			// 
			this.Set.HeaderText = "Set";
			this.Set.Name = "Set";
			this.Set.ReadOnly = true;
			this.Set.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.Set.Text = "Set";
			this.Set.Width = 50;
			// 
			// Get
			// 
			this.Get.HeaderText = "Get";
			this.Get.Name = "Get";
			this.Get.ReadOnly = true;
			this.Get.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.Get.Text = "Get";
			this.Get.Width = 50;
			// 
			// CtrlSplitter
			// 
			this.CtrlSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.CtrlSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CtrlSplitter.Location = new System.Drawing.Point(3, 306);
			this.CtrlSplitter.Name = "CtrlSplitter";
			this.CtrlSplitter.Size = new System.Drawing.Size(434, 6);
			this.CtrlSplitter.TabIndex = 9;
			this.CtrlSplitter.TabStop = false;
			// 
			// CtrlCmdList
			// 
			this.CtrlCmdList.AllowUserToAddRows = false;
			this.CtrlCmdList.AllowUserToDeleteRows = false;
			this.CtrlCmdList.AllowUserToResizeRows = false;
			this.CtrlCmdList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
			this.CtrlCmdList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.CtrlCmdList.ColumnHeadersVisible = false;
			this.CtrlCmdList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewButtonColumn1,
            this.dataGridViewTextBoxColumnParams});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.CtrlCmdList.DefaultCellStyle = dataGridViewCellStyle2;
			this.CtrlCmdList.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CtrlCmdList.Location = new System.Drawing.Point(3, 312);
			this.CtrlCmdList.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.CtrlCmdList.MultiSelect = false;
			this.CtrlCmdList.Name = "CtrlCmdList";
			this.CtrlCmdList.RowHeadersVisible = false;
			this.CtrlCmdList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.CtrlCmdList.RowTemplate.Height = 24;
			this.CtrlCmdList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.CtrlCmdList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.CtrlCmdList.Size = new System.Drawing.Size(434, 167);
			this.CtrlCmdList.TabIndex = 1;
			this.CtrlCmdList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CtrlProprList_CellContentClick);
			// 
			// dataGridViewButtonColumn1
			// 
			this.dataGridViewButtonColumn1.HeaderText = "Command";
			this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
			this.dataGridViewButtonColumn1.ReadOnly = true;
			this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dataGridViewButtonColumn1.Text = "";
			this.dataGridViewButtonColumn1.Width = 80;
			// 
			// dataGridViewTextBoxColumnParams
			// 
			this.dataGridViewTextBoxColumnParams.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumnParams.HeaderText = "Params";
			this.dataGridViewTextBoxColumnParams.Name = "dataGridViewTextBoxColumnParams";
			this.dataGridViewTextBoxColumnParams.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// CtrlBtnClose
			// 
			this.CtrlBtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CtrlBtnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CtrlBtnClose.Location = new System.Drawing.Point(374, 500);
			this.CtrlBtnClose.Name = "CtrlBtnClose";
			this.CtrlBtnClose.Size = new System.Drawing.Size(75, 23);
			this.CtrlBtnClose.TabIndex = 5;
			this.CtrlBtnClose.Text = "Close";
			this.CtrlBtnClose.UseVisualStyleBackColor = true;
			this.CtrlBtnClose.Click += new System.EventHandler(this.CtrlBtnClose_Click);
			// 
			// ProprForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(466, 535);
			this.Controls.Add(this.CtrlBtnClose);
			this.Controls.Add(this.CtrlGrpAttr);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProprForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Properties...";
			this.Load += new System.EventHandler(this.ProprForm_Load);
			this.CtrlGrpAttr.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.CtrlProprList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CtrlCmdList)).EndInit();
			this.ResumeLayout(false);

			}

		private System.Windows.Forms.GroupBox CtrlGrpAttr;
		private System.Windows.Forms.DataGridView CtrlCmdList;
		private System.Windows.Forms.Button CtrlBtnClose;
		private System.Windows.Forms.DataGridView CtrlProprList;
		private System.Windows.Forms.Splitter CtrlSplitter;
		private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnParams;
		private System.Windows.Forms.DataGridViewTextBoxColumn Attr;
		private System.Windows.Forms.DataGridViewTextBoxColumn Value;
		private System.Windows.Forms.DataGridViewButtonColumn Set;
		private System.Windows.Forms.DataGridViewButtonColumn Get;
	}
}
