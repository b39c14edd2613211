namespace DraneVo
{
    partial class AdvertForm
    {
        /// <summary>
        /// Variable nyilvántartó a tervezővezérléshez.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Minden használt erőforrás felszabadítása.
        /// </summary>
        /// <param name="disposing">igaz, ha felszabadítás szükséges</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows űrlap-tervező által generált kód

        /// <summary>
        /// A tervező számára szükséges metódus - nem módosítható
        /// a tartalma a kódszerkesztő segítségével.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CtrlGroup1 = new System.Windows.Forms.GroupBox();
            this.CtrlChkAddr = new System.Windows.Forms.CheckBox();
            this.CtrlChkAdvert = new System.Windows.Forms.CheckBox();
            this.CtrlGridPage2 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CtrlGridPage1 = new System.Windows.Forms.DataGridView();
            this.Field = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BtnClose = new System.Windows.Forms.Button();
            this.BtnWrite = new System.Windows.Forms.Button();
            this.CtrlGroup1.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize) ( this.CtrlGridPage2 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize) ( this.CtrlGridPage1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // CtrlGroup1
            // 
            this.CtrlGroup1.Controls.Add( this.CtrlChkAddr );
            this.CtrlGroup1.Controls.Add( this.CtrlChkAdvert );
            this.CtrlGroup1.Controls.Add( this.CtrlGridPage2 );
            this.CtrlGroup1.Controls.Add( this.CtrlGridPage1 );
            this.CtrlGroup1.Location = new System.Drawing.Point( 12, 12 );
            this.CtrlGroup1.Name = "CtrlGroup1";
            this.CtrlGroup1.Size = new System.Drawing.Size( 377, 169 );
            this.CtrlGroup1.TabIndex = 0;
            this.CtrlGroup1.TabStop = false;
            this.CtrlGroup1.Text = "Custom display data:";
            // 
            // CtrlChkAddr
            // 
            this.CtrlChkAddr.AutoSize = true;
            this.CtrlChkAddr.Location = new System.Drawing.Point( 6, 28 );
            this.CtrlChkAddr.Name = "CtrlChkAddr";
            this.CtrlChkAddr.Size = new System.Drawing.Size( 67, 17 );
            this.CtrlChkAddr.TabIndex = 4;
            this.CtrlChkAddr.Text = "Address:";
            this.CtrlChkAddr.UseVisualStyleBackColor = true;
            this.CtrlChkAddr.CheckedChanged += new System.EventHandler( this.CtrlChkAddr_CheckedChanged );
            // 
            // CtrlChkAdvert
            // 
            this.CtrlChkAdvert.AutoSize = true;
            this.CtrlChkAdvert.Location = new System.Drawing.Point( 196, 28 );
            this.CtrlChkAdvert.Name = "CtrlChkAdvert";
            this.CtrlChkAdvert.Size = new System.Drawing.Size( 81, 17 );
            this.CtrlChkAdvert.TabIndex = 3;
            this.CtrlChkAdvert.Text = "Advertising:";
            this.CtrlChkAdvert.UseVisualStyleBackColor = true;
            this.CtrlChkAdvert.CheckedChanged += new System.EventHandler( this.CtrlChkAdvert_CheckedChanged );
            // 
            // CtrlGridPage2
            // 
            this.CtrlGridPage2.AllowDrop = true;
            this.CtrlGridPage2.AllowUserToAddRows = false;
            this.CtrlGridPage2.AllowUserToDeleteRows = false;
            this.CtrlGridPage2.AllowUserToResizeColumns = false;
            this.CtrlGridPage2.AllowUserToResizeRows = false;
            this.CtrlGridPage2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.CtrlGridPage2.ColumnHeadersVisible = false;
            this.CtrlGridPage2.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1} );
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font( "Lucida Sans Typewriter", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.CtrlGridPage2.DefaultCellStyle = dataGridViewCellStyle1;
            this.CtrlGridPage2.EnableHeadersVisualStyles = false;
            this.CtrlGridPage2.Location = new System.Drawing.Point( 196, 47 );
            this.CtrlGridPage2.MultiSelect = false;
            this.CtrlGridPage2.Name = "CtrlGridPage2";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) ( 238 ) ) );
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CtrlGridPage2.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.CtrlGridPage2.RowHeadersVisible = false;
            this.CtrlGridPage2.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.CtrlGridPage2.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.CtrlGridPage2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.CtrlGridPage2.Size = new System.Drawing.Size( 173, 107 );
            this.CtrlGridPage2.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Field";
            this.dataGridViewTextBoxColumn1.MaxInputLength = 16;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CtrlGridPage1
            // 
            this.CtrlGridPage1.AllowDrop = true;
            this.CtrlGridPage1.AllowUserToAddRows = false;
            this.CtrlGridPage1.AllowUserToDeleteRows = false;
            this.CtrlGridPage1.AllowUserToResizeColumns = false;
            this.CtrlGridPage1.AllowUserToResizeRows = false;
            this.CtrlGridPage1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.CtrlGridPage1.ColumnHeadersVisible = false;
            this.CtrlGridPage1.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.Field} );
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font( "Lucida Sans Typewriter", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.CtrlGridPage1.DefaultCellStyle = dataGridViewCellStyle3;
            this.CtrlGridPage1.EnableHeadersVisualStyles = false;
            this.CtrlGridPage1.Location = new System.Drawing.Point( 6, 47 );
            this.CtrlGridPage1.MultiSelect = false;
            this.CtrlGridPage1.Name = "CtrlGridPage1";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) ( 238 ) ) );
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.CtrlGridPage1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.CtrlGridPage1.RowHeadersVisible = false;
            this.CtrlGridPage1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.CtrlGridPage1.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.CtrlGridPage1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.CtrlGridPage1.Size = new System.Drawing.Size( 173, 107 );
            this.CtrlGridPage1.TabIndex = 0;
            // 
            // Field
            // 
            this.Field.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Field.HeaderText = "Field";
            this.Field.MaxInputLength = 16;
            this.Field.Name = "Field";
            this.Field.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Field.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // BtnClose
            // 
            this.BtnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnClose.Location = new System.Drawing.Point( 208, 196 );
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size( 75, 23 );
            this.BtnClose.TabIndex = 7;
            this.BtnClose.Text = "Close";
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler( this.BtnClose_Click );
            // 
            // BtnWrite
            // 
            this.BtnWrite.Location = new System.Drawing.Point( 116, 196 );
            this.BtnWrite.Name = "BtnWrite";
            this.BtnWrite.Size = new System.Drawing.Size( 75, 23 );
            this.BtnWrite.TabIndex = 6;
            this.BtnWrite.Text = "Update";
            this.BtnWrite.UseVisualStyleBackColor = true;
            this.BtnWrite.Click += new System.EventHandler( this.BtnWrite_Click );
            // 
            // AdvertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnClose;
            this.ClientSize = new System.Drawing.Size( 401, 231 );
            this.Controls.Add( this.BtnClose );
            this.Controls.Add( this.BtnWrite );
            this.Controls.Add( this.CtrlGroup1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvertForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advertising";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.AdvertForm_FormClosed );
            this.CtrlGroup1.ResumeLayout( false );
            this.CtrlGroup1.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize) ( this.CtrlGridPage2 ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize) ( this.CtrlGridPage1 ) ).EndInit();
            this.ResumeLayout( false );

        }

        #endregion

        private System.Windows.Forms.GroupBox CtrlGroup1;
        private System.Windows.Forms.DataGridView CtrlGridPage1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Field;
        private System.Windows.Forms.DataGridView CtrlGridPage2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.CheckBox CtrlChkAdvert;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.Button BtnWrite;
        private System.Windows.Forms.CheckBox CtrlChkAddr;
    }
}
