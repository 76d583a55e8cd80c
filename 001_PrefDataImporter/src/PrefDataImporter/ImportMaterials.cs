/*
 * Imports two kinds of material data from an Excel workbook into SQL Server, one sheet tab per
 * public method: NivelesStock feeds stock levels and ComprasMateriales feeds purchase data. Each
 * method runs in three stages. First it counts the sheet's rows and loads the whole tab into a
 * DataSet through the OLE DB connection string built by ImportBase. Then it tells the user the
 * count and opens a progress window. Finally it opens the shared SqlConn once and maps each row
 * into a StockLevels or PurProviders object, which a private helper sends as one SQL command.
 * FormatDate turns culture-formatted cell dates into month-day-year text for the purchase import.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Globalization;

namespace PrefDataImporter
{
    /// <summary>
    /// This class provides methods of import materials of Excel.
    /// </summary>
    class ImportMaterials : ImportBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportMaterials"/> class.
        /// </summary>
        /// <param name="sqlConn">The SQL connection.</param>
        /// <param name="pathFile">The path file.</param>
        public ImportMaterials(string sqlConn, string pathFile)
            : base(sqlConn, pathFile) { }
        
        /// <summary>
        /// Importing Excel Stock Levels.
        /// </summary>
        public void ExcelStockLevels()
        {
            // Only the try below assigns this; both catch blocks return, so it is always set when
            // the message and progress window use it.
            int cantData;
            DataSet BigDataSet = new DataSet();
            // Declared outside the try so that the catch and finally blocks can close it.
            OleDbConnection Exceconn = null;

            //Get connection with Excel.
            try
            {
                Exceconn = new OleDbConnection(ExcelConnectionString);
                Exceconn.Open();
                
                //Quantity the Data for import.
                DataSet dsCantidad = new DataSet();
                // With HDR=Yes in ImportBase's connection string, the header row is not counted.
                // The count only feeds the message and the progress window; the loop below walks
                // the rows actually loaded.
                OleDbDataAdapter daCantidad = new OleDbDataAdapter("SELECT COUNT(*) From [NivelesStock$]", Exceconn);
                daCantidad.Fill(dsCantidad, "CantidadFilas");
                cantData = (int)dsCantidad.Tables[0].Rows[0][0];

                //Import Excel the Data.
                OleDbDataAdapter NivelesStockScrap = new OleDbDataAdapter("Select * From [NivelesStock$]", Exceconn);
                // The whole tab is read into memory before any SQL work starts, and every later
                // read comes from BigDataSet.
                NivelesStockScrap.Fill(BigDataSet, "NivelesStock");
            }
            catch (OleDbException exc)
            {
                // An OLE DB failure, such as the workbook having no NivelesStock tab, ends the
                // method here before the database is touched.
                MessageBox.Show(String.Format(Properties.Resources.MATERIALS_STOCKLEVELS_DIALOG_ERRORTAB + "\n\nException : {0}", exc.Message),
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Exceconn.Close();
                return;
            }
            catch (Exception exc)
            {
                // Other exceptions show only their message and end the method, again before any
                // SQL connection is opened.
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Informing
            MessageBox.Show(Properties.Resources.TCPM_DIALOGTEXTFIXED + cantData + Properties.Resources.MATERIALS_DIALOG_STOCKLEVELS_STARTIMPORT + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT,
                            "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);

            //Shows the window of progress
            var formPDIProgressLoadData = new FormPDIProgressLoadData();
            // The counted rows are passed to the window, and UpdateProgressBar is called once per
            // loop pass, even for rows that are skipped.
            formPDIProgressLoadData.LoadWindow(cantData);

            //Number of the file during the import.
            int RowFile = 2;

            // RowFile starts at 2 because sheet row 1 is the header. It names the sheet row
            // reported when a parse or SQL call throws. The first failure stops the whole loop,
            // and rows already written are not undone here.
            try
            {
                //Open connection
                SqlConn.Open();

                //Iterates all Rows of the table "NivelesStock".
                foreach (DataRow RowExcel in BigDataSet.Tables[0].Rows)
                {
                    //Instance a new Objects "StockLevels"

					StockLevels _StockLevels = new StockLevels();
                    //This conditions are for we put the rows NULL or empty.
                    if (RowExcel[0].Equals(DBNull.Value))
                        _StockLevels.Referencia = "";
                    else
                        _StockLevels.Referencia = StrToDb(RowExcel[0].ToString().Trim());

                    // The column-count check comes before the index, so a sheet narrower than six
                    // columns gets 0 for the absent ones instead of throwing. Int32.Parse rejects
                    // text such as "1.5", and that reaches the outer catch.
                    if (RowExcel.Table.Columns.Count <= 1)
                        _StockLevels.Almacen = 0;
                    else if (RowExcel[1].Equals(DBNull.Value))
                        _StockLevels.Almacen = 0;
                    else
                        _StockLevels.Almacen = Int32.Parse(RowExcel[1].ToString().Trim());

                    // Single.Parse follows the current culture, so "2,5" reads as 2.5 only where a
                    // comma is the decimal separator.
                    if (RowExcel.Table.Columns.Count <= 2)
                        _StockLevels.Longitud = 0;
                    else if (RowExcel[2].Equals(DBNull.Value))
                        _StockLevels.Longitud = 0;
                    else
                        _StockLevels.Longitud = Single.Parse(RowExcel[2].ToString().Trim());

                    if (RowExcel.Table.Columns.Count <= 3)
                        _StockLevels.Altura = 0;
                    else if (RowExcel[3].Equals(DBNull.Value))
                        _StockLevels.Altura = 0;
                    else
                        _StockLevels.Altura = Single.Parse(RowExcel[3].ToString().Trim());

                    if (RowExcel.Table.Columns.Count <= 4)
                        _StockLevels.Minimo = 0;
                    else if (RowExcel[4].Equals(DBNull.Value))
                        _StockLevels.Minimo = 0;
                    else
                        _StockLevels.Minimo = Single.Parse(RowExcel[4].ToString().Trim());

                    // The same pattern holds for columns 3 to 5: absent or empty gives 0.
                    if (RowExcel.Table.Columns.Count <= 5)
                        _StockLevels.Habitual = 0;
                    else if (RowExcel[5].Equals(DBNull.Value))
                        _StockLevels.Habitual = 0;
                    else
                        _StockLevels.Habitual = Single.Parse(RowExcel[5].ToString().Trim());

                    //Do Import
                    if (!RowExcel[0].Equals(DBNull.Value))
                        ImportStockLevels(_StockLevels);

                    // This runs even when column 0 was empty and nothing was imported, so the bar
                    // still advances by one for every row.
                    formPDIProgressLoadData.UpdateProgressBar();

                    // This is counted after the row is handled, so on failure the message shows
                    // the row being processed.
                    RowFile++;
                }

                //End import.
                MessageBox.Show(Properties.Resources.MATERIALS_STOCKLEVELS_DIALOG_ENDIMPORT,
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                //Exception of import.
                MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + RowFile + ".\n\n" + ex.Source + " : " + ex.Message,
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                //Close the connections
                Exceconn.Close();
                // Reached whether the loop finished or threw, so both connections and the progress
                // window are released either way.
                SqlConn.Close();
                formPDIProgressLoadData.CloseWindow();
            }
        }     
        
        /// <summary>
        /// Importing Excel Purchase Data.
        /// </summary>
        public void ExcelPurProviders()
        {
            // Follows the same load, count and notify flow as ExcelStockLevels, reading the
            // ComprasMateriales tab instead.
            int cantData;
            DataSet BigDataSet = new DataSet();
            OleDbConnection Exceconn = null;

            //Get connection with Excel.
            try
            {
                Exceconn = new OleDbConnection(ExcelConnectionString);
                Exceconn.Open();

                //Quantity the Data for import.
                DataSet dsCantidad = new DataSet();
                // The header row is excluded here too; the value drives only the message and
                // progress window.
                OleDbDataAdapter daCantidad = new OleDbDataAdapter("SELECT COUNT(*) From [ComprasMateriales$]", Exceconn);
                daCantidad.Fill(dsCantidad, "CantidadFilas");
                cantData = (int)dsCantidad.Tables[0].Rows[0][0];

                //Import Excel the Data.
                OleDbDataAdapter ComprasMaterialesScrap = new OleDbDataAdapter("Select * From [ComprasMateriales$]", Exceconn);
                // Loads the whole tab before SqlConn is opened.
                ComprasMaterialesScrap.Fill(BigDataSet, "ComprasMateriales");
            }
            catch (OleDbException exc)
            {
                // Reached when the tab is missing or unreadable; nothing has been written to the
                // database.
                MessageBox.Show(String.Format(Properties.Resources.MATERIALS_PURCHASEDATA_DIALOG_ERRORTAB + "\n\nException : {0}", exc.Message),
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Exceconn.Close();
                return;
            }
            catch (Exception exc)
            {
                // This also returns before any database work.
                MessageBox.Show(exc.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Informing
            MessageBox.Show(Properties.Resources.TCPM_DIALOGTEXTFIXED + cantData + Properties.Resources.MATERIALS_DIALOG_PURCHASEDATA_STARTIMPORT + Properties.Resources.TCPM_DIALOGTEXTFIXED_STARTIMPORT,
                            "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);

            //Shows the window of progress
            var formPDIProgressLoadData = new FormPDIProgressLoadData();
            // UpdateProgressBar below is called once per row, skipped rows included.
            formPDIProgressLoadData.LoadWindow(cantData);

            //Number of the file during the import.
            int RowFile = 2;

            // RowFile tracks the sheet row, with row 1 being the header, for the error message.
            // One bad cell aborts the remaining rows.
            try
            {
                //Open connection
                SqlConn.Open();

                //Iterates all Rows of the table "ComprasMateriales".
                foreach (DataRow RowExcel in BigDataSet.Tables[0].Rows)
                {
                    //Instance a new Objects "PurProviders"

                    //This conditions are for we put the rows NULL or empty.

					PurProviders _PurProviders = new PurProviders();
                    
                    // StrToDb doubles embedded quotes and the value is wrapped in single quotes,
                    // so AB'C becomes 'AB''C'. When the cell is empty, Referencia stays null and
                    // the row is skipped below.
                    if (!RowExcel[0].Equals(DBNull.Value))
                        _PurProviders.Referencia = "'" + StrToDb(RowExcel[0].ToString().Trim()) + "'";

                    // Columns 0 and 1 are read without a column-count check, so the sheet must
                    // have at least two columns. An empty supplier cell leaves Proveedor at 0, but
                    // such rows are not imported.
                    if (!RowExcel[1].Equals(DBNull.Value))
                        _PurProviders.Proveedor = Int32.Parse(RowExcel[1].ToString().Trim()); 

                    if (RowExcel.Table.Columns.Count <= 2)
                        _PurProviders.APartir = 0;
                    else if (RowExcel[2].Equals(DBNull.Value))
                        _PurProviders.APartir = 0;
                    else
                        _PurProviders.APartir = Int32.Parse(RowExcel[2].ToString().Trim()); 

                    // An absent or empty Up1 defaults to 1, not 0.
                    if (RowExcel.Table.Columns.Count <= 3)
                        _PurProviders.Up1 = 1;
                    else if (RowExcel[3].Equals(DBNull.Value))
                        _PurProviders.Up1 = 1;
                    else
                        _PurProviders.Up1 = Int32.Parse(RowExcel[3].ToString().Trim()); 

                    // The bare word NULL is placed into the SQL text as it stands, so the column
                    // gets SQL NULL. Filled cells become quoted literals.
                    if (RowExcel.Table.Columns.Count <= 4)
                        _PurProviders.DescripcionUp1 = "NULL";
                    else if (RowExcel[4].Equals(DBNull.Value))
                        _PurProviders.DescripcionUp1 = "NULL";
                    else
                        _PurProviders.DescripcionUp1 = "'" + StrToDb(RowExcel[4].ToString().Trim()) + "'";

                    // Up2 stays text with commas turned into dots, so "2,5" becomes "2.5". It goes
                    // to the command as @up2Value, not into the SQL text. An absent value defaults
                    // to "1".
                    if (RowExcel.Table.Columns.Count <= 5)
                        _PurProviders.Up2 = "1";
                    else if (RowExcel[5].Equals(DBNull.Value))
                        _PurProviders.Up2 = "1";
                    else
                        _PurProviders.Up2 = RowExcel[5].ToString().Trim().Replace(",", "."); 

                    if (RowExcel.Table.Columns.Count <= 6)
                        _PurProviders.DescripcionUp2 = "NULL";
                    else if (RowExcel[6].Equals(DBNull.Value))
                        _PurProviders.DescripcionUp2 = "NULL";
                    else
                        _PurProviders.DescripcionUp2 = "'" + StrToDb(RowExcel[6].ToString().Trim()) + "'";

                    // FormatDate reorders the cell text to month-day-year. A null here becomes
                    // DBNull.Value in ImportPurProviders.
                    if (RowExcel.Table.Columns.Count <= 7)
                        _PurProviders.FechaUltimaCompra = null;
                    else if (RowExcel[7].Equals(DBNull.Value))
                        _PurProviders.FechaUltimaCompra = null;
                    else
                        _PurProviders.FechaUltimaCompra = FormatDate(RowExcel[7].ToString().Trim());

                    // The price is kept as text with commas turned into dots, then sent as a
                    // parameter; null means no value.
                    if (RowExcel.Table.Columns.Count <= 8)
                        _PurProviders.PrecioUltimaCompra = null;
                    else if (RowExcel[8].Equals(DBNull.Value))
                        _PurProviders.PrecioUltimaCompra = null;
                    else
                        _PurProviders.PrecioUltimaCompra = RowExcel[8].ToString().Trim().Replace(",", "."); 

                    // Currency codes follow the quoted-literal-or-NULL scheme used for
                    // DescripcionUp1.
                    if (RowExcel.Table.Columns.Count <= 9)
                        _PurProviders.Divisa = "NULL";
                    else if (RowExcel[9].Equals(DBNull.Value))
                        _PurProviders.Divisa = "NULL";
                    else
                        _PurProviders.Divisa = "'" + StrToDb(RowExcel[9].ToString().Trim()) + "'";

                    // This date column is converted the same way as column 7.
                    if (RowExcel.Table.Columns.Count <= 10)
                        _PurProviders.FechaEvPrecioSc = null;
                    else if (RowExcel[10].Equals(DBNull.Value))
                        _PurProviders.FechaEvPrecioSc = null;
                    else
                        _PurProviders.FechaEvPrecioSc = FormatDate(RowExcel[10].ToString().Trim());

                    if (RowExcel.Table.Columns.Count <= 11)
                        _PurProviders.PrecioSc = null;
                    else if (RowExcel[11].Equals(DBNull.Value))
                        _PurProviders.PrecioSc = null;
                    else
                        _PurProviders.PrecioSc = RowExcel[11].ToString().Trim().Replace(",", "."); 

                    if (RowExcel.Table.Columns.Count <= 12)
                        _PurProviders.DivisaPrecioSc = "NULL";
                    else if (RowExcel[12].Equals(DBNull.Value))
                        _PurProviders.DivisaPrecioSc = "NULL";
                    else
                        _PurProviders.DivisaPrecioSc = "'" + StrToDb(RowExcel[12].ToString().Trim()) + "'";

                    // EntregaMedia is trimmed only, with no comma replacement, unlike the price
                    // columns.
                    if (RowExcel.Table.Columns.Count <= 13)
                        _PurProviders.EntregaMedia = null;
                    else if (RowExcel[13].Equals(DBNull.Value))
                        _PurProviders.EntregaMedia = null;
                    else
                        _PurProviders.EntregaMedia = RowExcel[13].ToString().Trim(); 

                    // Columns 14 and 15 follow the same quoted-literal-or-NULL scheme.
                    if (RowExcel.Table.Columns.Count <= 14)
                        _PurProviders.ReferenciaProveedor = "NULL";
                    else if (RowExcel[14].Equals(DBNull.Value))
                        _PurProviders.ReferenciaProveedor = "NULL";
                    else
                        _PurProviders.ReferenciaProveedor = "'" + StrToDb(RowExcel[14].ToString().Trim()) + "'";

                    if (RowExcel.Table.Columns.Count <= 15)
                        _PurProviders.SupplierDescription = "NULL";
                    else if (RowExcel[15].Equals(DBNull.Value))
                        _PurProviders.SupplierDescription = "NULL";
                    else
                        _PurProviders.SupplierDescription = "'" + StrToDb(RowExcel[15].ToString().Trim()) + "'";

                    //Do Import
                    if (!RowExcel[0].Equals(DBNull.Value)) 
                        if (!RowExcel[1].Equals(DBNull.Value))
                            ImportPurProviders(_PurProviders);

                    // The bar advances for every row, including those skipped because column 0 or
                    // 1 was empty.
                    formPDIProgressLoadData.UpdateProgressBar();

                    RowFile++;
                }

                //End import.
                MessageBox.Show(Properties.Resources.MATERIALS_PURCHASEDATA_DIALOG_ENDIMPORT,
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                //Exception of import.
                MessageBox.Show(Properties.Resources.ERRORFIELDS + " " + RowFile + ".\n\n" + ex.Source + " : " + ex.Message,
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                //Close the connections
                Exceconn.Close();
                // Closes both connections and the window whether the loop completed or threw.
                SqlConn.Close();
                formPDIProgressLoadData.CloseWindow();
            }
        }

		#region Private Methods

        /// <summary>
        /// Imports the stock levels.
        /// </summary>
        /// <param name="stockLevel">The stock level.</param>
        private void ImportStockLevels(StockLevels stockLevel)
        {
            // Placeholders {0} to {5} of SQL_StockLevels receive the values as text. string.Format
            // uses the current culture, so floats print with that culture's decimal separator.
            // Referencia is not wrapped in quotes here, so any quoting must come from the resource
            // text.
            var sqlcommand = new SqlCommand(string.Format(Properties.Resources.SQL_StockLevels, stockLevel.Referencia,
                stockLevel.Almacen, stockLevel.Longitud, stockLevel.Altura, stockLevel.Minimo, stockLevel.Habitual), SqlConn);
            // Runs on SqlConn, which the calling loop has already opened.
            sqlcommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Imports the pur providers.
        /// </summary>
        /// <param name="purchaseProvider">The purchase provider.</param>
        private void ImportPurProviders(PurProviders purchaseProvider)
        {
            // Placeholders {0} to {9} receive values that are either already quoted literals or
            // the word NULL, so the resource text inserts them as they stand.
            var sqlcommand = new SqlCommand(string.Format(Properties.Resources.SQL_PurchasesProvider, purchaseProvider.Referencia,
                    purchaseProvider.Proveedor, purchaseProvider.APartir, purchaseProvider.Up1,
                    purchaseProvider.ReferenciaProveedor, purchaseProvider.SupplierDescription, 
                    purchaseProvider.Divisa, purchaseProvider.DivisaPrecioSc,
                    purchaseProvider.DescripcionUp1, purchaseProvider.DescripcionUp2), SqlConn);
            // The parameter names must match those used in the SQL_PurchasesProvider text.
            sqlcommand.Parameters.AddWithValue("@up2Value", purchaseProvider.Up2);
            // A null string passed to AddWithValue would not send a SQL NULL, so the ?? converts
            // null to DBNull.Value.
            sqlcommand.Parameters.AddWithValue("@lastPurchaseDateValue", (object)purchaseProvider.FechaUltimaCompra ?? DBNull.Value);
            sqlcommand.Parameters.AddWithValue("@lastPurchasePriceValue", (object)purchaseProvider.PrecioUltimaCompra ?? DBNull.Value);
            sqlcommand.Parameters.AddWithValue("@priceDateValue", (object)purchaseProvider.FechaEvPrecioSc ?? DBNull.Value);
            sqlcommand.Parameters.AddWithValue("@priceValue", (object)purchaseProvider.PrecioSc ?? DBNull.Value);
            sqlcommand.Parameters.AddWithValue("@averageDeliveryValue", (object)purchaseProvider.EntregaMedia ?? DBNull.Value);
            sqlcommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Formats the date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        private string FormatDate(string date)
        {
            #region Variables
            // These stay empty when the culture pattern starts with none of d, m or y, and the
            // result is then "--".
            string day = "";
            string month = "";
            string year = "";

            int PosIni;
            int PosEnd;

            CultureInfo Format = CultureInfo.CurrentCulture;
            // A DateTime cell's ToString follows the current culture, so the cell text is split
            // using the same culture's pattern and separator.
            string dateFormat = Format.DateTimeFormat.ShortDatePattern;
            string dateSep = Format.DateTimeFormat.DateSeparator;

            int yearLength;

            // Only a four-letter year marker gives length 4; any other pattern takes two year
            // characters.
            if (dateFormat.Contains("yyyy") || dateFormat.Contains("YYYY"))
                yearLength = 4;
            else
                yearLength = 2;

            #endregion

            #region Chart

            // Day-first branch. With pattern "dd/MM/yyyy" and input "ab/cd/efgh hh:mm", day is
            // "ab", month is "cd" (between the first and second separator), and year is "efgh".
            // The fixed yearLength cut drops any trailing time.
            if (dateFormat.Substring(0, 1) == "d" || dateFormat.Substring(0, 1) == "D")
            {
                day = date.Substring(0, date.IndexOf(dateSep));
                PosIni = date.IndexOf(dateSep) + 1;
                PosEnd = date.IndexOf(dateSep, PosIni);
                month = date.Substring(date.IndexOf(dateSep) + 1, PosEnd - PosIni);
                year = date.Substring(date.IndexOf(dateSep, date.IndexOf(dateSep) + 1) + 1, yearLength);
            }

            // Month-first branch, the same split with day and month swapped: "cd/ab/efgh" gives
            // month "cd" and day "ab".
            if (dateFormat.Substring(0, 1) == "m" || dateFormat.Substring(0, 1) == "M")
            {
                month = date.Substring(0, date.IndexOf(dateSep));
                PosIni = date.IndexOf(dateSep) + 1;
                PosEnd = date.IndexOf(dateSep, PosIni);
                day = date.Substring(date.IndexOf(dateSep) + 1, PosEnd - PosIni);
                year = date.Substring(date.IndexOf(dateSep, date.IndexOf(dateSep) + 1) + 1, yearLength);
            }

            // Year-first branch. The year is the first yearLength characters, and the month lies
            // between the first and second separator.
            if (dateFormat.Substring(0, 1) == "y" || dateFormat.Substring(0, 1) == "Y")
            {
                year = date.Substring(0, yearLength);
                PosIni = date.IndexOf(dateSep) + 1;
                PosEnd = date.IndexOf(dateSep, PosIni);
                month = date.Substring(date.IndexOf(dateSep) + 1, PosEnd - PosIni);
                // The nested IndexOf calls resolve to the second separator. Day is everything
                // after it up to the first space, so "efgh/cd/ab hh:mm" gives day "ab".
                day = date.Substring(date.IndexOf(dateSep, date.IndexOf(dateSep, date.IndexOf(dateSep, date.IndexOf(dateSep)), date.IndexOf(dateSep)) + 1) + 1, date.Length - date.IndexOf(dateSep, date.IndexOf(dateSep, date.IndexOf(dateSep, date.IndexOf(dateSep)), date.IndexOf(dateSep)) + 1) - 1).Split(' ')[0];
            }

            #endregion

            //Return the date formated from Excel to SQL,
            //separating each month, day and year with a dash.
            return month + "-" + day + "-" + year;
        }
        #endregion
		
		}
}
