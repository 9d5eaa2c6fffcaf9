/*
 * Lower and upper bounds, 0 and 2000, for period day counts.
 */
namespace EasyStorage.Common.Modules.Stock.Product;

public class ProductDatePeriodConsts
{
    public const int PeriodDaysMinValue = 0;
    public const int PeriodDaysMaxValue = 2000;
}
