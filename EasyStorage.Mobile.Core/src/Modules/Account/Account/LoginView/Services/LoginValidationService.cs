/*
 * Turns a LoginResult into a pass or fail answer and tells the user why a login was refused.
 * ValidateUserLogin passes only UserLoggedIn. For the three refusal results it posts a localized
 * message, looked up by resource key, through the notification service and returns false.
 */
using System.Security.Cryptography;
using System.Text;
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Mobile.Core.Infrastructure.AdminSso;
using EasyStorage.Mobile.Core.Infrastructure.Localization;
using EasyStorage.Mobile.Core.Infrastructure.Notification;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;
using EasyStorage.Mobile.Core.Models.Settings;
using EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView;
using static EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services.UserLoginService;

namespace EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services
{
    public class LoginValidationService
    {
        INotificationService _notificationService;
        ILocalizationService _localizationService;

        public LoginValidationService(INotificationService notificationService, ILocalizationService localizationService)
        {
            _notificationService = notificationService;
            _localizationService = localizationService;
        }
        /// <summary>
        /// The checks are separate ifs, but each compares the same value for equality, so at most
        /// one branch runs. Any LoginResult value not listed here returns false with no
        /// notification, and LoginViewModel then logs the user out without a message.
        /// </summary>
        public bool ValidateUserLogin(LoginResult result)
        {
            // Starting from false makes every unlisted result count as a failure.
            bool success = false; 
            if (result == LoginResult.UserLoggedIn)
            {
                success = true;
            }
            if (result == LoginResult.IsNotAllowed)
            {
                _notificationService.Notify(_localizationService.GetString("login_user_doesnt_have_accepted_legal_documents"));
                success = false;
            }
            if (result == LoginResult.UserDoesntHaveOperatorRole)
            {
                _notificationService.Notify(_localizationService.GetString("login_user_doesnt_have_operator_role"));
                success = false;
            }
            if (result == LoginResult.InvalidUserNameOrPassword)
            {
                _notificationService.Notify(_localizationService.GetString("login_invalidusernameorpassword"));
                success = false;
            }

            return success;
        }
    }
}
