/*
 * Reads and writes document attributes directly in the XL SQL database through Dapper, each method
 * opening its own connection from the given connection string. Two lookups resolve an attribute
 * definition id from its name and the entity type cast to its integer GID type. Two writers store
 * values on a document: a single value is upserted into the attribute table, while a list keeps
 * one header row there and rewrites its history rows. The writers catch every exception and report
 * it in an AddDocumentAttributeResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dapper;
using EasyStorage.Integration.Desktop.Worker.XL.Infrastructure.Enum;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Dictionary.ES.Services;

public class XLAttributeService
{
    /// <summary>
    ///     * get attribute definition id by its name for the entity type
    /// </summary>
    /// <param name="connectionString">Database connection string</param>
    /// <param name="attributeName">Attribute name</param>
    /// <param name="entityType">Entity Type</param>
    /// <returns>Attribute Id</returns>
    public int GetAttributeDefinitionId(string connectionString, string attributeName, XlEntityTypeEnum entityType)
    {
        using SqlConnection connection = new(connectionString);
        // QueryFirstOrDefault yields 0 when no definition bound to this entity type has the name,
        // so callers must treat 0 as not found; with several matches the first row is taken, and
        // no ORDER BY fixes which.
        int attrDefId = connection.QueryFirstOrDefault<int>(@"
                                            select AtK_ID
                                            from [CDN].[AtrybutyKlasy]
                                            join [CDN].[AtrybutyObiekty] on AtO_AtKId = AtK_ID
                                            where AtO_GIDTyp = @entityType and [AtK_Nazwa] = @attributeName",
            new
            {
                entityType = (int)entityType,
                attributeName = attributeName,
            });
        return attrDefId;
    }


    /// <summary>
    /// Returns the definition id AtK_ID, not an id of the value row; it is non-zero only when the
    /// named definition is bound to the entity type and lists attributeValue among its values.
    /// </summary>
    public int GetAttributeDefinitionDictionaryValueIdByValue(string connectionString, string attributeName, string attributeValue, XlEntityTypeEnum entityType)
    {
        using SqlConnection connection = new(connectionString);
        int attrDefId = connection.QueryFirstOrDefault<int>(@"
                                            select AtK_ID
                                            from [CDN].[AtrybutyKlasy]
                                            join [CDN].[AtrybutyObiekty] on AtO_AtKId = AtK_ID
                                            join [CDN].[AtrybutyWartosci] on AtW_AtkId = AtK_ID
                                            where AtO_GIDTyp = @entityType and [AtK_Nazwa] = @attributeName and AtW_Wartosc = @attributeValue",
            new
            {
                entityType = (int)entityType,
                attributeName = attributeName,
                attributeValue = attributeValue
            });
        return attrDefId;
    }

    /// <summary>
    /// Sends one batch: if a row for this document type, id and attribute exists its value is
    /// updated, otherwise the insert from GetInsertAttributeSql runs. The check and update use SQL
    /// parameters while the insert carries literals, so both paths must get the same arguments.
    /// </summary>
    public async Task<AddDocumentAttributeResult> SetAttributeValueOnDocument(string connectionString, int docType, int docId, int companyId, int attributeId, string attributeValue)
    {
        try
        {
            await using var connection = new SqlConnection(connectionString);
            var affectedRows =
            await connection.ExecuteAsync(@"
                    if exists (select 1 from [CDN].[Atrybuty] where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @attributeId)
                    begin
                            update [CDN].[Atrybuty]
                            set [Atr_Wartosc] = @attributeValue
                            where [Atr_ObiNumer] = @docId and Atr_ObiTyp = @docType and [Atr_AtkId] = @attributeId
                    end
                    else
                    begin " + GetInsertAttributeSql(docType, docId, companyId, attributeId, attributeValue) + @"
                    end
                ",
                new
                {
                    docId = docId,
                    docType = docType,
                    attributeId = attributeId,
                    attributeValue,
                });
            // An update of one existing row or a fresh insert counts 1 and gives Success true; 0
            // rows gives false with a message but no exception.
            return new AddDocumentAttributeResult(affectedRows > 0, affectedRows == 0 ? "Attribute has not been added but no error has occurred" : null);
        }
        catch (Exception ex)
        {
            // Connection and SQL failures alike end up here, so callers must check Success rather
            // than catch.
            return new AddDocumentAttributeResult(false, ex.Message);
        }
    }

    public async Task<AddDocumentAttributeResult> SetAttributeListValueOnDocument(string connectionString, int docType, int docId, int companyId, int attributeId, List<string> attributeValues)
    {
        try
        {
            // A newly created header row gets a placeholder value with a seconds timestamp; an
            // existing header is reused unchanged, so only the history rows hold the list.
            await using var connection = new SqlConnection(connectionString);
            //based on \OPTIMA\Sources\PLATFORM\Utils\Biblioteka\Generate_Atrybut_List.sql
            string insertBaseSql = @"

declare @atrid int

if not exists(select Atr_Id from [CDN].[Atrybuty] where Atr_ObiNumer = @docId and Atr_ObiTyp = @docType and Atr_ObiLp = 0 and Atr_ObiSubLp = 0 and Atr_AtkId = @attributeId)
begin
  declare @ts int,@value varchar(100)

  set @ts = datediff(s,'19900101',getdate())

  set @value = '<...>  time:' + cast(@ts as varchar(30))

  insert into [CDN].[Atrybuty]
    (Atr_ObiTyp
    ,Atr_ObiFirma
    ,Atr_ObiNumer
    ,Atr_ObiLp
    ,Atr_ObiSubLp
    ,Atr_AtkId
    ,Atr_Wartosc
    ,Atr_AtrTyp
    ,Atr_AtrFirma
    ,Atr_AtrNumer
    ,Atr_AtrLp
    ,Atr_AtrSubLp
    ,Atr_OptimaId)
 values
    (@docType
           , @companyId
           , @docId
           , 0
           , 0
           , @attributeId
           , @value
           , 0
           , 0
           , 0
           , 0
           , 0
           , 0)
  select @atrid = SCOPE_IDENTITY()
end
else
begin
    select @atrid = atr_id
    from [CDN].[Atrybuty]
    where Atr_ObiNumer = @docId and Atr_ObiTyp = @docType and Atr_ObiLp = 0 and Atr_ObiSubLp = 0 and Atr_AtkId = @attributeId
end;

";

            // Only rows whose AtH_OpeFirma equals companyId are deleted, the same value the
            // inserts below write into that column.
            string deteleExistingHistSql = @"

delete from [CDN].[AtrybutyHist] where AtH_Id = @atrid and AtH_ObiTyp = @docType and  AtH_ObiNumer = @docId and Ath_OpeFirma = @companyId;

";
            // With an empty list nothing is appended, so the batch only ensures the header row and
            // clears its history.
            StringBuilder insertAtrListSql = new StringBuilder();
            //the index lisc here is a bit counterintuitive
            int sqlParamIndex = 1;
            int valIndex = 0;
            var sqlParams = new DynamicParameters(new
            {
                companyId,
                docId,
                attributeId,
                docType
            });
            foreach (string attributeValue in attributeValues)
            {
                // For values A and B, val0 is A with order0 1 and val1 is B with order1 2; each
                // order value fills both AtH_TimeStamp and AtH_TimeStampDo.
                string param = $"val{valIndex}";
                string param2 = $"order{valIndex}";
                insertAtrListSql.Append($@"

insert into [CDN].[AtrybutyHist]
  ([AtH_Id]
  ,[AtH_ObiTyp]
  ,[AtH_ObiFirma]
  ,[AtH_ObiNumer]
  ,[AtH_ObiLp]
  ,[AtH_ObiSubLp]
  ,[AtH_AtkId]
  ,[AtH_Wartosc]
  ,[AtH_AtrTyp]
  ,[AtH_AtrFirma]
  ,[AtH_AtrNumer]
  ,[AtH_AtrLp]
  ,[AtH_AtrSubLp]
  ,[AtH_TimeStamp]
  ,[AtH_OpeTyp]
  ,[AtH_OpeFirma]
  ,[AtH_OpeNumer]
  ,[AtH_OpeLp]
  ,[AtH_TimeStampDo])
values
  (@atrid
   , @docType
   , @companyId
   , @docId
   , 0
   , 0
   , @attributeId
   , @{param}
   , 0
   , @companyId
   , 0
   , 0
   , 0
   , @{param2}
   , 128
   , @companyId
   , 1
   , 0
   , @{param2});

");
                sqlParams.Add(param, attributeValue, System.Data.DbType.String, null);
                sqlParams.Add(param2, sqlParamIndex, System.Data.DbType.Int32, null);
                sqlParamIndex++;
                valIndex++;
            }

            // The count sums every insert and delete in the batch: A and B on a new header with no
            // old history give 1 plus 0 plus 2, that is 3.
            int affectedRows =
            await connection.ExecuteAsync(insertBaseSql + deteleExistingHistSql + insertAtrListSql,
                sqlParams);
            return new AddDocumentAttributeResult(affectedRows > 0, affectedRows == 0 ? "Attribute has not been added but no error has occurred" : null);
        }
        catch (Exception ex)
        {
            return new AddDocumentAttributeResult(false, ex.Message);
        }
    }

    /// <summary>
    /// Single quotes are doubled so the value stays one SQL literal, ab'c becoming ab''c; a null
    /// value interpolates as nothing and is stored as an empty string. The row gets Atr_Pozycja 1,
    /// a NEWID() GUID and Atr_LastMod from CDN.DateToTS of the server time.
    /// </summary>
    public string GetInsertAttributeSql(int docType, int docId, int companyId, int attributeId, string attributeValue)
    {
        string escapedAttributeValue = attributeValue?.Replace("'", "''");
        string insertSql = $@"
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
        return insertSql;
    }
}

/// <summary>
/// Success tells whether any row changed; Message holds the exception or no-rows text, or null on
/// success.
/// </summary>
public class AddDocumentAttributeResult
{
    public bool Success { get; }
    public string Message { get; }

    public AddDocumentAttributeResult(bool success, string message)
    {
        Success = success;
        Message = message;
    }
}
