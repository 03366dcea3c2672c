/*
 * Starts the Windows Forms application on the main window and shows any unhandled UI-thread
 * exception's message in a message box.
 */
using System;
using System.Windows.Forms;

namespace minikin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => DevExpress.XtraEditors.XtraMessageBox.Show(e.Exception.Message);
            Application.Run(new frmMain());
        }
    }
}
