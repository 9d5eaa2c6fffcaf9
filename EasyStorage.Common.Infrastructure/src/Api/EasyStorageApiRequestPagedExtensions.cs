/*
 * Translates a paged request into Skip and Take on a query, with one overload for each request
 * shape. Pages are one-based, so page 3 at 100 rows skips 200 rows and takes rows 201 to 300.
 */
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api;

public static class EasyStorageApiRequestPagedExtensions
{
    public static IQueryable<T> ApplyPaging<T, TResponse, TRequestException>(this IQueryable<T> query,
        EasyStorageApiRequestPaged<TResponse, TRequestException> request)
        where TResponse : class
        where TRequestException : RequestException
    {
        return query.Skip((request.Page - 1) * request.RowsPerPage).Take(request.RowsPerPage);
    }
    
    public static IQueryable<T> ApplyPaging<T, TResponse, TRequestException>(this IQueryable<T> query,
        EasyStorageApiRequestPagedV2<TResponse, TRequestException> request)
        where TResponse : class
        where TRequestException : RequestException
    {
        // A missing Paging block falls back to page 1 of 100 rows instead of throwing.
        var requestPaging = request.Paging ?? new EasyStorageApiRequestPagedV2<TResponse, TRequestException>.PagingModel();
        
        return query.Skip((requestPaging.Page - 1) * requestPaging.RowsPerPage).Take(requestPaging.RowsPerPage);
    }
}
