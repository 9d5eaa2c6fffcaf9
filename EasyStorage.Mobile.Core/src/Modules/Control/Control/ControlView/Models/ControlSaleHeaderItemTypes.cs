/*
 * Three header item kinds for sales in control: to control, controlled and finished.
 */
namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;

public enum ControlSaleHeaderItemTypes
{
    ToControll,
    Controlled,
    Finished
}
