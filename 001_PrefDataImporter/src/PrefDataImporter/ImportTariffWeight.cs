/*
 * Imports weight tariff rows from the Excel tab TarifaPeso, filling the SQL_TariffWeight resource
 * template with the tariff RowId and five cells from each row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrefDataImporter.Properties;


namespace PrefDataImporter
{
    internal class ImportTariffWeight : ImportTariffBase
    {
        public ImportTariffWeight(string sqlConn, string pathFile, string tariffName, short tariffType)
            : base(sqlConn, pathFile, tariffName, tariffType)
        {
            this.ExcelSheetTabName = "TarifaPeso";
        }

        protected override void Import(DataRow row)
        {
            // Only column 3 is trimmed and has its decimal comma changed to a point; the other
            // cells go to StrToDb as read.
            var sql = string.Format(Resources.SQL_TariffWeight,
                TariffId,
                StrToDb(row[0].ToString()),
                StrToDb(row[1].ToString()),
                StrToDb(row[2].ToString()),
                StrToDb(row[3].ToString().Trim().Replace(",", ".")),
                StrToDb(row[4].ToString()));
            var command = new SqlCommand(sql, this.SqlConn);
            command.ExecuteNonQuery();
        }
    }
}
