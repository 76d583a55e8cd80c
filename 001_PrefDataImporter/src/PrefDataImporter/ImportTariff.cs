/*
 * Imports one tariff's material prices into SQL Server from an Excel sheet, an Access table, an
 * XML file or a text file. Each public method reads or counts the source and tells the user how
 * many rows will load. It then opens SqlConn, resolves RowIdTariff from TariffName and TariffType,
 * and calls TariffInsert once per record to update or insert that material's price. Excel and
 * Access read the whole source first and report a failing row from one outer catch, while Xml and
 * Txt wrap each insert and stop at the first failure. Once SqlConn has been opened, each method
 * closes it and any progress window it showed before returning.
 */
#region using Directives

using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PrefDataImporter.Properties;

#endregion

namespace PrefDataImporter
{
    internal class ImportTariff : ImportBase
    {
        /// <summary>
        /// Set by ObtainsRowIdTariff; every TariffInsert call in an import writes under this
        /// Tariff.RowId.
        /// </summary>
        public Guid RowIdTariff { get; set; }

        public string TariffName { get; set; }

        public short TariffType { get; set; }

        /// <summary>
        /// Only stores the name and type; the tariff RowId is looked up after SqlConn opens, so an
        /// unknown tariff surfaces inside the import's own error handling rather than here.
        /// </summary>
        public ImportTariff(string sqlConn, string pathFile, string tariffName, short tariffType)
            : base(sqlConn, pathFile)
        {
            TariffName = tariffName;
            TariffType = tariffType;
        }

        public void Excel()
        {
            // ExcelConnectionString comes from ImportBase; this one connection serves both the
            // count query and the full read, and the OleDbException handler or the finally below
            // closes it.
            var connection = new OleDbConnection(this.ExcelConnectionString);
            var dataSetCount = new DataSet();
            try
            {
                connection.Open();
                // The sheet must be named Tarifa; a missing tab raises OleDbException, which gets
                // its own handler so the user sees the tab-specific message.
                OleDbDataAdapter adapterCount = new OleDbDataAdapter("SELECT COUNT(*) From [Tarifa$]", connection);
                adapterCount.Fill(dataSetCount, "CantidadFilas");
            }
            catch (OleDbException exc)
            {
                MessageBox.Show(
                string.Format(Properties.Resources.TARIFF_DIALOG_ERRORTAB + "\n\nException : {0}", exc.Message), "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                connection.Close();
                return;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // COUNT(*) comes back as the only cell of the only row; it sizes the progress bar and
            // appears in the confirmation message.
            var totalrows = (int)dataSetCount.Tables[0].Rows[0][0];    
            MessageBox.Show(Properties.Resources.TCPM_DIALOGTEXTFIXED + totalrows + Properties.Resources.TARIFF_DIALOG_STARTIMPORT1 + "\"" + TariffName.Trim() + "\"" + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
           
            //Porgress Bar
            FormPDIProgressLoadData progressBar = new FormPDIProgressLoadData();
            progressBar.LoadWindow(totalrows);

            // Starts at 2 and rises after each successful row, so a failure on the first data row
            // reports 2 and one on the third reports 4.
            var countRegisters = 2;
            try
            {
                string sql = "Select * From [Tarifa$]";
                var dataSet = new DataSet();
                // The whole sheet is read into memory before any database write happens.
                new OleDbDataAdapter(sql, connection).Fill(dataSet, "Tarifa");  
          
                SqlConn.Open();
                // Runs after SqlConn.Open; if no tariff matches the name and type, the lookup
                // throws and the catch below reports it with the counter still at 2.
                ObtainsRowIdTariff();
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    // Only the first two columns are used: column 0 is the material reference and
                    // column 1 its price.
                    TariffInsert(dr[0].ToString(), dr[1].ToString(), RowIdTariff);
                    progressBar.UpdateProgressBar();
                    countRegisters++;
                }
                MessageBox.Show(Properties.Resources.TARIFF_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                // One catch covers the whole loop, so the import stops at the first failing row,
                // and rows written before it stay in the database because each insert is a
                // separate command.
                MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + countRegisters + ".\n\n" + exc.Source + " : " + exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                connection.Close();
                SqlConn.Close();
                progressBar.CloseWindow();
            }
        }

        public void Access()
        {
            int countRegisters = 0;

            // Unlike Excel, the connection string is built here from PathFile with the ACE OLE DB
            // provider, and the data must be in a table named Tarifa.
            var connection = new OleDbConnection(String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}", this.PathFile));
            var dsCount = new DataSet();
            try
            {
                connection.Open();

                string sqlCount = "SELECT COUNT(*) From Tarifa";
                new OleDbDataAdapter(sqlCount, connection).Fill(dsCount, "CantidadFilas");
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                connection.Close();
                return;
            }
            var totalrows = (int)dsCount.Tables[0].Rows[0][0];
            MessageBox.Show(Properties.Resources.TCPM_DIALOGTEXTFIXED + totalrows + Properties.Resources.TARIFF_DIALOG_STARTIMPORT1 + "\"" + TariffName.Trim() + "\"" + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            //Porgress Bar
            FormPDIProgressLoadData progressBar = new FormPDIProgressLoadData();
            progressBar.LoadWindow(totalrows);
            try
            {
                string sql = "Select * From Tarifa";
                var ds = new DataSet();
                new OleDbDataAdapter(sql, connection).Fill(ds, "Tarifa");
                SqlConn.Open();
                ObtainsRowIdTariff();
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Incremented before the insert, so the error names the failing record's
                    // 1-based position: a failure on the first record reports 1.
                    countRegisters++;
                    TariffInsert(dr[0].ToString(), dr[1].ToString(), RowIdTariff); 
                    progressBar.UpdateProgressBar();
                }
                MessageBox.Show(Properties.Resources.TARIFF_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + countRegisters + ".\n\n" + exc.Source + " : " + exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                connection.Close();
                SqlConn.Close();
                progressBar.CloseWindow();
            }
        }

        public void Xml()
        {
            var xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as a DTD that the file
            // references.
            xmlDoc.XmlResolver = null;
            int countRegisters = 0;
            try
            {
                xmlDoc.Load(this.PathFile);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only the first Tarifa element is read; if there is none, the indexer yields null and
            // the user gets the XML format message instead of an exception.
            var node = (XmlElement)xmlDoc.GetElementsByTagName("Tarifa")[0];
            if (node == null)
            {
                MessageBox.Show(Properties.Resources.TARIFF_DIALOG_ERRORXML, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Material elements are found at any depth below Tarifa; their count drives the
            // confirmation text and the progress bar.
            var nodeList = node.GetElementsByTagName("Material");
            MessageBox.Show(Properties.Resources.TCPM_DIALOGTEXTFIXED  + nodeList.Count + Properties.Resources.TARIFF_DIALOG_STARTIMPORT1 + "\"" + TariffName.Trim() + "\"" + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            //Porgress Bar
            FormPDIProgressLoadData progressBar = new FormPDIProgressLoadData();
            progressBar.LoadWindow(nodeList.Count);
            // On failure the helper has already shown the error and closed SqlConn, so only the
            // progress window is left to close.
            if (!OpensSqlConnAndObtainsRowIdTariff())
            {
                progressBar.CloseWindow();
                return;
            }
          
            foreach (XmlElement element in nodeList)
            {
                // GetAttribute gives an empty string when referencia or precio is missing, and
                // that value is passed on unchanged.
                var materialReference = element.GetAttribute("referencia");
                var materialAmount = element.GetAttribute("precio");
                countRegisters++;
                // Each insert has its own try, so the first failure closes everything and returns
                // without the end-of-import message.
                try
                {
                    TariffInsert(materialReference, materialAmount, RowIdTariff);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + countRegisters + ".\n\n" + exc.Source + " : " + exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    SqlConn.Close();
                    progressBar.CloseWindow();
                    return;
                }
                progressBar.UpdateProgressBar();
            }
            
            SqlConn.Close();
            progressBar.CloseWindow();
            MessageBox.Show(Properties.Resources.TARIFF_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Txt()
        {
            // The text format is two lines per record: a reference line followed by its price
            // line.
            StreamReader srImport;
            try
            {
                srImport = new StreamReader(this.PathFile);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int countRegisters = 0;
            // No row count is known in advance, so this message carries no count and no progress
            // bar is shown.
            MessageBox.Show(Properties.Resources.TARIFF_DIALOG_TXTSTARTIMPORT + "\"" + TariffName.Trim() + "\"" + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            if (!OpensSqlConnAndObtainsRowIdTariff())
            {
                srImport.Close();
                return;
            }
            while (!srImport.EndOfStream)
            {
                var materialReference = srImport.ReadLine();
                // With an odd number of lines the last ReadLine returns null, which TariffInsert
                // turns into an empty string.
                var materialAmount = srImport.ReadLine();
                countRegisters++;
                try
                {
                    TariffInsert(materialReference, materialAmount, RowIdTariff);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + countRegisters + ".\n\n" + exc.Source + " : " + exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    SqlConn.Close();
                    srImport.Close();
                    return;
                }
            }
            srImport.Close();
            SqlConn.Close();
            MessageBox.Show(Properties.Resources.TARIFF_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        /// <summary>
        /// Runs one T-SQL batch per record on the already open SqlConn, passing all three values as
        /// parameters. The batch right-trims the reference and changes a decimal comma to a point,
        /// so "12,5" becomes 12.5. It acts only when Materiales has exactly one row with that
        /// reference. In that case, a count of 1 matching TariffsContent rows updates Value, a
        /// count of 0 inserts a new row with Type 3, and any other count leaves the table
        /// unchanged.
        /// </summary>
        private void TariffInsert(string materialReference, string materialAmount, Guid tariffId)
        {
            var sqlQuery =
"/*PrefSuite 2012.0*/ " +
"DECLARE @reference nchar(25) " +
"DECLARE @amount float " +
"DECLARE @guidTariff uniqueidentifier " +
"SET @reference = RTRIM(@materialReference) " +
"SET @amount =  CONVERT(float,REPLACE(@materialAmount,',','.')) " +
"SET @guidTariff = @tariffId " +
"DECLARE @existMaterial smallint /*variable que comprueba si existe el material (1 existe)*/ " +
"DECLARE @updateInsert smallint /*variable que indica si hay que hacer un update = 1 o un insert = 0 */ " +
"SET @existMaterial =  ( " +
"SELECT COUNT(*) FROM Materiales WHERE Referencia = @reference ) " +
"IF (@existMaterial = 1) " +
"BEGIN " +
"SET @updateInsert = ( " +
"SELECT COUNT(*) " +
"FROM Tariff T INNER JOIN TariffsContent TC ON T.RowID=TC.TariffRowId " +
"INNER JOIN Materiales M ON TC.Reference=M.Referencia " +
"WHERE T.RowId = @guidTariff AND TC.Reference = @reference " +
") " +
"IF (@updateInsert=1) BEGIN " +
"UPDATE TariffsContent SET Value = @amount WHERE Reference = @reference AND TariffRowId = @guidTariff END " +
"IF (@updateInsert=0) BEGIN " +
"INSERT INTO TariffsContent (TariffRowId, Reference, Value, Type) " +
"VALUES(@guidTariff,@reference,@amount,3) " +
"END " +
"END";

            var command = new SqlCommand(sqlQuery, SqlConn);
            // Null inputs become empty strings, so every parameter has a value when the batch
            // runs.
            command.Parameters.AddWithValue("@materialReference", materialReference ?? string.Empty);
            command.Parameters.AddWithValue("@materialAmount", materialAmount ?? string.Empty);
            command.Parameters.AddWithValue("@tariffId", tariffId);
            command.ExecuteNonQuery();
        }
        
        /// <summary>
        /// Opens the SQL connection and obtains the tariff's RowId; on failure shows the error and closes the connection.
        /// </summary>
        /// <returns>True if the tariff's RowId was obtained.</returns>
        private bool OpensSqlConnAndObtainsRowIdTariff()
        {
            try
            {
                SqlConn.Open();
                ObtainsRowIdTariff();
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                SqlConn.Close();
                return false;
            }
        }

        /// <summary>
        /// Fills a DataSet with the Tariff rows that match TariffName and TariffType and keeps the
        /// RowId of the first one; callers open SqlConn first, and if nothing matches, Rows[0]
        /// throws and the caller's catch reports it.
        /// </summary>
        private void ObtainsRowIdTariff()
        {
            var sqlRowId = "SELECT RowId FROM Tariff WHERE Name = @name AND Type = @type;";
            var dSetRowId = new DataSet();
            var adapter = new SqlDataAdapter(sqlRowId, SqlConn);
            adapter.SelectCommand.Parameters.AddWithValue("@name", TariffName ?? string.Empty);
            adapter.SelectCommand.Parameters.AddWithValue("@type", TariffType);
            adapter.Fill(dSetRowId, "RowId");
            DataTable tableRowIdT = dSetRowId.Tables[0];
            RowIdTariff = (Guid)tableRowIdT.Rows[0][0];
        }

    }
}
