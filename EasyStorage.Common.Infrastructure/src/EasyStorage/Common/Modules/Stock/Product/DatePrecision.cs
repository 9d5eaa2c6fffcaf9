/*
 * How much of a date is shown. Day is the full date, which DateExtensions.FormatDate prints through
 * its default branch; Month and Year shorten it.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public enum DatePrecision
{
    Day = 0,
    Month = 1,
    Year = 2
}
