// Part of the SQL Server stand-in (not a database server): a T-SQL batch run on SQLite.
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

/// <summary>
/// An error that SQL Server would answer, with its number.
/// </summary>
public sealed class SqlServerError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

/// <summary>
/// Runs a T-SQL batch on a database's SQLite connection statement by statement. DECLARE, SET,
/// SELECT @v = …, IF, BEGIN … END and RETURN are run here, with the variables (and the parameters of
/// an sp_executesql) bound to each statement as parameters (their names compare case-insensitively); table variables become temporary tables
/// for the batch; every other statement is rewritten for SQLite and its rows or row count answered.
/// </summary>
public sealed class Batch(SqliteConnection connection, TdsResponse response, byte doneToken, Dictionary<string, object?> variables)
{
    private const ushort SelectCommand = 0xC1;
    private const ushort InsertCommand = 0xC3;
    private const ushort DeleteCommand = 0xC4;
    private const ushort UpdateCommand = 0xC5;

    private readonly HashSet<string> _tableVariables = new(StringComparer.OrdinalIgnoreCase);
    private string _sql = "";

    public void Run(string sql)
    {
        _sql = sql;
        var script = (TSqlScript)new TSql170Parser(true).Parse(new StringReader(sql), out var errors);
        if (errors.Count > 0) throw new SqlServerError(102, $"Incorrect syntax near line {errors[0].Line}: {errors[0].Message}");

        try
        {
            foreach (var batch in script.Batches)
            {
                if (!batch.Statements.All(Execute)) break;
            }
        }
        finally
        {
            foreach (var table in _tableVariables) Command($"DROP TABLE IF EXISTS temp.{SqlRewriter.TableName(table)}").ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Runs one statement; false when it returns from the batch.
    /// </summary>
    private bool Execute(TSqlStatement statement)
    {
        switch (statement)
        {
            case DeclareVariableStatement declare:
                foreach (var element in declare.Declarations)
                {
                    variables[element.VariableName.Value] = element.Value == null ? null : Evaluate(element.Value);
                }
                return true;
            case DeclareTableVariableStatement table:
                _tableVariables.Add(table.Body.VariableName.Value);
                Command($"CREATE TEMP TABLE {SqlRewriter.TableName(table.Body.VariableName.Value)} ({Rewrite(table.Body.Definition).Text})").ExecuteNonQuery();
                return true;
            case SetVariableStatement set:
                variables[set.Variable.Name] = Evaluate(set.Expression);
                return true;
            case IfStatement condition:
                var branch = Test(condition.Predicate) ? condition.ThenStatement : condition.ElseStatement;
                return branch == null || Execute(branch);
            case BeginEndBlockStatement block:
                return block.StatementList.Statements.All(Execute);
            case ReturnStatement:
                return false;
            case PredicateSetStatement:
                return true;
            default:
                Query(statement);
                return true;
        }
    }

    private void Query(TSqlStatement statement)
    {
        var rewritten = Rewrite(statement);
        using var reader = Command(rewritten).ExecuteReader();
        if (rewritten.Assignments.Count > 0)
        {
            while (reader.Read())
            {
                for (var i = 0; i < rewritten.Assignments.Count; i++) variables[rewritten.Assignments[i]] = reader.IsDBNull(i) ? null : reader.GetValue(i);
            }
        }
        else if (reader.FieldCount > 0)
        {
            var result = ResultSet.Read(reader);
            response.Result(result);
            response.Done(doneToken, TdsResponse.DoneMore | TdsResponse.DoneCount, SelectCommand, result.Rows.Count);
        }
        else
        {
            var command = statement switch
            {
                InsertStatement => InsertCommand,
                UpdateStatement => UpdateCommand,
                DeleteStatement => DeleteCommand,
                _ => (ushort)0
            };
            response.Done(doneToken, command == 0 ? TdsResponse.DoneMore : (ushort)(TdsResponse.DoneMore | TdsResponse.DoneCount), command,
                command == 0 ? 0 : reader.RecordsAffected);
        }
    }

    private object? Evaluate(ScalarExpression expression)
    {
        var value = Command(Rewrite(expression), "SELECT ").ExecuteScalar();
        return value is DBNull ? null : value;
    }

    private bool Test(BooleanExpression predicate)
    {
        var rewritten = Rewrite(predicate);
        return (long)Command(rewritten, "SELECT CASE WHEN ", " THEN 1 ELSE 0 END").ExecuteScalar()! == 1;
    }

    private SqlRewriter Rewrite(TSqlFragment fragment) => SqlRewriter.Rewrite(_sql, fragment, _tableVariables);

    private SqliteCommand Command(SqlRewriter rewritten, string before = "", string after = "")
    {
        var command = Command(before + rewritten.Text + after);
        foreach (var name in rewritten.Variables)
        {
            if (!variables.TryGetValue(name, out var value)) throw new SqlServerError(137, $"Must declare the scalar variable \"{name}\".");
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        }
        return command;
    }

    private SqliteCommand Command(string sql)
    {
        var command = connection.CreateCommand();
        command.CommandText = sql;
        return command;
    }
}
