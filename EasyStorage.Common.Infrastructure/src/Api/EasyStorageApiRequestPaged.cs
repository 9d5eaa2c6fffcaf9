/*
 * Adds a one-based page number and a page size to a request, validated to 1–1,000,000 pages and
 * 1–1000 rows. ApplyPaging turns these values into Skip and Take.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api;

public class EasyStorageApiRequestPaged<TResponse, TBaseRequestException> : 
    EasyStorageApiRequest<TResponse, TBaseRequestException> 
    where TResponse : class 
    where TBaseRequestException : RequestException
{
    [DefaultValue(1)]
    [Range(1, 1000000)]
    public int Page { get; set; } = 1;
    
    [DefaultValue(100)]
    [Range(1, 1000)]
    public int RowsPerPage { get; set; } = 100;
}
