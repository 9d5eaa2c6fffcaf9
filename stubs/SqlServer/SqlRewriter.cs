// Part of the SQL Server stand-in (not a database server): T-SQL rewritten into SQLite's SQL.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServer;

/// <summary>
/// Rewrites one parsed T-SQL statement, expression or predicate into the SQL that SQLite runs, by
/// edits of its text: schema prefixes and table hints dropped, TOP and OFFSET … FETCH turned into
/// LIMIT and OFFSET, + between strings into ||, N'…' into '…', (MAX) types into TEXT, the T-SQL
/// functions that SQLite names otherwise renamed, table variables into their temporary tables,
/// SELECT @v = … into a plain SELECT whose columns the batch assigns, and CROSS APPLY (VALUES …),
/// whose rows read the tables before it (SQLite has no lateral join), into a CROSS JOIN on the rows'
/// numbers, each of its columns read as a CASE on that number.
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
    private readonly Dictionary<string, (string Alias, string Text)> _appliedColumns = new(StringComparer.OrdinalIgnoreCase);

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
        var applies = node.FromClause?.TableReferences.SelectMany(CrossApplies).ToList() ?? [];
        foreach (var apply in applies)
        {
            var values = (InlineDerivedTable)apply.SecondTableReference;
            var alias = values.Alias.Value;
            for (var column = 0; column < values.Columns.Count; column++)
            {
                var cases = values.RowValues.Select((row, number) => $"WHEN {number + 1} THEN {Rewrite(row.ColumnValues[column])}");
                _appliedColumns[values.Columns[column].Value] = (alias, $"(CASE {alias}.column1 {string.Join(" ", cases)} END)");
            }
            var firstEnd = apply.FirstTableReference.StartOffset + apply.FirstTableReference.FragmentLength;
            var numbers = string.Join(", ", values.RowValues.Select((_, number) => $"({number + 1})"));
            Delete(firstEnd, apply.StartOffset + apply.FragmentLength);
            _edits.Add((firstEnd, 0, $" CROSS JOIN (VALUES {numbers}) {alias}"));
        }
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
        foreach (var column in applies.SelectMany(apply => ((InlineDerivedTable)apply.SecondTableReference).Columns)) _appliedColumns.Remove(column.Value);
    }

    public override void ExplicitVisit(UnqualifiedJoin node)
    {
        if (node is { UnqualifiedJoinType: UnqualifiedJoinType.CrossApply, SecondTableReference: InlineDerivedTable }) node.FirstTableReference.Accept(this);
        else base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(SelectScalarExpression node)
    {
        if (node.ColumnName == null && AppliedColumn(node.Expression) != null)
        {
            _edits.Add((node.StartOffset + node.FragmentLength, 0, $" AS {((ColumnReferenceExpression)node.Expression).MultiPartIdentifier.Identifiers[^1].Value}"));
        }
        base.ExplicitVisit(node);
    }

    public override void ExplicitVisit(ColumnReferenceExpression node)
    {
        if (AppliedColumn(node) is { } text) Replace(node, text);
        else base.ExplicitVisit(node);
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

    /// <summary>
    /// The CROSS APPLY (VALUES …) alias (columns) joins of a FROM clause's table reference.
    /// </summary>
    private static IEnumerable<UnqualifiedJoin> CrossApplies(TableReference reference) => reference switch
    {
        UnqualifiedJoin { UnqualifiedJoinType: UnqualifiedJoinType.CrossApply, SecondTableReference: InlineDerivedTable } apply =>
            CrossApplies(apply.FirstTableReference).Append(apply),
        JoinTableReference join => CrossApplies(join.FirstTableReference).Concat(CrossApplies(join.SecondTableReference)),
        _ => []
    };

    /// <summary>
    /// The CASE that a column of a CROSS APPLY (VALUES …) reads as, or null for any other expression.
    /// </summary>
    private string? AppliedColumn(ScalarExpression expression)
    {
        if (expression is not ColumnReferenceExpression { MultiPartIdentifier.Identifiers: var names } || names.Count is 0 or > 2) return null;

        return _appliedColumns.TryGetValue(names[^1].Value, out var applied) && (names.Count == 1 || names[0].Value.Equals(applied.Alias, StringComparison.OrdinalIgnoreCase))
            ? applied.Text
            : null;
    }

    private string Rewrite(TSqlFragment fragment)
    {
        var rewritten = Rewrite(_sql, fragment, _tableVariables);
        Variables.UnionWith(rewritten.Variables);
        return rewritten.Text;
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
