/*
 * Imports customers and suppliers from the Clientes and Proveedores sheets of an Excel workbook
 * into SQL Server tables of the same names. Each public method first counts the sheet's rows over
 * OleDb, announces the count and sizes a progress window with it. It then reads the whole sheet
 * and maps each row by column position into a Clientes or Proveedores object. It updates that
 * object if its code already exists in the table and inserts it otherwise. SqlConn is opened and
 * closed inside each public method, and the private helpers expect it to be open already.
 * Accounting codes left blank are derived from the numeric code.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrefDataImporter.Properties;

namespace PrefDataImporter
{
    class ImportCliProv : ImportBase
    {
        /// <summary>
        /// Both arguments go straight to ImportBase, which supplies the ExcelConnectionString and
        /// SqlConn used below.
        /// </summary>
        public ImportCliProv(string sqlConn, string pathFile)
            : base(sqlConn, pathFile)
        {
        }

        #region Methods

        /// <summary>
        /// Runs the customer import from start to end. It returns nothing to the caller and reports
        /// its outcomes through message boxes.
        /// </summary>
        public void ExcelCustomers()
        {
            OleDbConnection oledbConnect = new OleDbConnection(ExcelConnectionString);
            // Counting first lets the progress bar's maximum be set before any row is processed. A
            // missing sheet or an unreadable workbook fails here, before anything reaches SQL
            // Server.
            string qry = "SELECT COUNT(*) From [Clientes$]";
            DataSet ds = new DataSet();

            OleDbDataAdapter adapter = new OleDbDataAdapter(qry, oledbConnect);

            try
            {
                oledbConnect.Open();
                adapter.Fill(ds, "CantidadFilas");
            }
            catch (OleDbException ex)
            {
                // An OleDb failure during the count aborts the import with a warning. No customer
                // has been written at this point.
                MessageBox.Show(string.Format(Resources.CUSTOMERS_DIALOG_ERRORTAB + "\n\nException : {0}", ex.Message),
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                oledbConnect.Close();
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The single COUNT cell is unboxed directly to int and becomes the progress bar
            // maximum. For example, 120 rows give a maximum of 120, and each processed row adds 1.
            int cantidad = (int)ds.Tables[0].Rows[0][0];

            // The box only offers OK and its result is ignored, so the import continues as soon as
            // the user closes it.
            MessageBox.Show(Resources.TCPM_DIALOGTEXTFIXED + cantidad + Resources.CUSTOMERS_DIALOG_STARTIMPORT,
                  "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // LoadWindow uses Show rather than ShowDialog, so the loop below keeps running while
            // the window is visible.
            FormPDIProgressLoadData formPDIProgressLoadData = new FormPDIProgressLoadData();
            formPDIProgressLoadData.LoadWindow(cantidad);

            string query = ("Select * From [Clientes$]");
            DataSet ds2 = new DataSet();
            OleDbDataAdapter da = new OleDbDataAdapter(query, oledbConnect);

            // fila numbers the current row for the error message. It starts at 2 and grows after
            // each row succeeds, so a failure in the third data row reports 4.
            int fila = 2;

            try
            {
                // SqlConn must be open before the loop, because Clientexist, ClientUpdate and
                // ClientInsert run their commands on it without opening it. oledbConnect is still
                // open from the count query, so Fill uses it as it is.
                SqlConn.Open();
                da.Fill(ds2, "Clientes");

                foreach (DataRow objDataRow in ds2.Tables[0].Rows)
                {

                    // Cells are read by position, not by header name, so the sheet must keep
                    // exactly this column order. Column 0 is the customer code, which serves as
                    // the key for the existence check and as the base for derived account numbers.
                    Clientes cliente = new Clientes
                    {

                        Codigo = StrToDb(objDataRow[0].ToString()),
                        Nif = StrToDb(objDataRow[1].ToString()),
                        Nombre = StrToDb(objDataRow[2].ToString()),
                        Domicilio = StrToDb(objDataRow[3].ToString()),
                        Domicilio2 = StrToDb(objDataRow[4].ToString()),
                        Localidad = StrToDb(objDataRow[5].ToString()),
                        CodigoPostal = StrToDb(objDataRow[6].ToString()),
                        Provincia = StrToDb(objDataRow[7].ToString()),
                        Pais = StrToDb(objDataRow[8].ToString()),
                        NombreTarifa = StrToDb(objDataRow[9].ToString()),
                        Divisa = StrToDb(objDataRow[10].ToString()),
                        Iva = StrToDb(objDataRow[11].ToString()),
                        FormaDePago = StrToDb(objDataRow[12].ToString()),
                        Telefono = StrToDb(objDataRow[13].ToString()),
                        Telefono1 = StrToDb(objDataRow[14].ToString()),
                        Telefono2 = StrToDb(objDataRow[15].ToString()),
                        Telefono3 = StrToDb(objDataRow[16].ToString()),
                        Fax = StrToDb(objDataRow[17].ToString()),
                        Fax1 = StrToDb(objDataRow[18].ToString()),
                        Fax2 = StrToDb(objDataRow[19].ToString()),
                        PaginaWeb = StrToDb(objDataRow[20].ToString()),
                        Email = StrToDb(objDataRow[21].ToString()),
                        CuentaContabilidad = StrToDb(objDataRow[22].ToString()),
                        Entidad = StrToDb(objDataRow[23].ToString()),
                        Oficina = StrToDb(objDataRow[24].ToString()),
                        Dc = StrToDb(objDataRow[25].ToString()),
                        NumeroCuenta = StrToDb(objDataRow[26].ToString()),
                        Iban = StrToDb(objDataRow[27].ToString()),
                        TextoInformativo = StrToDb(objDataRow[28].ToString()),
                        PersonaContacto = StrToDb(objDataRow[29].ToString()),
                        TelPersonaContacto = StrToDb(objDataRow[30].ToString()),
                        DiaDePago = StrToDb(objDataRow[31].ToString()),
                        DiaDePago2 = StrToDb(objDataRow[32].ToString()),
                        CuentaAnticipo = StrToDb(objDataRow[33].ToString()),
                        CuentaRetencion = StrToDb(objDataRow[34].ToString())
                    };

                    // Rows are matched by code: an existing customer is overwritten with the
                    // sheet's values, and an unknown code creates a new row.
                    if (Clientexist(cliente))
                    {
                        ClientUpdate(cliente);
                    }
                    else
                    {
                        ClientInsert(cliente);
                    }

                    formPDIProgressLoadData.UpdateProgressBar();
                    fila++;
                }

                // This message is reached only if every row was processed without an exception.
                MessageBox.Show(Resources.CUSTOMERS_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);


            }
            catch (Exception ex)
            {
                // Any exception while filling or writing stops the loop at the current row. Each
                // command before it ran on its own, so rows processed earlier stay in the
                // database.
                MessageBox.Show(Resources.ERRORFIELDS + " " + fila + ".\n\n" + ex.Source + " : " + ex.Message,
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            finally
            {
                // This block runs on success and on failure alike, closing both connections and
                // the progress window once the loop ends or breaks.
                oledbConnect.Close();

                SqlConn.Close();

                formPDIProgressLoadData.CloseWindow();
            }

        }

        /// <summary>
        /// Follows the same flow as ExcelCustomers, applied to the Proveedores sheet and table,
        /// with its own column layout.
        /// </summary>
        public void ExcelProviders()
        {
            OleDbConnection oledbConnect = new OleDbConnection(ExcelConnectionString);
            string qry = "SELECT COUNT(*) From [Proveedores$]";
            DataSet ds = new DataSet();

            OleDbDataAdapter adapter = new OleDbDataAdapter(qry, oledbConnect);


            try
            {
                oledbConnect.Open();
                adapter.Fill(ds, "CantidadFilas");
            }
            catch (OleDbException ex)
            {
                MessageBox.Show(string.Format(Resources.PROVIDERS_DIALOG_ERRORTAB + "\n\nException : {0}", ex.Message),
                    "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                oledbConnect.Close();
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int cantidad = (int)ds.Tables[0].Rows[0][0];

            MessageBox.Show(Resources.TCPM_DIALOGTEXTFIXED + cantidad + Resources.PROVIDERS_DIALOG_STARTIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);

            FormPDIProgressLoadData formPDIProgressLoadData = new FormPDIProgressLoadData();
            formPDIProgressLoadData.LoadWindow(cantidad);

            string query = ("Select * From [Proveedores$]");
            DataSet ds2 = new DataSet();
            OleDbDataAdapter da = new OleDbDataAdapter(query, oledbConnect);

            int fila = 2;

            try
            {
                // Unlike the customer import, the sheet is filled before SqlConn opens. A failure
                // in Fill therefore never touches SQL Server, and the finally block still closes
                // both connections.
                da.Fill(ds2, "Proveedores");
                SqlConn.Open();
                foreach (DataRow objDataRow in ds2.Tables[0].Rows)
                {

                    // The supplier sheet has its own column order. Column 16 holds a tariff name,
                    // which ProveedorUpdate and ProveedorInsert look up in dbo.Tariff to obtain
                    // the stored id.
                    Proveedores proveedor = new Proveedores
                    {
                        Codigo = StrToDb(objDataRow[0].ToString()),
                        Nif = StrToDb(objDataRow[1].ToString()),
                        Nombre = StrToDb(objDataRow[2].ToString()),
                        Domicilio = StrToDb(objDataRow[3].ToString()),
                        Domicilio2 = StrToDb(objDataRow[4].ToString()),
                        Localidad = StrToDb(objDataRow[5].ToString()),
                        CodigoPostal = StrToDb(objDataRow[6].ToString()),
                        Provincia = StrToDb(objDataRow[7].ToString()),
                        Pais = StrToDb(objDataRow[8].ToString()),
                        Telefono = StrToDb(objDataRow[9].ToString()),
                        Telefono1 = StrToDb(objDataRow[10].ToString()),
                        Telefono2 = StrToDb(objDataRow[11].ToString()),
                        Fax = StrToDb(objDataRow[12].ToString()),
                        Fax1 = StrToDb(objDataRow[13].ToString()),
                        PaginaWeb = StrToDb(objDataRow[14].ToString()),
                        Email = StrToDb(objDataRow[15].ToString()),
                        PurchasesTariffId = StrToDb(objDataRow[16].ToString()),
                        Divisa = StrToDb(objDataRow[17].ToString()),
                        Tax1 = StrToDb(objDataRow[18].ToString()),
                        FormaDePago = StrToDb(objDataRow[19].ToString()),
                        Texto = StrToDb(objDataRow[20].ToString()),
                        CuentaContabilidad = StrToDb(objDataRow[21].ToString()),
                        PersonaContacto = StrToDb(objDataRow[22].ToString()),
                        TelPersonaContacto = StrToDb(objDataRow[23].ToString()),
                        DiaDePago = StrToDb(objDataRow[24].ToString()),
                    };

                    if (ProveedorExist(proveedor))
                    {
                        ProveedorUpdate(proveedor);
                    }
                    else
                    {
                        ProveedorInsert(proveedor);
                    }

                    formPDIProgressLoadData.UpdateProgressBar();
                    fila++;

                }

                MessageBox.Show(Resources.PROVIDERS_DIALOG_ENDIMPORT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.ERRORFIELDS + " " + fila + ".\n\n" + ex.Source + " : " + ex.Message, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }
            finally
            {
                oledbConnect.Close();

                SqlConn.Close();

                formPDIProgressLoadData.CloseWindow();
            }
        }

        /// <summary>
        /// Returns true when at least one Clientes row carries this code. The code text is
        /// converted to int on the server, so a non-numeric code raises a SqlException, which
        /// ExcelCustomers reports with the current row.
        /// </summary>
        private bool Clientexist(Clientes cliente)
        {
            SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM Clientes WHERE CodigoCliente = convert(int,'" +
              cliente.Codigo + "');", SqlConn);

            if ((int)cmd.ExecuteScalar() == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does the same check as Clientexist against Proveedores and CodigoProveedor.
        /// </summary>
        private bool ProveedorExist(Proveedores proveedor)
        {
            SqlCommand cmd = new SqlCommand("SELECT COUNT(*) FROM Proveedores WHERE CodigoProveedor = convert(int,'" +
                proveedor.Codigo + "');", SqlConn);

            if ((int)cmd.ExecuteScalar() == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rewrites every listed column of the matching customer. This includes FechaAlta, which is
        /// reset to the server's current date on each update.
        /// </summary>
        private void ClientUpdate(Clientes cliente)
        {
            string cuentaAnticipo;

            // Blank advance and withholding accounts are derived from the code rather than stored
            // empty. For example, code 25 gives 437000025 and 430100025, while a filled cell is
            // written as it is.
            if (String.IsNullOrEmpty(cliente.CuentaAnticipo))
            {
                cuentaAnticipo = ObtainsCliCuentaAnticipo(cliente.Codigo);
            }
            else cuentaAnticipo = cliente.CuentaAnticipo;

            string cuentaRetencion;

            if (String.IsNullOrEmpty(cliente.CuentaRetencion))
            {
                cuentaRetencion = ObtainsCliCuentaRetencion(cliente.Codigo);
            }
            else cuentaRetencion = cliente.CuentaRetencion;

            // SET converts the code to int, but WHERE compares CodigoCliente with the quoted code
            // text, so both parts depend on the code being numeric text. The accounting account is
            // resolved through ObtainsCuentaContabilidad before being embedded.
            SqlCommand cmd = new SqlCommand("UPDATE Clientes SET CodigoCliente = convert(int,'" + cliente.Codigo
    + "'),NIF = '" + cliente.Nif + "', Nombre = '" + cliente.Nombre
    + "', Domicilio = '" + cliente.Domicilio + "', Domicilio2 = '" + cliente.Domicilio2
    + "', Localidad = '" + cliente.Localidad + "',CodigoPostal = '" + cliente.CodigoPostal
    + "',Provincia = '" + cliente.Provincia + "',Pais = '" + cliente.Pais
    + "',Telefono = '" + cliente.Telefono + "',Telefono1 = '" + cliente.Telefono1 + "',Telefono2 = '" + cliente.Telefono2
    + "',Telefono3 = '" + cliente.Telefono3 + "',Fax = '" + cliente.Fax + "',Fax1 = '" + cliente.Fax1 + "',Fax2 = '" +
    cliente.Fax2 + "',www = '" + cliente.PaginaWeb + "', email = '" + cliente.Email +
    "',CuentaContabilidad = '" + ObtainsCuentaContabilidad(cliente.Codigo, cliente.CuentaContabilidad) + "',Entidad = '" +
    cliente.Entidad + "',Oficina = '" + cliente.Oficina + "',DC = '" + cliente.Dc + "',NumeroCuenta = '" +
    cliente.NumeroCuenta + "',IBAN = '" + cliente.Iban + "',TextoInformativo = '" + cliente.TextoInformativo
    + "',PersonaDeContacto = '" + cliente.PersonaContacto + "',TelefonoPersonaDeContacto = '" + cliente.TelPersonaContacto
    + "',FechaAlta = getdate(),CuentaAnticipo = '" + cuentaAnticipo + "',CuentaRetencion = '" +
    cuentaRetencion + "',DiaDePago = '" + cliente.DiaDePago + "',DiaDePago2 = '" + cliente.DiaDePago2 +
    "',NombreTarifa = '" + cliente.NombreTarifa + "', Divisa = '" + cliente.Divisa + "',IVA = '" +
    cliente.Iva + "', FormaDePago = '" + cliente.FormaDePago + "' WHERE CodigoCliente = '" + cliente.Codigo + "';", SqlConn);

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Rewrites the matching supplier's columns and resets FechaAlta to the current server
        /// date, as ClientUpdate does.
        /// </summary>
        private void ProveedorUpdate(Proveedores proveedor)
        {
            // PurchasesTariffId is filled by a subquery that finds the Tariff row whose Name
            // matches the sheet text and whose Type is 4. With no match the column gets NULL, and
            // with more than one match SQL Server rejects the statement.
            SqlCommand cmd = new SqlCommand("UPDATE Proveedores SET CodigoProveedor = convert(int,'" + proveedor.Codigo
    + "'),NIF = '" + proveedor.Nif + "', Nombre = '" + proveedor.Nombre + "', Domicilio = '" +
    proveedor.Domicilio + "', Domicilio2 = '" + proveedor.Domicilio2 + "', Localidad = '" + proveedor.Localidad +
    "', CodigoPostal = '" + proveedor.CodigoPostal + "',Provincia = '" + proveedor.Provincia + "', Pais = '" +
    proveedor.Pais + "',Telefono = '" + proveedor.Telefono + "', Telefono1 = '" + proveedor.Telefono1 +
    "',Telefono2 = '" + proveedor.Telefono2 + "', Fax = '" + proveedor.Fax + "',Fax1 = '" + proveedor.Fax1 +
    "', www = '" + proveedor.PaginaWeb + "',email = '" + proveedor.Email + "', Texto = '" + proveedor.Texto +
    "', CuentaContabilidad = '" + ObtainsCuentaContabilidad(proveedor.Codigo, proveedor.CuentaContabilidad) +
    "', PersonaDeContacto = '" + proveedor.PersonaContacto + "',TelefonoPersonaDeContacto = '" +
    proveedor.TelPersonaContacto + "', FechaAlta = getdate(), DiaDePago = '" +
     proveedor.DiaDePago + "', PurchasesTariffId = " + string.Format("(SELECT RowId FROM dbo.Tariff WHERE Name = N'{0}' AND [Type] = 4)", proveedor.PurchasesTariffId) +
                                                                                                                                                                      ", Divisa = '" +
    proveedor.Divisa + "',Tax1 = '" + proveedor.Tax1 + "', FormaDePago = '" + proveedor.FormaDePago +
        "' WHERE CodigoProveedor = '" + proveedor.Codigo + "'", SqlConn);

            // A matching row is required only by the WHERE clause. If the code vanished between
            // the existence check and this call, zero rows are updated and no error is raised.
            cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Applies the same account defaults as ClientUpdate, so a customer gets the same derived
        /// values whether it is inserted or updated.
        /// </summary>
        private void ClientInsert(Clientes cliente)
        {
            string cuentaAnticipo;

            if (String.IsNullOrEmpty(cliente.CuentaAnticipo))
            {
                cuentaAnticipo = ObtainsCliCuentaAnticipo(cliente.Codigo);
            }
            else cuentaAnticipo = cliente.CuentaAnticipo;

            string cuentaRetencion;

            if (String.IsNullOrEmpty(cliente.CuentaRetencion))
            {
                cuentaRetencion = ObtainsCliCuentaRetencion(cliente.Codigo);
            }
            else cuentaRetencion = cliente.CuentaRetencion;

            // The column list and the VALUES list are matched by position, so adding a column
            // means adding its value at the same place. FechaAlta takes getdate() and
            // CodigoCliente the code converted to int.
            SqlCommand cmd = new SqlCommand("INSERT INTO Clientes (CodigoCliente, NIF, Nombre, Domicilio, Domicilio2, Localidad, CodigoPostal, Provincia, Pais, Telefono, Telefono1, Telefono2, Telefono3, Fax, Fax1, Fax2, www, email, CuentaContabilidad, Entidad, Oficina, DC, NumeroCuenta, IBAN, TextoInformativo, PersonaDeContacto, TelefonoPersonaDeContacto, FechaAlta, CuentaAnticipo, CuentaRetencion, DiaDePago, DiaDePago2, NombreTarifa, Divisa, IVA, FormaDePago) VALUES(convert(int,'" +
                                             cliente.Codigo + "'),'" + cliente.Nif + "','" + cliente.Nombre + "','" + cliente.Domicilio +
                                             "','" + cliente.Domicilio2 + "','" + cliente.Localidad + "','" + cliente.CodigoPostal + "','" + cliente.Provincia + "','" + cliente.Pais +
                                             "','" + cliente.Telefono + "','" + cliente.Telefono1 + "','" + cliente.Telefono2 + "','" + cliente.Telefono3 + "','" + cliente.Fax + "','" + cliente.Fax1 + "','" + cliente.Fax2 + "','" + cliente.PaginaWeb + "','" +
                                             cliente.Email + "','" + ObtainsCuentaContabilidad(cliente.Codigo, cliente.CuentaContabilidad) + "','" + cliente.Entidad + "','" + cliente.Oficina + "','" + cliente.Dc + "','" +
                                             cliente.NumeroCuenta + "','" + cliente.Iban + "','" + cliente.TextoInformativo + "','" + cliente.PersonaContacto + "','" +
                                             cliente.TelPersonaContacto + "',getdate(),'" + cuentaAnticipo + "','" + cuentaRetencion + "','" + cliente.DiaDePago +
                                             "','" + cliente.DiaDePago2 + "','" + cliente.NombreTarifa + "','" + cliente.Divisa + "','" + cliente.Iva + "','" + cliente.FormaDePago + "')", SqlConn);

            cmd.ExecuteNonQuery();
        }

        private void ProveedorInsert(Proveedores proveedor)
        {
            // Values are matched by position, as in ClientInsert. The tariff subquery stands in
            // place of a quoted value and yields NULL when no Tariff row of Type 4 has that name.
            SqlCommand cmd = new SqlCommand("INSERT Proveedores (CodigoProveedor, NIF, Nombre, Domicilio, Domicilio2, Localidad, CodigoPostal,Provincia, Pais, Telefono, Telefono1, Telefono2, Fax, Fax1, www, email, Texto, CuentaContabilidad, PersonaDeContacto, TelefonoPersonaDeContacto, FechaAlta, DiaDePago, PurchasesTariffId, Divisa, Tax1, FormaDePago) VALUES(convert(int,'" +
                                             proveedor.Codigo + "'),'" + proveedor.Nif + "','" + proveedor.Nombre + "','" + proveedor.Domicilio + "','" + proveedor.Domicilio2 +
                                             "','" + proveedor.Localidad + "','" + proveedor.CodigoPostal + "','" + proveedor.Provincia + "','" + proveedor.Pais + "','" + proveedor.Telefono + "','" + proveedor.Telefono1 + "','" + proveedor.Telefono2 +
                                             "','" + proveedor.Fax + "','" + proveedor.Fax1 + "','" + proveedor.PaginaWeb + "','" + proveedor.Email + "','" +
                                             proveedor.Texto + "','" + ObtainsCuentaContabilidad(proveedor.Codigo, proveedor.CuentaContabilidad) + "','" + proveedor.PersonaContacto + "','" +
                                             proveedor.TelPersonaContacto + "', getdate(),'" + proveedor.DiaDePago + "'," + string.Format("(SELECT RowId FROM dbo.Tariff WHERE Name = N'{0}' AND [Type] = 4)", proveedor.PurchasesTariffId) + "," +
                                             "'" + proveedor.Divisa + "','" + proveedor.Tax1 + "','" + proveedor.FormaDePago + "')", SqlConn);

            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Serves both customers and suppliers. Only an exactly empty string triggers the derived
        /// account: code 7 yields 430000007. A null account is returned as it is. Convert.ToInt32
        /// throws for a non-numeric code, which stops the import at that row.
        /// </summary>
        private string ObtainsCuentaContabilidad(string codCli, string cuentaContExcel)
        {
            if (cuentaContExcel == "")
            {
                return (430000000 + Convert.ToInt32(codCli)).ToString();
            }
            else return cuentaContExcel;
        }

        /// <summary>
        /// Adds the numeric code to a fixed base. For example, code 150 gives 437000150. A
        /// non-numeric code throws here, inside the import loop.
        /// </summary>
        private string ObtainsCliCuentaAnticipo(string codCli)
        {
            return (437000000 + Convert.ToInt32(codCli)).ToString();
        }

        /// <summary>
        /// Uses the same pattern with a different base. For example, code 150 gives 430100150.
        /// </summary>
        private string ObtainsCliCuentaRetencion(string cliCodCli)
        {
            return (430100000 + Convert.ToInt32(cliCodCli)).ToString();
        }

        #endregion
    }
}
