using System;
using System.Windows.Forms;
using DraneVo.Implementation;

namespace DraneVo
{
    public partial class AdvertForm : Form
    {
        private readonly InterProg inter;

        public AdvertForm( InterProg inter )
        {
            InitializeComponent();

            this.inter = inter;

            // The row counts (2 and 4) must match the fixed loop bounds in BtnWrite_Click,
            // UpdateData and AdvertForm_FormClosed, which index rows directly; the designer
            // forbids adding or deleting rows.
            for ( int i = 0; i < 2; i++ )
            {
                this.CtrlGridPage1.Rows.Add( "" );
                this.CtrlGridPage1.Rows[i].Height = 26;
            }
            for ( int i = 0; i < 4; i++ )
            {
                this.CtrlGridPage2.Rows.Add( "" );
                this.CtrlGridPage2.Rows[i].Height = 26;
            }

            // Both handlers ignore their arguments, so calling them here applies the initial
            // read-only and grey state for the unchecked boxes.
            CtrlChkAddr_CheckedChanged( null, null );
            CtrlChkAdvert_CheckedChanged( null, null );
        }

        private void BtnClose_Click( object sender, EventArgs e )
        {
            Close();
        }

        private void BtnWrite_Click( object sender, EventArgs e )
        {
            // The array has 2 + 4 = 6 slots. An empty cell leaves its slot null rather than an
            // empty string.
            var advert = new string[CtrlGridPage1.RowCount + CtrlGridPage2.RowCount];
            for ( int i = 0; i < 2; i++ )
            {
                if ( CtrlGridPage1.Rows[i].Cells[0].Value != null )
                    advert[i] = CtrlGridPage1.Rows[i].Cells[0].Value.ToString();
            }
            for ( int i = 0; i < 4; i++ )
            {
                if ( CtrlGridPage2.Rows[i].Cells[0].Value != null )
                    advert[2 + i] = CtrlGridPage2.Rows[i].Cells[0].Value.ToString();
            }
            // SetAdvert returns false on failure, which is reported as a communication error.
            if ( inter.SetAdvert( CtrlChkAddr.Checked, CtrlChkAdvert.Checked, advert ) )
                MessageBox.Show( "Successful updated.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information );
            else
                MessageBox.Show( "Communication error.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error );
        }

        /// <summary>
        /// advert needs at least six entries: 0–1 fill the left grid, 2–5 the right. Changing
        /// Checked raises CheckedChanged, so editability follows the flags.
        /// </summary>
        public void UpdateData( bool use_adv_main, bool use_adv_page, string[] advert )
        {
            CtrlChkAddr.Checked = use_adv_main;
            CtrlChkAdvert.Checked = use_adv_page;
            for ( int i = 0; i < 2; i++ )
            {
                CtrlGridPage1.Rows[i].SetValues( new object[] {
                    advert[i]
                } );
            }
            for ( int i = 0; i < 4; i++ )
            {
                CtrlGridPage2.Rows[i].SetValues( new object[] {
                    advert[2 + i]
                } );
            }
        }

        private void CtrlChkAddr_CheckedChanged( object sender, EventArgs e )
        {
            CtrlGridPage1.ReadOnly = !CtrlChkAddr.Checked;
            CtrlGridPage1.DefaultCellStyle.BackColor = ( CtrlChkAddr.Checked ) ? System.Drawing.Color.White :
                System.Drawing.Color.LightGray;
        }

        private void CtrlChkAdvert_CheckedChanged( object sender, EventArgs e )
        {
            CtrlGridPage2.ReadOnly = !CtrlChkAdvert.Checked;
            CtrlGridPage2.DefaultCellStyle.BackColor = ( CtrlChkAdvert.Checked ) ? System.Drawing.Color.White :
                System.Drawing.Color.LightGray;
        }

        /// <summary>
        /// Also runs when Close or Escape (CancelButton) closes the form, so unsent edits still
        /// reach UpdateAdvert; no result is checked.
        /// </summary>
        private void AdvertForm_FormClosed( object sender, FormClosedEventArgs e )
        {
            var advert = new string[CtrlGridPage1.RowCount + CtrlGridPage2.RowCount];
            for ( int i = 0; i < 2; i++ )
            {
                if ( CtrlGridPage1.Rows[i].Cells[0].Value != null )
                    advert[i] = CtrlGridPage1.Rows[i].Cells[0].Value.ToString();
            }
            for ( int i = 0; i < 4; i++ )
            {
                if ( CtrlGridPage2.Rows[i].Cells[0].Value != null )
                    advert[2 + i] = CtrlGridPage2.Rows[i].Cells[0].Value.ToString();
            }
            inter.UpdateAdvert( CtrlChkAddr.Checked, CtrlChkAdvert.Checked, advert );
        }
    }
}
