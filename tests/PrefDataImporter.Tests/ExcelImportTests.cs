using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PrefDataImporter.Tests
{
    public class ExcelImportTests
    {
        /// <summary>
        /// Workbook whose sheets import without error in these tests.
        /// </summary>
        private static readonly string Workbook = Data("Importacion.xlsx");
        /// <summary>
        /// Workbook lacking some sheets and holding cells that are not numbers.
        /// </summary>
        private static readonly string Errors = Data("Errores.xls");

        /// <summary>
        /// Resolves a file under the Data folder beside the test assembly.
        /// </summary>
        private static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        [Fact]
        public void MaterialTariffFromExcel()
        {
            using (var server = new StandInServer())
            {
                var messages = Dialogs.Run(() => new ImportTariff(server.ConnectionString, Workbook, "Tarifa General", 0).Excel());

                // Three rows are counted, yet the table below ends with two prices, so one counted
                // row writes nothing.
                Assert.Equal("Se van a importar un total de 3 registros de Materiales en la tarifa \"Tarifa General\".\nPulse aceptar para comenzar la importación.", messages[0]);
                Assert.Equal("Se han importado las Tarifas de forma correcta.", messages.Last());
                var rows = server.Query("SELECT RTRIM(Reference), Value FROM TariffsContent");
                // Rows are joined and sorted so the check does not depend on the order the server
                // returns them.
                Assert.Equal(new[] { "PERFIL01:11.75", "PERFIL02:4.5" }, rows.Select(r => r[0] + ":" + r[1]).OrderBy(r => r));
            }
        }

        [Fact]
        public void ColourAndWeightTariffs()
        {
            using (var server = new StandInServer())
            {
                var colour = Dialogs.Run(() => new ImportTariffColor(server.ConnectionString, Workbook, "Tarifa General", 0).Import());
                var weight = Dialogs.Run(() => new ImportTariffWeight(server.ConnectionString, Workbook, "Tarifa General", 0).Import());

                // Both importers show the same pair: a count of 3, then success.
                Assert.Equal(new[] { "3 registros van a ser importados", "Se han importado los datos corectamente." }, colour);
                Assert.Equal(colour, weight);
                var colours = server.Query("SELECT RTRIM(Color), RTRIM(Reference), Addition, Value FROM TariffColors");
                Assert.Equal(new[] { "AZUL PERFIL02 0.5 1.25", "ROJO PERFIL01 1.5 3" }, colours.Select(r => string.Join(" ", r)).OrderBy(r => r));
                var weights = server.Query("SELECT Minimum, Maximum, Value, Type, RTRIM(Reference) FROM TariffWeights");
                // Two weight bands for the same reference, each with its own value and type.
                Assert.Equal(new[] { "0 10 6 2 PERFIL01", "10 20 4 1 PERFIL01" }, weights.Select(r => string.Join(" ", r)).OrderBy(r => r));
            }
        }

        [Fact]
        public void StockLevelsAndPurchaseDataOfMaterials()
        {
            using (var server = new StandInServer())
            {
                var stock = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Workbook).ExcelStockLevels());
                // A second ImportMaterials instance, so the purchase import does not share state
                // with the stock one.
                var purchases = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Workbook).ExcelPurProviders());

                Assert.Equal("Se han importado los Rangos de Stock de forma correcta.", stock.Last());
                Assert.Equal("Se van a importar un total de 3 registros de Datos de Compra de Materiales.\nPulse aceptar para comenzar la importación.", purchases[0]);
                Assert.Equal("Se han importado los Datos de Compra de Materiales de forma correcta.", purchases.Last());
                var levels = server.Query("SELECT RTRIM(Referencia), Almacen, Longitud, Altura, Minimo, Habitual FROM NivelesStock");
                Assert.Equal(new[] { "JUNTA01 2 0 0 5 8", "PERFIL01 1 6000 0 15 30" }, levels.Select(r => string.Join(" ", r)).OrderBy(r => r));
                var bought = server.Query("SELECT RTRIM(Referencia), APartir, Up2, FechaUltimaCompra, PrecioUltimaCompra, FechaEvPrecioSc, DescripcionUp1 FROM ComprasMateriales")
                    .OrderBy(r => r[1]).ToList();
                Assert.Equal(2, bought.Count);
                Assert.Equal(new object[] { "PERFIL01", 0, 6.5, new DateTime(2024, 4, 1), 12.8, DBNull.Value, "barra" }, bought[0]);
                // Columns with no value come back as DBNull.Value, which the comparison requires
                // exactly.
                Assert.Equal(new object[] { "PERFIL02", 100, 3.0, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }, bought[1]);

                // A culture whose dates begin with the year, and whose dates show the time after them.
                var culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
                try
                {
                    // Clearing the stored date makes the second import the only source of the
                    // value checked below.
                    server.Query("UPDATE ComprasMateriales SET FechaUltimaCompra = NULL");
                    var yearFirst = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Workbook).ExcelPurProviders());
                    Assert.Equal("Se han importado los Datos de Compra de Materiales de forma correcta.", yearFirst.Last());
                    // The same date must come back as under the default culture, so reading it
                    // must not depend on a day-first order.
                    Assert.Equal(new DateTime(2024, 4, 1), server.Query("SELECT FechaUltimaCompra FROM ComprasMateriales WHERE APartir = 0")[0][0]);
                }
                finally
                {
                    // Restored in finally so later tests on this thread keep the original culture
                    // even if an assertion fails.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void CustomersAndProviders()
        {
            using (var server = new StandInServer())
            {
                var customers = Dialogs.Run(() => new ImportCliProv(server.ConnectionString, Workbook).ExcelCustomers());
                var providers = Dialogs.Run(() => new ImportCliProv(server.ConnectionString, Workbook).ExcelProviders());

                Assert.Equal(new[]
                {
                    "Se van a importar un total de 3 registros de Clientes.\nPulse aceptar para comenzar la importación.",
                    "Se han importado los Clientes de forma correcta."
                }, customers);
                Assert.Equal("Se han importado los Proveedores de forma correcta.", providers.Last());
                var clients = server.Query("SELECT CodigoCliente, Nombre, Localidad, CuentaContabilidad, CuentaAnticipo, CuentaRetencion FROM Clientes");
                // The double space marks an empty or null Localidad, and the apostrophe in the
                // name must survive the insert.
                Assert.Equal(new[] { "5 Cliente Uno SL Valencia 430000005 437000005 430100005", "6 L'Horta  430099999 437000006 430100006" },
                    clients.Select(r => string.Join(" ", r)).OrderBy(r => r));
                // RowId of the purchases tariff, looked up so the first provider's tariff id can
                // be compared with it.
                var tariff = server.Query("SELECT RowId FROM Tariff WHERE Name = 'Tarifa Compras'")[0][0];
                var suppliers = server.Query("SELECT CodigoProveedor, Nombre, PurchasesTariffId, CuentaContabilidad FROM Proveedores").OrderBy(r => r[0]).ToList();
                Assert.Equal(new object[] { 3, "Proveedor Tres", tariff, "430000003" }, suppliers[0]);
                // The second provider has no purchases tariff, stored as NULL.
                Assert.Equal(new object[] { 4, "Proveedor Cuatro", DBNull.Value, "430000004" }, suppliers[1]);
            }
        }

        [Fact]
        public void WorkbookWithoutTheSheetEndsWithTheImportersMessageAndWritesNothing()
        {
            using (var server = new StandInServer())
            {
                var tariff = Dialogs.Run(() => new ImportTariff(server.ConnectionString, Errors, "Tarifa General", 0).Excel());
                var weight = Dialogs.Run(() => new ImportTariffWeight(server.ConnectionString, Errors, "Tarifa General", 0).Import());
                var purchases = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Errors).ExcelPurProviders());
                var customers = Dialogs.Run(() => new ImportCliProv(server.ConnectionString, Errors).ExcelCustomers());

                // Each missing sheet gives a single message naming the sheet, with no confirmation
                // before it.
                Assert.StartsWith("No se ha posodi cargar la hoja Tarifa de Excel.", Assert.Single(tariff));
                Assert.StartsWith("No se ha posodi cargar la hoja TarifaPeso de Excel.", Assert.Single(weight));
                Assert.Contains("Hoja de Excel : TarifaPeso", weight[0]);
                Assert.StartsWith("No se ha posodi cargar la hoja Datos de Compra de Materiales de Excel.", Assert.Single(purchases));
                Assert.StartsWith("No se ha posodi cargar la hoja Cliente de Excel.", Assert.Single(customers));
                // TariffsContent keeps only the one row the schema starts with; the other tables
                // stay empty.
                Assert.Equal(1, server.Query("SELECT COUNT(*) FROM TariffsContent")[0][0]);
                Assert.Equal(0, server.Query("SELECT COUNT(*) FROM TariffWeights")[0][0]);
                Assert.Equal(0, server.Query("SELECT COUNT(*) FROM ComprasMateriales")[0][0]);
                Assert.Equal(0, server.Query("SELECT COUNT(*) FROM Clientes")[0][0]);
            }
        }

        [Fact]
        public void ServerOrFileThatCannotBeReachedEndsWithAMessageAndClosesTheProgressWindow()
        {
            // Nothing listens on the freed port; the text replace works only because
            // ConnectionStringFor contains Connect Timeout=5, and it cuts each failed attempt to
            // one second.
            var down = StandInServer.ConnectionStringFor(StandInServer.FreePort()).Replace("Connect Timeout=5", "Connect Timeout=1");
            var imports = new Action[]
            {
                () => new ImportTariff(down, Workbook, "Tarifa General", 0).Excel(),
                () => new ImportMaterials(down, Workbook).ExcelStockLevels(),
                () => new ImportMaterials(down, Workbook).ExcelPurProviders(),
                () => new ImportCliProv(down, Workbook).ExcelCustomers(),
                () => new ImportCliProv(down, Workbook).ExcelProviders(),
            };
            foreach (var import in imports)
            {
                Assert.StartsWith("Error en la línea 2.", Dialogs.Run(import).Last());
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is FormPDIProgressLoadData);
            }

            var xml = Path.GetTempFileName();
            File.WriteAllText(xml, "<Tarifa><Material referencia=\"PERFIL01\" precio=\"1\"/></Tarifa>");
            var txt = Path.GetTempFileName();
            File.WriteAllLines(txt, new[] { "PERFIL01", "1" });
            // Xml and Txt passed as method groups, both bound to the unreachable server.
            foreach (var import in new Action[] { new ImportTariff(down, xml, "Tarifa General", 0).Xml, new ImportTariff(down, txt, "Tarifa General", 0).Txt })
            {
                var messages = Dialogs.Run(import);
                // Confirmation first, then a message that is not the success one.
                Assert.Equal(2, messages.Count);
                Assert.DoesNotContain("Se han importado", messages[1]);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is FormPDIProgressLoadData);
            }
            File.WriteAllText(txt, string.Empty); // the importer no longer holds the file

            var missing = Data("NoExiste.xlsx");
            // With the workbook missing, only the sheet failure is shown, whichever server is
            // given.
            Assert.StartsWith("No se ha posodi cargar la hoja Cliente de Excel.", Assert.Single(Dialogs.Run(() => new ImportCliProv(down, missing).ExcelCustomers())));
            Assert.StartsWith("No se ha posodi cargar la hoja Proveedor de Excel.", Assert.Single(Dialogs.Run(() => new ImportCliProv(down, missing).ExcelProviders())));
            var tariff = new ImportTariff(down, missing, "Tarifa General", 0);
            // Access, Xml and Txt each show a single message naming the missing file.
            foreach (var import in new Action[] { tariff.Access, tariff.Xml, tariff.Txt })
                Assert.Contains("NoExiste.xlsx", Assert.Single(Dialogs.Run(import)));
        }

        [Fact]
        public void CellThatIsNoNumberEndsWithItsRow()
        {
            using (var server = new StandInServer())
            {
                var stock = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Errors).ExcelStockLevels());
                var colour = Dialogs.Run(() => new ImportTariffColor(server.ConnectionString, Errors, "Tarifa General", 0).Import());
                var purchases = Dialogs.Run(() => new ImportMaterials(server.ConnectionString, Data("Compras.xls")).ExcelPurProviders());

                Assert.StartsWith("Error en la línea 3.", stock.Last());
                Assert.StartsWith("Error en la línea 2 .", colour.Last());
                Assert.StartsWith("Error en la línea 2.", purchases.Last());
                // The row before the bad one stays in NivelesStock, while the colour and purchase
                // imports leave their tables empty.
                Assert.Equal(1, server.Query("SELECT COUNT(*) FROM NivelesStock")[0][0]);
                Assert.Equal(0, server.Query("SELECT COUNT(*) FROM TariffColors")[0][0]);
                Assert.Equal(0, server.Query("SELECT COUNT(*) FROM ComprasMateriales")[0][0]);
            }
        }

        [Fact]
        public void AccessTariffOpensTheFileAsAnAccessDatabase()
        {
            // The only Access database at hand (Debian's mrtg-contrib) has no table Tarifa.
            var sample = "/usr/share/doc/mrtg-contrib/examples/contrib/monitor/Monitor.mdb";
            using (var server = new StandInServer())
            {
                var messages = Dialogs.Run(() => new ImportTariff(server.ConnectionString, sample, "Tarifa General", 0).Access());

                // Getting the missing-table error shows the file was opened as an Access database.
                Assert.Contains("could not find the object 'Tarifa'", Assert.Single(messages));
            }
        }
    }
}
