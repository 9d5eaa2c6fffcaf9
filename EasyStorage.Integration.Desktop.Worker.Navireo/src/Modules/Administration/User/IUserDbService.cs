/*
 * Resolves a user login to an integer user id.
 */
namespace EasyStorage.Integration.Desktop.Worker.Navireo.Modules.Administration.User
{
    public interface IUserDbService
    {
        int GetUserId(string connectionString, string userLogin);
    }
}
