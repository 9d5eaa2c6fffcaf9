/*
 * Finds which of the eight product parameter name slots in tw_Parametr holds a given label and
 * turns that slot into the matching tw_Pole column name. The query yields the slot's column name,
 * and the C# part maps its trailing digit onto the tw_Pole prefix.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

using Dapper;
using Microsoft.Data.SqlClient;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField.Product
{
    public class SubiektProductOwnFieldDbService : ISubiektProductOwnFieldDbService
    {
        public string GetProductOwnFieldTypeName(string connectionString, string fieldName)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();

                // CROSS APPLY turns each row's eight twp_NazwaN columns into (column name, trimmed
                // label) pairs, so one where clause searches every slot; only the stored labels
                // are trimmed, not fieldName.
                var result = connection.QueryFirstOrDefault<string>(@"
                                        select top 1 foundColumnName
                                        FROM [dbo].[tw_Parametr] 
                                        CROSS APPLY (VALUES 
                                            ('twp_Nazwa1', LTRIM(RTRIM(twp_Nazwa1))),
                                            ('twp_Nazwa2', LTRIM(RTRIM(twp_Nazwa2))),
                                            ('twp_Nazwa3', LTRIM(RTRIM(twp_Nazwa3))),
                                            ('twp_Nazwa4', LTRIM(RTRIM(twp_Nazwa4))),
                                            ('twp_Nazwa5', LTRIM(RTRIM(twp_Nazwa5))),
                                            ('twp_Nazwa6', LTRIM(RTRIM(twp_Nazwa6))),
                                            ('twp_Nazwa7', LTRIM(RTRIM(twp_Nazwa7))),
                                            ('twp_Nazwa8', LTRIM(RTRIM(twp_Nazwa8)))
                                        ) ca (foundColumnName, columnNameToFind)
                                        where columnNameToFind = @fieldName",
                    new
                    {
                        fieldName = fieldName
                    });

                if (!string.IsNullOrEmpty(result))
                {
                    // Every slot name ends in a single digit from 1 to 8, so 'twp_Nazwa3' gives 3
                    // and the method returns 'tw_Pole3'.
                    var lastChar = result.Last();
                    var parsedLast = int.Parse(lastChar.ToString());
                    return $"tw_Pole{parsedLast}";
                }

                // Reached when no slot holds the label.
                return null!;
            }
        }
    }
}
