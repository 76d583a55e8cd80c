using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace PrefDataImporter
{
    /// <summary>
    /// Base class to import any type of tariff.
    /// </summary>
    abstract class ImportBase
    {
        /// <summary>
        /// Gets and sets the excel connection string.
        /// </summary>
        /// <value>
        /// The excel connection string.
        /// </value>
        public string ExcelConnectionString { get; set; }

        /// <summary>
        /// Gets and sets the name of the excel sheet tab.
        /// </summary>
        /// <value>
        /// The name of the excel sheet tab.
        /// </value>
        public string ExcelSheetTabName { get; set; }

        /// <summary>
        /// Gets and sets PathFile.
        /// </summary>
        public string PathFile { get; set; }

        /// <summary>
        /// Gets and sets the SQL connection.
        /// </summary>
        public SqlConnection SqlConn { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportBase"/> class.
        /// </summary>
        /// <param name="sqlConn">The SQL connection.</param>
        /// <param name="pathFile">The path file.</param>
        public ImportBase(string sqlConn, string pathFile)
        {
            SqlConn = new SqlConnection(sqlConn);
            PathFile = pathFile;
            // Needs the ACE OLEDB 12.0 provider installed. "Excel 12.0 Xml" opens .xlsx workbooks,
            // and HDR=Yes makes the first row the column names, so it is never returned as data.
            ExcelConnectionString = String.Format(@"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=""Excel 12.0 Xml;HDR=Yes"";", pathFile);
        }

        /// <summary>
        /// Gets the data rows from excel sheet tab.
        /// </summary>
        /// <returns>Rows from excel</returns>
        /// <exception cref="PrefDataImporter.InvalidExcelSheetTabNameException">
        /// Throws when you enter an invalid SheetTabName.
        /// </exception>
        public DataRowCollection GetDataRows()
        {
            OleDbConnection excelConn = null;
            try
            {
                excelConn = new OleDbConnection(ExcelConnectionString);
                excelConn.Open();
                // The "$" suffix addresses the whole worksheet; the brackets let sheet names
                // contain spaces.
                string sqlCommandText = String.Format("SELECT * FROM [{0}$]", ExcelSheetTabName);
                var ds = new DataSet();
                var adapter = new OleDbDataAdapter(sqlCommandText, excelConn);
                try
                {
                    // Every OleDbException raised by Fill, whatever its cause, is rethrown as
                    // InvalidExcelSheetTabNameException with the provider's message; failures in
                    // Open above are not wrapped.
                    adapter.Fill(ds, ExcelSheetTabName);

                    // The DataSet is disconnected, so the rows stay usable after the finally block
                    // closes the connection.
                    return ds.Tables[0].Rows;
                }
                catch (OleDbException ex)
                {
                    throw new InvalidExcelSheetTabNameException(ex.Message);
                }
            }
            finally
            {
                // Null when the OleDbConnection constructor itself threw.
                if (excelConn != null)
                {
                    excelConn.Close();
                }
            }
        }

        /// <summary>
        /// Informs of the total of the records to import.
        /// </summary>
        /// <param name="quantityRows">The quantity rows.</param>
        public void NotifyImport(int quantityRows)
        {
            //Information of upload
            MessageBox.Show(String.Format(Properties.Resources.REGISTERS_BE_IMPORTED, quantityRows),
                "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Correction to SQL string.
        /// </summary>
        /// <param name="strString">String to correct.</param>
        /// <returns>The same string corrected.</returns>
        public string StrToDb(string strString)
        {
            // Doubles every single quote for a SQL literal, e.g. "O'Brien" becomes "O''Brien". An
            // empty string returns "", and null throws on Length.
            string strResult = "";
            for (int i = 0; i < strString.Length; i++)
            {
                if (strString.Substring(i, 1) == "'")
                    strResult = strResult + "'";
                strResult = strResult + strString.Substring(i, 1);
            }
            return strResult;
        }
    }
}
