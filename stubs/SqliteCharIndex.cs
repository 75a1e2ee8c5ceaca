// Stand-in for the CHARINDEX function that the native interop of System.Data.SQLite 1.0.x adds to SQLite:
// System.Data.SQLite.EF6 writes string.Contains as CHARINDEX(part, text) > 0, and the system's libsqlite3
// that System.Data.SQLite 2.0.4 runs on lacks it. Compiled into the site; System.Data.SQLite registers
// every class with this attribute in the loaded assemblies. Returns part's 1-based position in text, else 0.
using System;
using System.Data.SQLite;

namespace ArtGallary
{
    [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
    public class SqliteCharIndex : SQLiteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] is DBNull || args[1] is DBNull) return DBNull.Value;
            return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1;
        }
    }
}
