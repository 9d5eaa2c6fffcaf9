/*
 * Base query for an import task's status, looked up by task id; subclasses pick a response type
 * derived from GetImportStatusResponse.
 */
namespace EasyStorage.Common.Infrastructure.Excel.Queries.ImportStatus;

using EasyStorage.Common.Infrastructure.Api;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;
using System;

public abstract class GetImportStatusRequest<TResponse> : EasyStorageApiRequest<TResponse, NoRequestException>
    where TResponse : GetImportStatusResponse
{
    public Guid ImportTaskId { get; set; }
}
