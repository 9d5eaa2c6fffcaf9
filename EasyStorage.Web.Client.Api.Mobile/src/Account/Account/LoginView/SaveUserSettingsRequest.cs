/*
 * Saves a user's receive zone id and control zone id, both nullable, through the mobile API. All
 * values are set once in the constructor and are read-only after that.
 */
using EasyStorage.Common.Infrastructure.Api;
using System;

namespace EasyStorage.Web.Client.Api.Mobile.Modules.Account.Account.LoginView
{
    public class SaveUserSettingsRequest : EasyStorageApiRequest<SaveUserMobileSettingsResponse>
    {
        public Guid UserId { get; }
        public int? ReceiveZoneId { get; }
        public int? ControlZoneId { get; }

        public SaveUserSettingsRequest(Guid userId, int? receiveZoneId, int? controlZoneId)
        {
            UserId = userId;
            ReceiveZoneId = receiveZoneId;
            ControlZoneId = controlZoneId;
        }
    }
}
