/*
 * Compile-time API limits. MaxRowsPerPageDescriptionText spells out 1000 literally, so changing
 * MaxRowsPerPage means editing the text too.
 */
namespace EasyStorage.Common.Infrastructure.Api
{
    public class ApiConsts
    {
        public const string ImportSourceType = "Api";

        public const int MaxRowsPerPage = 1000;

        public const string MaxRowsPerPageDescriptionText = "Max RowsPerPage is 1000.";

        public const int MaxStringLength = 512;

        public const int MaxIndexedStringLength = 450;

        public const int MaxShortStringLength = 100;
    }
}
