/*
 * Looks up numeric IDs in the XL attribute dictionary tables: an attribute class found by name
 * among those linked to an entity type, and one predefined value of such a class found by its
 * text. Each call opens and disposes its own connection, and neither depends on the other.
 */
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;

public class XLESActionDictionaryService
{
    public int GetAttributeId(string connectionString, string attributeName, XlEntityTypeEnum entityType)
    {
        // Dapper sends the enum as its underlying integer to match AtO_GIDTyp.
        // QueryFirstOrDefault<int> yields 0 when no row matches, so callers must treat 0 as "not
        // found". With several matches, the first row is taken, and no ORDER BY fixes which one.
        using (var connection = new SqlConnection(connectionString))
            return connection.QueryFirstOrDefault<int>($@"
                                            select AtK_ID
                                            from [CDN].[AtrybutyKlasy]
                                            join [CDN].[AtrybutyObiekty] on AtO_AtKId = AtK_ID
                                            where AtO_GIDTyp = @entityType and [AtK_Nazwa] = @attributeName"
            , new { entityType, attributeName });
    }

    public int GetAttributeValueId(string connectionString, string attributeName, string attributeValue, XlEntityTypeEnum entityType)
    {
        // This uses the same class filter as GetAttributeId plus an exact text match on
        // AtW_Wartosc. It returns 0 when the class or the value is missing.
        using (var connection = new SqlConnection(connectionString))
            return connection.QueryFirstOrDefault<int>($@"
                                            select AtW_ID
                                            from [CDN].[AtrybutyKlasy]
                                            join [CDN].[AtrybutyObiekty] on AtO_AtKId = AtK_ID
                                            join [CDN].[AtrybutyWartosci] on AtW_AtkId = AtK_ID
                                            where AtO_GIDTyp = @entityType and [AtK_Nazwa] = @attributeName and AtW_Wartosc = @attributeValue"
            , new { entityType, attributeName, attributeValue });
    }
}
