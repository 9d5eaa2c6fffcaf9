/*
 * URL helpers built on Flurl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flurl;

#nullable enable
namespace EasyStorage.Common.Infrastructure.Url;

public static class UriExtensions
{
    public static Uri CombineIntoUri(this IEnumerable<string> paths)
    {
        // Flurl joins the segments with single slashes, and the result must be absolute, or the
        // Uri constructor throws.
        return new Uri(Flurl.Url.Combine(paths.ToArray()));
    }

    public static Uri RemovePathAndQuery(this Uri uri)
    {
        return uri.RemovePath().RemoveQuery().ToUri();
    }
}
