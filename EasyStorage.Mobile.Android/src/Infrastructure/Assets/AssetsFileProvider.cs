/*
 * Lets configuration loading read its files from the app's packaged assets by delegating to the
 * asset service.
 */
using EasyStorage.Common.Infrastructure.Configuration;
using EasyStorage.Mobile.Core.Infrastructure.Assets;

namespace EasyStorage.Mobile.Android.Infrastructure.Assets
{
    public class AssetsFileProvider : IConfigurationFileProvider
    {
        private readonly IAssetService _assetService;
        
        public AssetsFileProvider(IAssetService assetService)
        {
            _assetService = assetService;
        }

        public bool Exists(string path)
        {
            // Lists all root assets on every call and matches the exact name, so a path with a
            // folder part is never found.
            return _assetService.GetAll().Contains(path);
        }

        public string GetContent(string path)
        {
            return _assetService.GetContent(path);
        }

        public bool IsVirtualFilesystem()
        {
            // Assets live inside the app package, not on a real file system, hence true.
            return true;
        }
    }
}
