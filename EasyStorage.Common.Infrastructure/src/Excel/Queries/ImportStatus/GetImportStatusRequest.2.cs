/*
 * Base request for polling an Excel import, keyed by the import task id.
 */
using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using System;

namespace EasyStorage.Common.Infrastructure.Excel.Queries.ImportStatus;

/// <summary>
/// TResponse must derive from GetImportStatusResponse, so every variant returns at least the common
/// status fields.
/// </summary>
public abstract class GetImportStatusRequest<TResponse> : EasyStorageApiRequest<TResponse, NoRequestException>
    where TResponse : GetImportStatusResponse
{
    public Guid ImportTaskId { get; set; }
}
