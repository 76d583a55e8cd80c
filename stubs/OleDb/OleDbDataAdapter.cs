// Stand-in for the OLE DB provider Microsoft.ACE.OLEDB.12.0, which Mono does not have (see OleDbConnection.cs).
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    /// <summary>
    /// Answers "SELECT COUNT(*) FROM x" (the number of data rows, an Int32) and "SELECT * FROM x" (the rows),
    /// where x is [Sheet$] or a table.
    /// </summary>
    public sealed class OleDbDataAdapter
    {
        private static readonly Regex Query = new Regex(
            @"^\s*SELECT\s+(?<count>COUNT\(\*\)|\*)\s+FROM\s+(\[(?<name>[^\]]+)\]|(?<name>\w+))\s*;?\s*$", RegexOptions.IgnoreCase);

        private readonly string selectCommandText;
        private readonly OleDbConnection selectConnection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            this.selectCommandText = selectCommandText;
            this.selectConnection = selectConnection;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            var match = Query.Match(selectCommandText);
            if (!match.Success)
                throw new OleDbException("Syntax error in query. Incomplete query clause.");

            var rows = selectConnection.Read(match.Groups["name"].Value);
            if (match.Groups["count"].Value != "*")
            {
                var count = dataSet.Tables.Add(srcTable);
                count.Columns.Add("Expr1000", typeof(int));
                count.Rows.Add(rows.Rows.Count);
                return 1;
            }
            rows.TableName = srcTable;
            dataSet.Tables.Add(rows);
            return rows.Rows.Count;
        }
    }
}
