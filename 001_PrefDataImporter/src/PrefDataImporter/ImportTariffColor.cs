/*
 * Imports color tariff rows from the Excel tab TarifaColor, filling the SQL_TariffColor resource
 * template with the tariff RowId and four cells from each row.
 */
using System.Data;
using System.Data.SqlClient;
using PrefDataImporter.Properties;

namespace PrefDataImporter
{
    internal class ImportTariffColor : ImportTariffBase
    {
        public ImportTariffColor(string sqlConn, string pathFile, string tariffName, short tariffType)
            : base(sqlConn, pathFile, tariffName, tariffType)
        {
            this.ExcelSheetTabName = "TarifaColor";
        }

        protected override void Import(DataRow row)
        {
            // Columns 2 and 3 are trimmed and their decimal comma becomes a point, so " 3,75"
            // turns into "3.75".
            var sql = string.Format(Resources.SQL_TariffColor,
                TariffId,
                StrToDb(row[0].ToString()),
                StrToDb(row[1].ToString()),
                StrToDb(row[2].ToString().Trim().Replace(",", ".")),
                StrToDb(row[3].ToString().Trim().Replace(",", ".")));
              
            var command = new SqlCommand(sql, SqlConn);
            command.ExecuteNonQuery();
        }        
    }
}
