/*
 * Adds one attribute row to a document in the [CDN].[Atrybuty] table. The public method builds the
 * INSERT text with GetInsertAttributeSql, runs it on a new connection, and turns the row count or
 * any exception into an AddDocumentAttributeResult instead of throwing.
 */
using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Document;

public class DocumentAttributeService : IDocumentAttributeService
{
    public AddDocumentAttributeResult AddDocumentAttribute(string connectionString, int docType, int docId, int companyId, int attributeId, string attributeValue)
    {
        try
        {
            using var connection = new SqlConnection(connectionString);
            var insertAttributeSql = GetInsertAttributeSql(docType, docId, companyId, attributeId, attributeValue);
            var affectedRows = connection.Execute(insertAttributeSql);
            // Zero affected rows counts as a failure with an explanatory message. Success carries
            // a null message.
            return new AddDocumentAttributeResult(affectedRows > 0, affectedRows == 0 ? "Attribute has not been added but no error has occurred" : null);
        }
        catch (Exception ex)
        {
            // Every exception is caught here, including connection and SQL errors, and its message
            // is passed back.
            return new AddDocumentAttributeResult(false, ex.Message);
        }
    }

    public string GetInsertAttributeSql(int docType, int docId, int companyId, int attributeId, string attributeValue)
    {
        // Doubling single quotes keeps the value inside its SQL string literal. For example,
        // O'Neil becomes 'O''Neil'. A null value interpolates as nothing, which stores an empty
        // string.
        var escapedAttributeValue = attributeValue?.Replace("'", "''");
        // Values are written into the text, not passed as parameters. Their order differs from the
        // method's arguments: companyId fills Atr_ObiFirma before docId fills Atr_ObiNumer. Line
        // and sub-line are 0 and Atr_Pozycja is 1. The GUID and timestamp are made on the server.
        return /*lang=sql*/ $@"
                            insert into [CDN].[Atrybuty] ([Atr_ObiTyp]
                              ,[Atr_ObiFirma]
                              ,[Atr_ObiNumer]
                              ,[Atr_ObiLp]
                              ,[Atr_ObiSubLp]
                              ,[Atr_AtkId]
                              ,[Atr_Wartosc]
                              ,[Atr_AtrTyp]
                              ,[Atr_AtrFirma]
                              ,[Atr_AtrNumer]
                              ,[Atr_AtrLp]
                              ,[Atr_AtrSubLp]
                              ,[Atr_OptimaId]
                              ,[Atr_Grupujacy]
                              ,[Atr_Pozycja]
                              ,[Atr_GUID]
                              ,[Atr_LastMod])
                            values({docType}, {companyId}, {docId}, 0, 0, {attributeId}, '{escapedAttributeValue}', 0, 0, 0, 0, 0, 0, 0, 1, NEWID(), (select [CDN].[DateToTS](getdate())))
";
    }
}
