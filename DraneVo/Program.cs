using System;
using System.Windows.Forms;

namespace DraneVo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles must be enabled before any control is created, so this stays ahead of
            // new MainForm().
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop runs on this STA thread until MainForm closes.
            Application.Run(new MainForm());
        }
    }
}
