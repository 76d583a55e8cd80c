using System.IO;
using System.Linq;
using Xunit;

namespace PrefDataImporter.Tests
{
    public class ImportTariffTests
    {
        /// <summary>
        /// Prices of Tarifa General only, joined to Tariff through RowId.
        /// </summary>
        private const string ContentOfGeneral =
            "SELECT RTRIM(TC.Reference), TC.Value FROM TariffsContent TC INNER JOIN Tariff T ON T.RowId = TC.TariffRowId WHERE T.Name = 'Tarifa General'";

        [Fact]
        public void XmlInsertsNewPricesUpdatesKnownOnesAndPassesOverUnknownMaterials()
        {
            using (var server = new StandInServer())
            {
                var path = Path.GetTempFileName();
                // PERFIL01 already has a price, PERFIL02 has none, and NOEXISTE is not a known
                // material.
                File.WriteAllText(path, "<Tarifa><Material referencia=\"PERFIL01\" precio=\"12,5\"/>"
                    + "<Material referencia=\"PERFIL02\" precio=\"3\"/><Material referencia=\"NOEXISTE\" precio=\"1\"/></Tarifa>");

                var messages = Dialogs.Run(() => new ImportTariff(server.ConnectionString, path, "Tarifa General", 0).Xml());

                // The count is 3: the unknown reference is counted though nothing is stored for
                // it.
                Assert.Equal(new[]
                {
                    "Se van a importar un total de 3 registros de Materiales en la tarifa \"Tarifa General\".\nPulse aceptar para comenzar la importación.",
                    "Se han importado las Tarifas de forma correcta."
                }, messages);
                var content = server.Query(ContentOfGeneral).ToDictionary(r => (string)r[0], r => (double)r[1]);
                Assert.Equal(2, content.Count);
                Assert.Equal(12.5, content["PERFIL01"]);
                Assert.Equal(3.0, content["PERFIL02"]);

                // With the root renamed Tarifas, no Tarifa element is found and the import stops
                // at one message.
                File.WriteAllText(path, "<Tarifas><Material referencia=\"PERFIL01\" precio=\"1\"/></Tarifas>");
                var withoutTariff = Dialogs.Run(() => new ImportTariff(server.ConnectionString, path, "Tarifa General", 0).Xml());
                Assert.StartsWith("No se ha encontrado el elemento Tarifa en el archivo XML.", Assert.Single(withoutTariff));
            }
        }

        [Fact]
        public void TxtReadsReferenceAndPriceLinesAndStopsAtAnAmountThatIsNoNumber()
        {
            using (var server = new StandInServer())
            {
                var path = Path.GetTempFileName();
                // PERFIL02 with 7,25 is stored; doce is not a number, so the import stops there.
                File.WriteAllLines(path, new[] { "PERFIL02", "7,25", "JUNTA01", "doce", "PERFIL01", "1" });

                var messages = Dialogs.Run(() => new ImportTariff(server.ConnectionString, path, "Tarifa General", 0).Txt());

                Assert.Equal(2, messages.Count);
                Assert.StartsWith("Se va a importar la tarifa \"Tarifa General\".", messages[0]);
                Assert.StartsWith("Error en la línea 2.", messages[1]);
                var content = server.Query(ContentOfGeneral).ToDictionary(r => (string)r[0], r => (double)r[1]);
                Assert.Equal(7.25, content["PERFIL02"]);
                // PERFIL01 comes after the failure, so it keeps its earlier 10.5 rather than 1.
                Assert.Equal(10.5, content["PERFIL01"]);
                Assert.False(content.ContainsKey("JUNTA01"));
                File.WriteAllText(path, string.Empty); // the importer no longer holds the file
            }
        }
    }
}
