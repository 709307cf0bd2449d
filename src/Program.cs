/*
 * The entry point sets WinForms rendering defaults before any window exists. It passes the
 * command-line arguments to SetParamsFromXml.ReadXml, then runs Form1.
 */
using System;
using System.Windows.Forms;
using TaltaVik.Infrastructure;

namespace TaltaVik
{
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SetParamsFromXml.ReadXml(args);
            Application.Run(new Form1());
        }
    }
}
