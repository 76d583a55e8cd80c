using System.Data.SqlClient;
using Microsoft.Win32;
using Preference.PrefDataSourceNet;
using Xunit;

namespace PrefDataImporter.Tests
{
    public class DataProviderTests
    {
        /// <summary>
        /// Test-only subkey under HKEY_CURRENT_USER, deleted after the registry test.
        /// </summary>
        private const string KeyName = @"SOFTWARE\Preference\PrefDataImporter.Tests";

        [Fact]
        public void ConnectionKeptInRegistryComesBackWithPasswordEncrypted()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyName))
            {
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = "servidor", InitialCatalog = "PrefSuite", UserID = "usuario", Password = "secreto"
                };
                DataProvider.SetConnectionString(key, builder.ConnectionString);

                // The stored Password value must differ from the plain text, yet
                // GetConnectionString must hand the plain password back.
                Assert.NotEqual("secreto", key.GetValue("Password"));
                var read = new SqlConnectionStringBuilder(DataProvider.GetConnectionString(key));
                Assert.Equal("servidor", read.DataSource);
                Assert.Equal("PrefSuite", read.InitialCatalog);
                Assert.False(read.IntegratedSecurity);
                Assert.Equal("usuario", read.UserID);
                Assert.Equal("secreto", read.Password);

                // An empty string removes the stored values, so reading afterwards gives null
                // instead of a half-filled string.
                DataProvider.SetConnectionString(key, string.Empty);
                Assert.Null(key.GetValue("Server"));
                Assert.Null(key.GetValue("Password"));
                Assert.Null(DataProvider.GetConnectionString(key));
            }
            Registry.CurrentUser.DeleteSubKey(KeyName);
        }

        [Fact]
        public void TryConnectionIsFalseWithoutServerOrDatabase()
        {
            // An empty server or an empty database name is enough for false.
            Assert.False(DataProvider.TryConnection("Data Source=;Initial Catalog=PrefSuite"));
            Assert.False(DataProvider.TryConnection("Data Source=127.0.0.1;Initial Catalog="));
        }

        [Fact]
        public void ServerListsItsDatabaseAndTakesTheConnection()
        {
            using (var server = new StandInServer())
            {
                Assert.Equal(new[] { "PrefSuite" }, DataProvider.GetDatabases(server.ConnectionString));
                Assert.True(DataProvider.TryConnection(server.ConnectionString));
                Assert.True(DataProvider.IsValidConnection(server.ConnectionString));
                Assert.False(DataProvider.IsValidConnection(server.ConnectionString.Replace("PrefSuite", "Otra")));
            }
            Assert.False(DataProvider.IsValidConnection(StandInServer.ConnectionStringFor(StandInServer.FreePort())));
            // A key with no value makes the string malformed; the call must return false rather
            // than throw.
            Assert.False(DataProvider.IsValidConnection("Data Source=127.0.0.1;Initial Catalog"));
        }
    }
}
