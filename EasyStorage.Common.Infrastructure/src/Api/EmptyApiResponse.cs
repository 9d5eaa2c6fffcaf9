/*
 * Marker response type for requests that return no data.
 */
namespace EasyStorage.Common.Infrastructure.Api;

public sealed class EmptyApiResponse
{
}
