using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.Win32;
using Preference.PrefDataSourceNet;

namespace PrefDataImporter
{
    /// <summary>
    /// This class model the database connection.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Gets and sets the server.
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// Gets and sets the data base.
        /// </summary>
        public string Database { get; set; }

        /// <summary>
        /// Gets and sets the SQL server connection string.
        /// </summary>
        public string SQLServerConnectionString { get; set; }

        /// <summary>
        /// Gets and sets the path file.
        /// </summary>
        public string PathFile { get; set; }

        /// <summary>
        /// Obtains the connection data with PrefDataSource.
        /// </summary>
        /// <returns>True if the user enter the data to connect and false if the user press cancel.</returns>
        public bool ObtainsConnection()
        {
            // Starts as false so that, when anything inside the try fails before the dialog
            // answers, the method returns false as if the user had cancelled.
            System.Nullable<bool> OkDataSource = false;
            try
            {
                //Get the Key of registre
                RegistryKey DataSource = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Preference\PrefDataImporter\DataSource");
                
                // CreateSubKey opens the key under the current user, creating it when absent, so
                // the dialog always receives an open key; it is closed after the dialog returns.
                DataSourceDialog DataSourceDialog = new DataSourceDialog(DataSource);

                OkDataSource = DataSourceDialog.ShowDialog();

                // The properties change only on confirmation; on cancel the previous server,
                // database and connection string stay as they were.
                if (OkDataSource.Value)
                {
                    Server = DataSourceDialog.Server;
                    Database = DataSourceDialog.DataBase;
                    SQLServerConnectionString = DataSourceDialog.SqlConnectionString;
                }
                DataSource.Close();
            }
            catch
            {
                // Any failure, from the registry or the dialog, ends here as a warning, so no
                // exception leaves this method.
                MessageBox.Show(Properties.Resources.WINDOW_CHANGESBD_ERROR, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return OkDataSource.Value;
        }       

        /// <summary>
        /// Add the records with tariffs to combobox.
        /// </summary>
        /// <param name="comboTariff">The combo tariff.</param>
        public void AddRecordsCombobox(ComboBox comboTariff)
        {
            //Call to BD by ADO.
            SqlConnection conn = new SqlConnection(SQLServerConnectionString);

            // Only tariffs with Type=0 are listed; RowId is fetched but only Name, column 1,
            // reaches the combo.
            string cadQuery = "Select RowId, Name From Tariff Where Type=0";
            DataSet ds = new DataSet();
            SqlDataAdapter da = new SqlDataAdapter(cadQuery, conn);
            // Fill opens the closed connection itself and closes it again when done.
            da.Fill(ds, "Tarifa");

            //Clear and fill combo.
            comboTariff.Items.Clear();
            // Setting Text after clearing leaves SelectedItem null until the user picks a tariff,
            // which ButtonImportClick checks before importing.
            comboTariff.Text = Properties.Resources.TARIFF_CB_DEFAULTTEXT;
            foreach (System.Data.DataRow dra in ds.Tables[0].Rows)
                comboTariff.Items.Add(dra[1]);

            conn.Close();
        }

        /// <summary>
        /// Opens the dialog file.
        /// </summary>
        /// <param name="textBoxFile">The text box file.</param>
        /// <param name="excel">The excel radio button.</param>
        /// <param name="access">The access radio button.</param>
        /// <param name="xml">The XML radio button.</param>
        /// <param name="txt">The text radio button.</param>
        public void OpenDialogFile(TextBox textBoxFile, RadioButton excel, RadioButton access, RadioButton xml, RadioButton txt)
        {
            //Opens the Dialog for select file.
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

            openFileDialog1.InitialDirectory = @"c:\";
            
            //Select the filter type.
            if (excel.Checked)
            {
                openFileDialog1.Filter = Properties.Resources.DIALOGFILE_EXCEL;
            }
            else if (access.Checked)
            {
                openFileDialog1.Filter = Properties.Resources.DIALOGFILE_ACCESS;
            }
            else if (xml.Checked)
            {
                openFileDialog1.Filter = Properties.Resources.DIALOGFILE_XML;
            }
            else if (txt.Checked)
            {
                openFileDialog1.Filter = Properties.Resources.DIALOGFILE_TXT;
            }
            // FilterIndex is 1-based, so this preselects the second filter in the resource string.
            openFileDialog1.FilterIndex = 2;

            openFileDialog1.RestoreDirectory = true;

            openFileDialog1.ShowDialog();

            // When the user cancels, FileName is empty, so PathFile and the text box are cleared.
            PathFile = openFileDialog1.FileName;

            textBoxFile.Text = PathFile;
        }
        
        /// <summary>
        /// Overload for every import but material tariffs: always the Excel filter.
        /// </summary>
        public void OpenDialogFile(TextBox textBoxFile)
        {
            //Opens the Dialog for select file.
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog() { 
                InitialDirectory = @"c:\", 
                Filter = Properties.Resources.DIALOGFILE_EXCEL, 
                FilterIndex = 2, 
                RestoreDirectory = true 
            };

            openFileDialog1.ShowDialog();

            PathFile = openFileDialog1.FileName;

            textBoxFile.Text = PathFile;
        }
    }
}
