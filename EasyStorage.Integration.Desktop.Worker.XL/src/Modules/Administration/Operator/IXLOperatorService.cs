/*
 * Contract for looking up an operator's main company id by login.
 */
namespace EasyStorage.Integration.Desktop.Worker.XL.Modules.Administration.Operator;

public interface IXLOperatorService
{
    int GetOperatorMainCompanyId(string connectionString, string operatorLogin);
}
