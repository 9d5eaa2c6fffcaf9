/*
 * Date format strings. DateTimeFormat is a composite format for string.Format, while "d", "G" and
 * "t" are standard formats whose output depends on culture.
 */
namespace EasyStorage.Common.Infrastructure.Consts;

public static class DateConsts
{
    public const string DisplayFormat = "dd.MM.yyyy";
    public const string DateOnlyDefaultFormat = "d";
    public const string YearOnlyFormat = "yyyy";
    public const string MonthAndYearFormat = "MM/yyyy";
    public const string DateTimeLongFormat = "G";
    public const string DateTimeFormat = "{0:yyyy-MM-dd HH:mm:ss}";
    public const string TimeDefaultFormat = "t";
}
