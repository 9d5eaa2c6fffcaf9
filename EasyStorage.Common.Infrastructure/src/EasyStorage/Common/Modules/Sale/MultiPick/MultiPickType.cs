/*
 * Kinds of multi-pick group. PP and PS are the two kinds the pick and control code tells apart.
 */
namespace EasyStorage.Common.Modules.Sale.MultiPick;

public enum MultiPickType
{
    PP = 0,
    PS = 1
}
