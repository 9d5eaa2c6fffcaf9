/*
 * Disposes an object only when the reference is non-null.
 */
using System;

namespace EasyStorage.Mobile.Core.Infrastructure.Extensions
{
    public static class ObjectExtensions
    {
        public static void DisposeIfNotNull(this IDisposable? obj)
        {
            if(obj != null)
            {
                obj.Dispose();
            }
        }
    }
}
