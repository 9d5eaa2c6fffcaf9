/*
 * Second paging shape, which nests the page number and size in a Paging object that defaults to
 * page 1 of 100 rows. Paging itself may be null, in which case the matching ApplyPaging overload
 * uses a fresh PagingModel with those defaults.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EasyStorage.Common.Infrastructure.RequestErrors.Exceptions;

namespace EasyStorage.Common.Infrastructure.Api;

public class EasyStorageApiRequestPagedV2<TResponse, TRequestException> : 
    EasyStorageApiRequest<TResponse, TRequestException> 
    where TResponse : class 
    where TRequestException : RequestException
{
    public PagingModel Paging { get; set; }
    
    public class PagingModel
    {
        [DefaultValue(1)]
        [Range(1, 1000000)]
        public int Page { get; set; } = 1;
    
        [DefaultValue(100)]
        [Range(1, 1000)]
        public int RowsPerPage { get; set; } = 100;
    }
}
