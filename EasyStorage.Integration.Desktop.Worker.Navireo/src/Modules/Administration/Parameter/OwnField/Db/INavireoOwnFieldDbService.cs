/*
 * Finds a custom field's pwp_Pole value by object type and field name, or null when none matches.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db
{
    public interface INavireoOwnFieldDbService
    {
        string GetOwnFiledTypeName(string connectionString, NavireoOwnFiledObjectType objectType, string fieldName);
    }
}
