using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PrefDataImporter.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void TariffListHoldsTheTariffsOfTypeZeroOnly()
        {
            using (var server = new StandInServer())
            using (var combo = new ComboBox())
            {
                // An earlier item that must be gone once the list is filled.
                combo.Items.Add("Anterior");
                new Connection { SQLServerConnectionString = server.ConnectionString }.AddRecordsCombobox(combo);

                Assert.Equal(new[] { "Tarifa General" }, combo.Items.Cast<string>());
            }
        }
    }
}
