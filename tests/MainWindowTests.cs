using System.Linq;
using System.Windows.Forms;
using DraneVo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs in a test process of its own (README's test command): MainForm makes the program's own
    /// InterProg, whose PIN prompt must not meet the device tests.
    /// </summary>
    public class MainWindowTests
    {
        [Fact, Trait("Category", "Gui")]
        public void MainWindowOpensWithItsControls()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                Assert.True(form.Visible);
                var names = form.Controls.Cast<Control>().Select(c => c.Name).ToList();
                foreach (string name in new[] { "CtrlCmbPort", "CtrlBtnConnect", "CtrlBtnDisconnect", "CtrlGridApts", "CtrlGridTokens",
                    "CtrlBtnRead", "CtrlBtnWrite", "CtrlBtnOpen", "CtrlBtnSave", "CtrlBtnAdvert", "CtrlBtnAudio", "CtrlBtnDiag", "CtrlBtnFirmware" })
                    Assert.Contains(name, names);
                Assert.Equal("115200", form.Controls["CtrlCmbBaud"].Text);
                Assert.Equal(new[] { "Apt", "Name" }, ((DataGridView)form.Controls["CtrlGridApts"]).Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            }
        }
    }
}
