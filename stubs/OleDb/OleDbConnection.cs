// Stand-in for the OLE DB provider Microsoft.ACE.OLEDB.12.0, which Mono does not have. Compiled into
// PrefDataImporter where it is not built on Windows. As ACE does with the same connection strings: Data Source
// is the file; with Extended Properties "Excel ..." it reads the workbook (.xls or .xlsx) with ExcelDataReader,
// HDR=Yes taking the first row as the columns' names; without them it reads an Access database with mdbtools.
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ExcelDataReader;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to an Excel workbook or an Access database.
    /// </summary>
    public sealed class OleDbConnection
    {
        private readonly string dataSource;
        private readonly bool excel;
        private readonly bool headers;

        public OleDbConnection(string connectionString)
        {
            // The Provider key is never read, so any provider, or none, is accepted; the real
            // class rejects a connection string without one.
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            dataSource = builder.TryGetValue("Data Source", out var source) ? (string)source : string.Empty;
            var extended = builder.TryGetValue("Extended Properties", out var properties) ? (string)properties : string.Empty;
            excel = extended.TrimStart().StartsWith("Excel", StringComparison.OrdinalIgnoreCase);
            headers = !extended.Replace(" ", string.Empty).ToUpperInvariant().Contains("HDR=NO");
        }

        public void Open()
        {
            // For an Access file this only checks that the file exists, so a file in a wrong
            // format fails when a table is read, where ACE fails at Open.
            if (!File.Exists(dataSource))
                throw new OleDbException(string.Format("Could not find file '{0}'.", dataSource));
            if (excel)
            {
                using (var stream = File.OpenRead(dataSource))
                    Workbook(stream).Dispose();
            }
        }

        /// <summary>
        /// Does nothing in this stub; the real Close releases the connection to the provider.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// The rows of a sheet ("Name$") or a table, each cell as the file holds it, empty cells DBNull.
        /// </summary>
        internal DataTable Read(string name)
        {
            var rows = excel ? ReadSheet(name) : ReadTable(name);
            while (rows.Count > 0 && rows[rows.Count - 1].All(cell => cell == DBNull.Value))
                rows.RemoveAt(rows.Count - 1);

            var table = new DataTable(name);
            var width = rows.Count == 0 ? 0 : rows.Max(row => row.Length);
            for (var i = 0; i < width; i++)
            {
                var title = headers && rows.Count > 0 && i < rows[0].Length ? Convert.ToString(rows[0][i], CultureInfo.InvariantCulture) : string.Empty;
                // Every column is typed object and each cell keeps the type it was read with,
                // where ACE guesses one type per column.
                table.Columns.Add(title.Length == 0 || table.Columns.Contains(title) ? "F" + (i + 1) : title, typeof(object));
            }
            foreach (var row in rows.Skip(headers ? 1 : 0))
                table.Rows.Add(row);
            return table;
        }

        private List<object[]> ReadSheet(string name)
        {
            if (name.EndsWith("$"))
            {
                using (var stream = File.OpenRead(dataSource))
                {
                    using (var reader = Workbook(stream))
                    {
                        do
                        {
                            if (!reader.Name.Equals(name.Substring(0, name.Length - 1), StringComparison.OrdinalIgnoreCase))
                                continue;
                            var rows = new List<object[]>();
                            while (reader.Read())
                            {
                                var row = new object[reader.FieldCount];
                                for (var i = 0; i < row.Length; i++)
                                    row[i] = reader.GetValue(i) ?? DBNull.Value;
                                rows.Add(row);
                            }
                            return rows;
                        }
                        while (reader.NextResult());
                    }
                }
            }
            throw NotFound(name);
        }

        private static IExcelDataReader Workbook(Stream stream)
        {
            try
            {
                return ExcelReaderFactory.CreateReader(stream);
            }
            catch (Exception)
            {
                throw new OleDbException("External table is not in the expected format.");
            }
        }

        private List<object[]> ReadTable(string name)
        {
            var start = new ProcessStartInfo("mdb-export", string.Format("\"{0}\" \"{1}\"", dataSource, name))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw NotFound(name);
                return Csv(output);
            }
        }

        /// <summary>
        /// mdb-export's CSV: text and dates quoted, numbers bare, empty cells nothing.
        /// </summary>
        private static List<object[]> Csv(string text)
        {
            var rows = new List<object[]>();
            var row = new List<object>();
            var cell = new StringBuilder();
            bool quoted = false, inQuotes = false;
            for (var i = 0; i <= text.Length; i++)
            {
                var c = i < text.Length ? text[i] : '\n';
                if (inQuotes)
                {
                    if (c != '"')
                        cell.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                        cell.Append(text[++i]);
                    else
                        inQuotes = false;
                }
                else if (c == '"')
                    inQuotes = quoted = true;
                else if (c == ',' || c == '\n')
                {
                    if (c == '\n' && row.Count == 0 && cell.Length == 0 && !quoted)
                        continue;
                    // Quoted cells, dates among them, stay strings and bare numbers become
                    // doubles, unlike ACE's DateTime and Int32.
                    row.Add(quoted ? cell.ToString() : Number(cell.ToString()));
                    cell.Clear();
                    quoted = false;
                    if (c == '\n')
                    {
                        rows.Add(row.ToArray());
                        row.Clear();
                    }
                }
                else if (c != '\r')
                    cell.Append(c);
            }
            return rows;
        }

        private static object Number(string cell)
        {
            if (cell.Length == 0)
                return DBNull.Value;
            return double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : (object)cell;
        }

        private static OleDbException NotFound(string name)
        {
            return new OleDbException(string.Format(
                "The Microsoft Access database engine could not find the object '{0}'. Make sure the object exists and that you spell its name and the path name correctly.", name));
        }
    }
}
