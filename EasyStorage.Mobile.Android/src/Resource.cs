/*
 * Declares the app's Resource class, which inherits the generated resource ID constants.
 */
using _Microsoft.Android.Resource.Designer;

namespace EasyStorage.Mobile.Android
{
    public class Resource : ResourceConstant
    {
        
    }
}
