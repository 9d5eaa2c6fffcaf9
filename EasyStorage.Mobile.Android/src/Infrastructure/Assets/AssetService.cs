/*
 * Reads the app's bundled Android assets through the MvvmCross Android globals. It can list the
 * names at the asset root or return one asset's whole text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyStorage.Mobile.Core.Infrastructure.Assets;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Assets
{
    public class AssetService : IAssetService
    {
        private readonly IMvxAndroidGlobals _androidGlobals;

        public AssetService(IMvxAndroidGlobals androidGlobals)
        {
            _androidGlobals = androidGlobals;
        }

        public List<string> GetAll()
        {
            // Any link in this chain may be null. List("") covers only the asset root, so files
            // inside asset subfolders are not named.
            var result = _androidGlobals.ApplicationContext?.Assets?.List("")?.ToList();
            
            // Falls back to an empty list so callers never receive null.
            return result ?? new List<string>();
        }

        public string? GetContent(string name)
        {
            using var stream = _androidGlobals.ApplicationContext.Assets?.Open(name);
            // Returns null when no asset manager is available.
            if (stream is not null)
            {
                using var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }

            return null;
        }
    }
}
