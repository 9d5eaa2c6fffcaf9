/*
 * Contract for reading the pwp_Pole value of a named own field on a given object type.
 */
using EasyStorage.Integration.Desktop.Worker.Navireo.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.Parameter.OwnField.Db;

public interface INavireoOwnFieldDbService
{
    string GetOwnFiledTypeName(string connectionString, NavireoOwnFiledObjectType objectType, string fieldName);
}
