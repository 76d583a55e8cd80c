// Stand-in for the OLE DB provider Microsoft.ACE.OLEDB.12.0, which Mono does not have (see OleDbConnection.cs).
using System.Data.Common;

namespace System.Data.OleDb
{
    /// <summary>
    /// An error of the provider: a missing file, sheet or table.
    /// </summary>
    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message)
            : base(message) { }
    }
}
