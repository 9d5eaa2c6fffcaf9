/*
 * Shared API limits and labels; the row cap and its description text state the same number and
 * have to change together.
 */
namespace EasyStorage.Common.Infrastructure.Api;

public class ApiConsts
{
    public const string ImportSourceType = "Api";

    public const int MaxRowsPerPage = 1000;
    public const string MaxRowsPerPageDescriptionText = "Max RowsPerPage is 1000.";
    
    public const int MaxStringLength = 512;
    public const int MaxIndexedStringLength = 450;
    public const int MaxShortStringLength = 100;
}
