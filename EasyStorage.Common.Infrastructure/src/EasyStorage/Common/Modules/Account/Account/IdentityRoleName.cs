/*
 * Fixed role name strings, each equal to its constant's name, for use wherever a role is named in
 * code.
 */
namespace EasyStorage.Common.Modules.Account.Account;

public class IdentityRoleName
{
    public const string EasyStorageAdministrator = "EasyStorageAdministrator";
    public const string Administrator = "Administrator";
    public const string Integration = "Integration";
    public const string OperatorBeginner = "OperatorBeginner";
    public const string Operator = "Operator";
    public const string OperatorMaster = "OperatorMaster";
    public const string ExternalApi = "ExternalApi";
    public const string IntegrationAdministrator = "IntegrationAdministrator";
    public const string UserAdministrator = "UserAdministrator";
}
