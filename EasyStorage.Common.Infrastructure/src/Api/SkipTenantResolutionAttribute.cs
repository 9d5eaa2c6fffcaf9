/*
 * Marker attribute for classes or methods that is not inherited by subclasses or overrides.
 */
using System;

namespace EasyStorage.Common.Infrastructure.Api;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false)]
public sealed class SkipTenantResolutionAttribute : Attribute
{
}
