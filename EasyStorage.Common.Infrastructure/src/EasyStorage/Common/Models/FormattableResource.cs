/*
 * Carries a resource key, its source and optional string metadata, to be resolved and formatted
 * later.
 */
using System.Collections.Generic;

namespace EasyStorage.Common.Models;

public class FormattableResource
{
    public FormattableResource(string resourceKey, string resourceSource,
        Dictionary<string, string>? resourceMetadata = null)
    {
        ResourceKey = resourceKey;
        ResourceSource = resourceSource;
        ResourceMetadata = resourceMetadata;
    }

    public string ResourceKey { get; }

    public string ResourceSource { get; }

    /// <summary>
    /// Null when no metadata was given; callers must check before reading.
    /// </summary>
    public Dictionary<string, string>? ResourceMetadata { get; }
}
