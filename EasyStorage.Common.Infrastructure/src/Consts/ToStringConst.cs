/*
 * Fixed-point format with two decimals, so 3.14159 gives "3.14".
 */
namespace EasyStorage.Common.Infrastructure.Consts;

public static class ToStringConst
{
    public const string DoubleToTwoDigitsAfterDelimeter = "F2";
}
