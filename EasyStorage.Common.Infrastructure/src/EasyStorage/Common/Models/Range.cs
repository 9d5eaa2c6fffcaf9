/*
 * Holds From, To and an Inclusive flag; nothing checks that From ≤ To.
 */
namespace EasyStorage.Common.Models;

public class Range
{
    public int From { get; set; }

    public int To { get; set; }

    public bool Inclusive { get; set; }
}
