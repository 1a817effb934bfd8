/*
 * Starts the desktop app on a single-threaded apartment thread and runs the login window as its
 * main form.
 */
using System;
using System.Windows.Forms;
using Utils;

namespace Dalrarel
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LoginForm());
        }
    }
}
