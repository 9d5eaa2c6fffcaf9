/*
 * Contract for finding the column that stores a named own field for a given object type.
 */
using EasyStorage.Integration.Desktop.Worker.Subiekt.Infrastructure.Enums;

namespace EasyStorage.Integration.Desktop.Worker.Subiekt.Modules.Administration.Parameter.OwnField;

public interface ISubiektOwnFieldDbService
{
	string GetOwnFiledTypeName(string connectionString, SubiektOwnFiledObjectType objectType, string fieldName);
}
