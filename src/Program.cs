/*
 * Starts the Windows Forms application with Form_Dallefen as the main window, passing the first
 * command-line argument, if there is one, as ProgrammUsage; any further arguments are ignored.
 */
using System;
using System.Windows.Forms;

namespace Dallefen
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form_Dallefen MainForm = new Form_Dallefen();
            if (args.Length > 0)
            {
                MainForm.ProgrammUsage = args[0];
            }
            Application.Run(MainForm);
        }
    }
}
