/*
 * Settings kept across app restarts: the API address, the screen orientation stored as one of the
 * nested string constants, and the control popup duration.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Settings
{
    public class PersistentSettingsModel
    {
        public string ApiUrl { get; set; }
        public string SelectedScreenOrientation { get; set; }
        public int ControlPopupDuration { get; set; }

        /// <summary>
        /// Allowed orientation values; GetSettings returns Portrait when nothing is stored.
        /// </summary>
        public static class SelectedScreenOrientationType
        {
            public const string Portrait = "Portrait";
            public const string ReversePortrait = "ReversePortrait";
            public const string Landscape = "Landscape";
            public const string ReverseLandscape = "ReverseLandscape";
        }
    }
}
