/*
 * Starts the Windows Forms application: Main keeps its arguments for GetArgs, sets the visual
 * style and text rendering defaults, then runs the Console form until it closes.
 */
using System;
using System.Windows.Forms;

namespace CT7
{
    static class Program
    {
        private static string[] m_Args = new string[0];

        /// <summary>
        /// The command-line arguments given to Main; never null.
        /// </summary>
        public static string[] GetArgs()
        {
            return m_Args;
        }

        [STAThread]
        static void Main(string[] args)
        {
            m_Args = args ?? new string[0];
            Application.EnableVisualStyles();
            // This must come before any window is created, because Windows Forms throws if it is
            // called after that, so it stays ahead of Run.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Console());
        }
    }
}
