// Stand-in for Microsoft SQL Server: runs T-SQL, parsed with Microsoft's ScriptDom, on tables held in memory.
// It runs what PrefDataImporter and its schema send: CREATE TABLE, DECLARE, SET, IF, BEGIN ... END, SELECT
// (WHERE, INNER JOIN, COUNT(*)), INSERT, UPDATE, CONVERT, CAST, REPLACE, RTRIM, GETDATE and HAS_DBACCESS.
// Strings compare as with SQL Server's default collation: case and trailing spaces ignored.
using System.Globalization;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

public sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

public sealed class ResultSet
{
    public List<string> Columns { get; } = [];

    public List<object[]> Rows { get; } = [];
}

public sealed record SqlType(string Name, int Length);

public sealed class Table(string name)
{
    public string Name { get; } = name;

    public List<(string Name, SqlType Type)> Columns { get; } = [];

    public List<object[]> Rows { get; } = [];

    public int IndexOf(string column)
    {
        var index = Columns.FindIndex(c => c.Name.Equals(column, StringComparison.OrdinalIgnoreCase));
        return index >= 0 ? index : throw new SqlError(207, $"Invalid column name '{column}'.");
    }
}

public sealed class SqlEngine(string database)
{
    private static readonly string[] SystemDatabases = ["master", "tempdb", "model", "msdb"];

    private readonly Dictionary<string, Table> tables = new(StringComparer.OrdinalIgnoreCase);

    public string Database { get; } = database;

    private sealed class Batch
    {
        public Dictionary<string, (SqlType Type, object Value)> Variables { get; } = new(StringComparer.OrdinalIgnoreCase);

        public List<ResultSet> Results { get; } = [];

        public int RowsAffected { get; set; } = -1;
    }

    /// <summary>A row of each table in FROM, by alias.</summary>
    private sealed class Scope : List<(string Alias, Table Table, object[] Row)>
    {
    }

    /// <summary>Runs a script; RowsAffected is -1 where no INSERT or UPDATE ran.</summary>
    public (List<ResultSet> Results, int RowsAffected) Execute(string sql, IDictionary<string, object> parameters)
    {
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var errors);
        if (errors.Count > 0)
            throw new SqlError(102, $"Incorrect syntax near line {errors[0].Line}: {errors[0].Message}");

        var batch = new Batch();
        lock (tables)
        {
            foreach (var part in script.Batches)
            {
                batch.Variables.Clear();
                foreach (var parameter in parameters)
                    batch.Variables[parameter.Key] = (null, parameter.Value);
                foreach (var statement in part.Statements)
                    Run(statement, batch);
            }
        }
        return (batch.Results, batch.RowsAffected);
    }

    #region Statements

    private void Run(TSqlStatement statement, Batch batch)
    {
        switch (statement)
        {
            case CreateTableStatement create:
                // Only the base name is kept, so dbo.X and any other schema's X are one table,
                // unlike SQL Server.
                var table = new Table(create.SchemaObjectName.BaseIdentifier.Value);
                if (!tables.TryAdd(table.Name, table))
                    throw new SqlError(2714, $"There is already an object named '{table.Name}' in the database.");
                // Only each column's name and type are kept: NULL, key, default and identity
                // clauses are ignored, where SQL Server enforces them.
                foreach (var column in create.Definition.ColumnDefinitions)
                    table.Columns.Add((column.ColumnIdentifier.Value, TypeOf(column.DataType)));
                break;
            case DeclareVariableStatement declare:
                foreach (var variable in declare.Declarations)
                {
                    var type = TypeOf(variable.DataType);
                    batch.Variables[variable.VariableName.Value] = (type, variable.Value == null ? null : Convert(Eval(variable.Value, batch, null), type));
                }
                break;
            case SetVariableStatement set:
                var declared = Variable(batch, set.Variable.Name);
                batch.Variables[set.Variable.Name] = (declared.Type, Convert(Eval(set.Expression, batch, null), declared.Type));
                break;
            case IfStatement test:
                if (Test(test.Predicate, batch, null) == true)
                    Run(test.ThenStatement, batch);
                else if (test.ElseStatement != null)
                    Run(test.ElseStatement, batch);
                break;
            case BeginEndBlockStatement block:
                foreach (var inner in block.StatementList.Statements)
                    Run(inner, batch);
                break;
            case SelectStatement select:
                batch.Results.Add(Select(select.QueryExpression, batch));
                break;
            case InsertStatement insert:
                Insert(insert.InsertSpecification, batch);
                break;
            case UpdateStatement update:
                Update(update.UpdateSpecification, batch);
                break;
            default:
                throw new SqlError(40000, $"Statement not supported: {statement.GetType().Name}");
        }
    }

    /// <summary>
    /// ORDER BY, TOP, DISTINCT and GROUP BY clauses are not read here, so rows come back unsorted
    /// and unfiltered by them.
    /// </summary>
    private ResultSet Select(QueryExpression query, Batch batch)
    {
        if (query is not QuerySpecification select)
            throw new SqlError(40000, $"Query not supported: {query.GetType().Name}");

        var scopes = select.FromClause == null
            ? [new Scope()]
            : Rows(select.FromClause.TableReferences.Single(), batch);
        if (select.WhereClause != null)
            scopes = scopes.Where(scope => Test(select.WhereClause.SearchCondition, batch, scope) == true).ToList();

        var result = new ResultSet();
        if (select.SelectElements.All(e => e is SelectScalarExpression { Expression: FunctionCall f } && f.FunctionName.Value.Equals("COUNT", StringComparison.OrdinalIgnoreCase)))
        {
            result.Columns.AddRange(select.SelectElements.Select(e => ((SelectScalarExpression)e).ColumnName?.Value ?? string.Empty));
            // Each COUNT, whatever its argument, gives the number of matching rows, so
            // COUNT(column) counts NULLs too, unlike SQL Server.
            result.Rows.Add(select.SelectElements.Select(e => (object)scopes.Count).ToArray());
            return result;
        }

        foreach (var element in select.SelectElements)
        {
            if (element is SelectStarExpression)
                result.Columns.AddRange(TablesOf(select.FromClause.TableReferences.Single()).SelectMany(t => t.Columns.Select(c => c.Name)));
            else if (element is SelectScalarExpression scalar)
                result.Columns.Add(scalar.ColumnName?.Value ?? (scalar.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value ?? string.Empty);
            else
                throw new SqlError(40000, $"Select element not supported: {element.GetType().Name}");
        }
        foreach (var scope in scopes)
        {
            var row = new List<object>();
            foreach (var element in select.SelectElements)
            {
                if (element is SelectStarExpression)
                    row.AddRange(scope.SelectMany(s => s.Row));
                else
                    row.Add(Eval(((SelectScalarExpression)element).Expression, batch, scope));
            }
            result.Rows.Add(row.ToArray());
        }
        return result;
    }

    private List<Scope> Rows(TableReference reference, Batch batch)
    {
        switch (reference)
        {
            case NamedTableReference named:
                var table = TableOf(named.SchemaObject);
                var alias = named.Alias?.Value ?? table.Name;
                return table.Rows.Select(row => new Scope { (alias, table, row) }).ToList();
            case QualifiedJoin { QualifiedJoinType: QualifiedJoinType.Inner } qualified:
                var joined = from first in Rows(qualified.FirstTableReference, batch)
                             from second in Rows(qualified.SecondTableReference, batch)
                             let scope = Join(first, second)
                             where Test(qualified.SearchCondition, batch, scope) == true
                             select scope;
                return joined.ToList();
            default:
                throw new SqlError(40000, $"Table reference not supported: {reference.GetType().Name}");
        }
    }

    private IEnumerable<Table> TablesOf(TableReference reference) => reference is QualifiedJoin join
        ? TablesOf(join.FirstTableReference).Concat(TablesOf(join.SecondTableReference))
        : [TableOf(((NamedTableReference)reference).SchemaObject)];

    private static Scope Join(Scope first, Scope second)
    {
        var scope = new Scope();
        scope.AddRange(first);
        scope.AddRange(second);
        return scope;
    }

    private void Insert(InsertSpecification insert, Batch batch)
    {
        var table = TableOf(((NamedTableReference)insert.Target).SchemaObject);
        var columns = insert.Columns.Count == 0
            ? Enumerable.Range(0, table.Columns.Count).ToList()
            : insert.Columns.Select(c => table.IndexOf(c.MultiPartIdentifier.Identifiers.Last().Value)).ToList();
        if (insert.InsertSource is not ValuesInsertSource source)
            throw new SqlError(40000, "INSERT is served with VALUES only.");

        // Rows are added one at a time, so a failing value leaves the rows before it in the table;
        // SQL Server undoes the whole statement.
        foreach (var values in source.RowValues)
        {
            if (values.ColumnValues.Count != columns.Count)
                throw new SqlError(109, "The number of columns in the INSERT statement does not match the number of values in the VALUES clause.");
            // Columns left out of the column list stay NULL; defaults and identity values are not
            // filled in.
            var row = new object[table.Columns.Count];
            for (var i = 0; i < columns.Count; i++)
                row[columns[i]] = Convert(Eval(values.ColumnValues[i], batch, null), table.Columns[columns[i]].Type);
            table.Rows.Add(row);
            batch.RowsAffected = Math.Max(batch.RowsAffected, 0) + 1;
        }
    }

    private void Update(UpdateSpecification update, Batch batch)
    {
        var table = TableOf(((NamedTableReference)update.Target).SchemaObject);
        var sets = update.SetClauses.Cast<AssignmentSetClause>().ToList();
        var indexes = sets.Select(set => table.IndexOf(set.Column.MultiPartIdentifier.Identifiers.Last().Value)).ToList();
        var changed = 0;
        // Rows are changed in place as they are reached, so a failed conversion leaves earlier
        // rows changed, where SQL Server undoes the statement.
        foreach (var row in table.Rows)
        {
            var scope = new Scope { (table.Name, table, row) };
            if (update.WhereClause != null && Test(update.WhereClause.SearchCondition, batch, scope) != true)
                continue;
            var values = sets.Select(set => Eval(set.NewValue, batch, scope)).ToList();
            for (var i = 0; i < sets.Count; i++)
                row[indexes[i]] = Convert(values[i], table.Columns[indexes[i]].Type);
            changed++;
        }
        batch.RowsAffected = Math.Max(batch.RowsAffected, 0) + changed;
    }

    private Table TableOf(SchemaObjectName name)
    {
        // sysdatabases is built fresh on each use with only a name column, listing the four system
        // databases and this one.
        if (name.BaseIdentifier.Value.Equals("sysdatabases", StringComparison.OrdinalIgnoreCase))
        {
            var databases = new Table("sysdatabases");
            databases.Columns.Add(("name", new SqlType("nvarchar", 128)));
            databases.Rows.AddRange(SystemDatabases.Append(Database).Select(d => new object[] { d }));
            return databases;
        }
        return tables.TryGetValue(name.BaseIdentifier.Value, out var table)
            ? table
            : throw new SqlError(208, $"Invalid object name '{name.BaseIdentifier.Value}'.");
    }

    #endregion

    #region Expressions

    private object Eval(ScalarExpression expression, Batch batch, Scope scope)
    {
        switch (expression)
        {
            case NullLiteral:
                return null;
            case IntegerLiteral integer:
                // Integer literals outside the int range become long here; SQL Server types them
                // numeric.
                return long.TryParse(integer.Value, out var big) && big is >= int.MinValue and <= int.MaxValue ? (int)big : (object)big;
            case NumericLiteral or RealLiteral:
                // Decimal literals become double, where SQL Server keeps them numeric with exact
                // digits.
                return double.Parse(((Literal)expression).Value, CultureInfo.InvariantCulture);
            case StringLiteral text:
                return text.Value;
            case VariableReference variable:
                return Variable(batch, variable.Name).Value;
            case ColumnReferenceExpression column:
                return Column(column, scope);
            case ParenthesisExpression parenthesis:
                return Eval(parenthesis.Expression, batch, scope);
            case UnaryExpression { UnaryExpressionType: UnaryExpressionType.Negative } negative:
                return Eval(negative.Expression, batch, scope) switch
                {
                    null => null,
                    int i => -i,
                    long l => -l,
                    var value => -ToDouble(value),
                };
            case ScalarSubquery subquery:
                // Only the first row's first value is taken; SQL Server raises error 512 when such
                // a subquery gives more than one row.
                return Select(subquery.QueryExpression, batch).Rows.FirstOrDefault()?[0];
            case ConvertCall convert:
                return Convert(Eval(convert.Parameter, batch, scope), TypeOf(convert.DataType));
            case CastCall cast:
                return Convert(Eval(cast.Parameter, batch, scope), TypeOf(cast.DataType));
            case FunctionCall call:
                var arguments = call.Parameters.Select(p => Eval(p, batch, scope)).ToList();
                switch (call.FunctionName.Value.ToUpperInvariant())
                {
                    case "REPLACE":
                        return arguments.Any(a => a == null) ? null
                            : Text(arguments[0]).Replace(Text(arguments[1]), Text(arguments[2]), StringComparison.OrdinalIgnoreCase);
                    case "RTRIM":
                        return arguments[0] == null ? null : Text(arguments[0]).TrimEnd(' ');
                    case "GETDATE":
                        return DateTime.Now;
                    case "HAS_DBACCESS":
                        return SystemDatabases.Append(Database).Contains(Text(arguments[0]), StringComparer.OrdinalIgnoreCase) ? 1 : null;
                }
                throw new SqlError(195, $"'{call.FunctionName.Value}' is not a recognized built-in function name.");
            default:
                throw new SqlError(40000, $"Expression not supported: {expression.GetType().Name}");
        }
    }

    private static (SqlType Type, object Value) Variable(Batch batch, string name) =>
        batch.Variables.TryGetValue(name, out var variable)
            ? variable
            : throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");

    private static object Column(ColumnReferenceExpression reference, Scope scope)
    {
        var parts = reference.MultiPartIdentifier.Identifiers.Select(i => i.Value).ToList();
        var name = parts.Last();
        var sources = scope?.Where(s => parts.Count == 1 || s.Alias.Equals(parts[^2], StringComparison.OrdinalIgnoreCase)
                                        || s.Table.Name.Equals(parts[^2], StringComparison.OrdinalIgnoreCase)).ToList() ?? [];
        // For an unqualified name the first table in FROM order that has the column wins; SQL
        // Server rejects such a name as ambiguous.
        foreach (var (_, table, row) in sources)
        {
            var index = table.Columns.FindIndex(c => c.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                return row[index];
        }
        throw new SqlError(207, $"Invalid column name '{string.Join(".", parts)}'.");
    }

    private bool? Test(BooleanExpression expression, Batch batch, Scope scope)
    {
        switch (expression)
        {
            case BooleanComparisonExpression comparison:
                var order = Compare(Eval(comparison.FirstExpression, batch, scope), Eval(comparison.SecondExpression, batch, scope));
                if (order == null)
                    return null;
                return comparison.ComparisonType switch
                {
                    BooleanComparisonType.Equals => order == 0,
                    BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => order != 0,
                    BooleanComparisonType.GreaterThan => order > 0,
                    BooleanComparisonType.GreaterThanOrEqualTo => order >= 0,
                    BooleanComparisonType.LessThan => order < 0,
                    BooleanComparisonType.LessThanOrEqualTo => order <= 0,
                    _ => throw new SqlError(40000, $"Comparison not supported: {comparison.ComparisonType}"),
                };
            case BooleanBinaryExpression binary:
                var first = Test(binary.FirstExpression, batch, scope);
                var second = Test(binary.SecondExpression, batch, scope);
                return binary.BinaryExpressionType == BooleanBinaryExpressionType.And ? first & second : first | second;
            case BooleanParenthesisExpression parenthesis:
                return Test(parenthesis.Expression, batch, scope);
            case InPredicate inList when inList.Subquery == null:
                var value = Eval(inList.Expression, batch, scope);
                var orders = inList.Values.Select(v => Compare(value, Eval(v, batch, scope))).ToList();
                bool? found = orders.Contains(0) ? true : orders.Contains(null) ? null : false;
                return inList.NotDefined ? !found : found;
            default:
                throw new SqlError(40000, $"Condition not supported: {expression.GetType().Name}");
        }
    }

    #endregion

    #region Values

    private static SqlType TypeOf(DataTypeReference type)
    {
        var name = type.Name.BaseIdentifier.Value.ToLowerInvariant();
        // A varchar or nvarchar with no length gets no limit (-1), where SQL Server gives it 1 in
        // a declaration and 30 in CAST or CONVERT.
        var length = type is ParameterizedDataTypeReference { Parameters.Count: > 0 } sized
            ? sized.Parameters[0] is MaxLiteral ? -1 : int.Parse(sized.Parameters[0].Value)
            : name is "char" or "nchar" ? 1 : -1;
        return new SqlType(name, length);
    }

    /// <summary>Strings meeting numbers, uniqueidentifiers or dates are converted first; NULL compares as unknown.</summary>
    private static int? Compare(object first, object second)
    {
        if (first == null || second == null)
            return null;
        if (first is string && second is not string)
            first = Convert(first, TypeLike(second));
        else if (second is string && first is not string)
            second = Convert(second, TypeLike(first));

        return (first, second) switch
        {
            (string a, string b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), CultureInfo.InvariantCulture, CompareOptions.IgnoreCase),
            (Guid a, Guid b) => a.CompareTo(b),
            (DateTime a, DateTime b) => a.CompareTo(b),
            _ => ToDouble(first).CompareTo(ToDouble(second)),
        };
    }

    private static SqlType TypeLike(object value) => new(value switch
    {
        Guid => "uniqueidentifier",
        DateTime => "datetime",
        double or float => "float",
        _ => "bigint",
    }, -1);

    private static double ToDouble(object value) => System.Convert.ToDouble(value, CultureInfo.InvariantCulture);

    private static string Text(object value) => value switch
    {
        string s => s,
        Guid g => g.ToString().ToUpperInvariant(),
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture),
        _ => System.Convert.ToString(value, CultureInfo.InvariantCulture),
    };

    /// <summary>Converts a value to a column's or a variable's type, as SQL Server does on assignment.</summary>
    private static object Convert(object value, SqlType type)
    {
        if (value == null || type == null)
            return value;
        var text = value as string;
        switch (type.Name)
        {
            case "int" or "smallint" or "tinyint" or "bigint":
                long whole;
                if (text != null)
                {
                    if (!long.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                        throw new SqlError(245, $"Conversion failed when converting the nvarchar value '{text}' to data type {type.Name}.");
                }
                else
                    whole = (long)Math.Truncate(ToDouble(value));
                try
                {
                    return type.Name switch
                    {
                        "int" => checked((int)whole),
                        "smallint" => checked((short)whole),
                        "tinyint" => checked((byte)whole),
                        _ => (object)whole,
                    };
                }
                catch (OverflowException)
                {
                    throw new SqlError(220, $"Arithmetic overflow error for data type {type.Name}, value = {whole}.");
                }
            // These are held as double with no rounding to the declared scale, unlike SQL Server's
            // exact decimal and money types.
            case "float" or "real" or "decimal" or "numeric" or "money" or "smallmoney":
                if (text == null)
                    return ToDouble(value);
                return double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
                    ? number
                    : throw new SqlError(8114, $"Error converting data type nvarchar to {type.Name}.");
            case "uniqueidentifier":
                if (text == null)
                    return (Guid)value;
                return Guid.TryParse(text.Trim(), out var guid)
                    ? guid
                    : throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
            case "datetime" or "smalldatetime" or "datetime2" or "date":
                if (text == null)
                    return (DateTime)value;
                return DateTime.TryParse(text.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    ? type.Name == "date" ? date.Date : date
                    : throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
            // Every other type, bit among them, is held as text.
            default:
                var converted = Text(value);
                // Overlong text is cut silently; SQL Server does so for variables but raises a
                // truncation error on INSERT and UPDATE.
                if (type.Length > 0 && converted.Length > type.Length)
                    converted = converted[..type.Length];
                return type.Name is "char" or "nchar" ? converted.PadRight(type.Length) : converted;
        }
    }

    #endregion
}
