// Part of the SQL Server stand-in (not a database server): T-SQL rewritten into SQLite's SQL.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

/// <summary>
/// Rewrites one parsed T-SQL statement, expression or predicate into the SQL that SQLite runs, by
/// edits of its text: schema prefixes and table hints dropped, TOP and OFFSET … FETCH turned into
/// LIMIT and OFFSET, + between strings into ||, N'…' into '…', (MAX) types into TEXT, the T-SQL
/// functions that SQLite names otherwise renamed, table variables into their temporary tables and
/// SELECT @v = … into a plain SELECT whose columns the batch assigns.
/// </summary>
public sealed class SqlRewriter : TSqlFragmentVisitor
{
    private static readonly Dictionary<string, string> FunctionNames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["ISNULL"] = "ifnull",
        ["SCOPE_IDENTITY"] = "last_insert_rowid"
    };

    private readonly string _sql;
    private readonly ISet<string> _tableVariables;
    private readonly List<(int Start, int Length, string Text)> _edits = [];

    private SqlRewriter(string sql, ISet<string> tableVariables)
    {
        _sql = sql;
        _tableVariables = tableVariables;
    }

    /// <summary>
    /// The scalar variables that the fragment reads, as it spells them.
    /// </summary>
    public HashSet<string> Variables { get; } = [];

    /// <summary>
    /// The variables of a SELECT @v = …, in the order of its columns.
    /// </summary>
    public List<string> Assignments { get; } = [];

    public string Text { get; private set; } = "";

    public static SqlRewriter Rewrite(string sql, TSqlFragment fragment, ISet<string> tableVariables)
    {
        var rewriter = new SqlRewriter(sql, tableVariables);
        fragment.Accept(rewriter);
        var text = new StringBuilder(sql.Substring(fragment.StartOffset, fragment.FragmentLength));
        foreach (var (start, length, replacement) in rewriter._edits.OrderByDescending(e => e.Start))
        {
            text.Remove(start - fragment.StartOffset, length).Insert(start - fragment.StartOffset, replacement);
        }
        // ScriptDom's EXISTS predicate begins at its subquery: the keyword is put back in front.
        rewriter.Text = (fragment is ExistsPredicate ? "EXISTS " : "") + text;
        return rewriter;
    }

    public static string TableName(string variable) => "tv_" + variable.TrimStart('@');

    public override void ExplicitVisit(SchemaObjectName node)
    {
        if (node.SchemaIdentifier != null && node.BaseIdentifier != null) Delete(node.SchemaIdentifier.StartOffset, node.BaseIdentifier.StartOffset);
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(FunctionCall node)
    {
        if (node.CallTarget != null) Delete(node.CallTarget.StartOffset, node.FunctionName.StartOffset);
        if (FunctionNames.TryGetValue(node.FunctionName.Value, out var name)) Replace(node.FunctionName, name);
        if (node.FunctionName.Value.Equals("DATEDIFF", StringComparison.OrdinalIgnoreCase) && node.Parameters.Count > 0)
        {
            Replace(node.Parameters[0], $"'{Source(node.Parameters[0])}'");
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(NamedTableReference node)
    {
        if (node.TableHints.Count > 0)
        {
            var last = (TSqlFragment?)node.Alias ?? node.SchemaObject;
            Delete(last.StartOffset + last.FragmentLength, node.StartOffset + node.FragmentLength);
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(QuerySpecification node)
    {
        var end = node.StartOffset + node.FragmentLength;
        if (node.TopRowFilter != null)
        {
            Replace(node.TopRowFilter, "");
            _edits.Add((end, 0, $" LIMIT {Source(node.TopRowFilter.Expression)}"));
        }
        if (node.OffsetClause != null)
        {
            var fetch = node.OffsetClause.FetchExpression == null ? "-1" : Source(node.OffsetClause.FetchExpression);
            Replace(node.OffsetClause, $"LIMIT {fetch} OFFSET {Source(node.OffsetClause.OffsetExpression)}");
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(BinaryExpression node)
    {
        if (node.BinaryExpressionType == BinaryExpressionType.Add && IsText(node))
        {
            var operatorAt = _sql.IndexOf('+', node.FirstExpression.StartOffset + node.FirstExpression.FragmentLength);
            _edits.Add((operatorAt, 1, "||"));
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(StringLiteral node)
    {
        if (node.IsNational) Delete(node.StartOffset, node.StartOffset + 1);
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(SqlDataTypeReference node)
    {
        if (node.Parameters.Any(p => p is MaxLiteral)) Replace(node, "TEXT");
        else base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(VariableReference node)
    {
        if (_tableVariables.Contains(node.Name)) Replace(node, TableName(node.Name));
        else Variables.Add(node.Name);
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(SelectSetVariable node)
    {
        Delete(node.StartOffset, node.Expression.StartOffset);
        Assignments.Add(node.Variable.Name);
        node.Expression.Accept(this);
    }

    private static bool IsText(ScalarExpression expression) => expression switch
    {
        StringLiteral => true,
        BinaryExpression { BinaryExpressionType: BinaryExpressionType.Add } binary => IsText(binary.FirstExpression) || IsText(binary.SecondExpression),
        ParenthesisExpression parenthesis => IsText(parenthesis.Expression),
        CastCall cast => cast.DataType.Name.BaseIdentifier.Value.Contains("char", StringComparison.OrdinalIgnoreCase),
        _ => false
    };

    private string Source(TSqlFragment fragment) => _sql.Substring(fragment.StartOffset, fragment.FragmentLength);

    private void Replace(TSqlFragment fragment, string text) => _edits.Add((fragment.StartOffset, fragment.FragmentLength, text));

    private void Delete(int start, int end) => _edits.Add((start, end - start, ""));
}
