using System;
using System.Windows.Forms;

namespace SampleApp_NFC_melsaRel_VS2010
{
    /// <summary>
    /// Starts the main form on a single-threaded apartment thread, as Windows Forms requires.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }
    }
}
