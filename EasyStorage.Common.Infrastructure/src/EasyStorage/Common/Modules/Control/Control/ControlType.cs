/*
 * Ways to control a single sale: by container (box label) or by product.
 */
namespace EasyStorage.Common.Modules.Control.Control;

public enum ControlType
{
    BoxLabel = 0,
    Multi = 1
}
