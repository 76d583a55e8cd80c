/*
 * Starts the application by showing FormPDI on a single-threaded apartment UI thread with visual
 * styles on.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace PrefDataImporter
{
    public class PrefDataControl
    {

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormPDI());
        }

    }
}
