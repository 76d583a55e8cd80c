/*
 * Base class for tariff importers whose per-row SQL differs by subclass. The constructor resolves
 * the tariff's RowId at once, opening and closing SqlConn, so an unknown tariff makes construction
 * fail. Import() fetches rows through GetDataRows, announces the count, opens SqlConn and hands
 * each row to the subclass's Import(DataRow). It stops at the first exception and reports the
 * failing row number, and finally closes the connection and the progress window.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
using PrefDataImporter.Properties;

namespace PrefDataImporter
{
    internal abstract class ImportTariffBase : ImportBase
    {
        /// <summary>
        /// Called once per data row while SqlConn is open; any exception it throws ends the loop.
        /// </summary>
        protected abstract void Import(DataRow tariff);

        protected Guid TariffId { get; private set; }

        protected ImportTariffBase(string sqlConn, string pathFile, string tariffName, short tariffType)
            : base(sqlConn, pathFile)
        {
            // Runs before the subclass constructor body, so ExcelSheetTabName is not set yet;
            // GetDataRows needs it only later.
            TariffId = GetTariffId(tariffName, tariffType);
        }

        public void Import()
        {
            DataRowCollection dataRowCollection;
            try
            {
                dataRowCollection = this.GetDataRows();
            }
            catch (InvalidExcelSheetTabNameException exc)
            {
                MessageBox.Show(
                    string.Format(string.Format(Properties.Resources.EXCEL_ERRORTAB, this.ExcelSheetTabName) + "\n\nException : {0}", exc.Message),
                    "PrefDataImporter",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.NotifyImport(dataRowCollection.Count);
     
            //Porgress Bar
            var progressBar = new FormPDIProgressLoadData();
            progressBar.LoadWindow(dataRowCollection.Count);

            // Starts at 2 and rises after each successful row, so a failure on the first row
            // reports 2.
            var countRegisters = 2;
            SqlConn.Open();

            try
            {

                foreach (DataRow row in dataRowCollection)
                {
                    //each tariff (Color & weight) has a diferent importer
                    Import(row);
                    progressBar.UpdateProgressBar();
                    countRegisters++;
                }
                MessageBox.Show(Resources.END_IMPORT_SUCESSFULLY, "PrefDataImporter", MessageBoxButtons.OK,
                                           MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Format("{0} {1} .\n\n {2} : {3}", Properties.Resources.ERRORFIELDS, countRegisters, exc.Source, exc.Message), "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                SqlConn.Close();
                progressBar.CloseWindow();
            }
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first matching row; with no match it
        /// returns null, and the cast to Guid throws.
        /// </summary>
        private Guid GetTariffId(string tariffName, short tariffType)
        {
            var sqlRowId = "SELECT RowId FROM dbo.Tariff WHERE Name = @name AND [Type] = @type";
            var sqlCommand = new SqlCommand(sqlRowId, SqlConn);
            sqlCommand.Parameters.AddWithValue("@name", tariffName ?? string.Empty);
            sqlCommand.Parameters.AddWithValue("@type", tariffType);
            SqlConn.Open();
            var id = sqlCommand.ExecuteScalar();
            SqlConn.Close();
            return (Guid)id;
        }
    }
}
