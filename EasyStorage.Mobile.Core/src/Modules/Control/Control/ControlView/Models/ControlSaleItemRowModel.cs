/*
 * A bindable row for a control list that can be a header, a container or a product line; the
 * Is…Item flags tell the list which kind it is. The two quantity-mismatch flags keep a combined
 * difference flag in step.
 */
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ControlSaleItemRowModel : MvxViewModel
{
    public bool IsFinished { get; set; }

    private bool _lessQuantityAfterControl;
    public bool LessQuantityAfterControl
    {
        get { return _lessQuantityAfterControl; }
        set
        {
            SetProperty(ref _lessQuantityAfterControl, value);
            // Recomputed after either flag is set, so the combined flag follows their OR. For
            // example, Less true and Greater false gives true, and both false gives false.
            DifferenceInQuantityAfterControl = LessQuantityAfterControl || GreaterQuantityAfterControl;
        }
    }

    private bool _greaterQuantityAfterControl;
    public bool GreaterQuantityAfterControl
    {
        get { return _greaterQuantityAfterControl; }
        set
        {
            SetProperty(ref _greaterQuantityAfterControl, value);
            DifferenceInQuantityAfterControl = LessQuantityAfterControl || GreaterQuantityAfterControl;
        }
    }

    private bool _differenceInQuantityAfterControl;
    public bool DifferenceInQuantityAfterControl
    {
        get { return _differenceInQuantityAfterControl; }
        set { SetProperty(ref _differenceInQuantityAfterControl, value); }
    }

    public bool IsContainerItem { get; set; }

    public bool IsProductItem { get; set; }

    public bool IsHeaderItem { get; set; }
    public string HeaderText { get; set; }
    public ControlSaleHeaderItemTypes HeaderType { get; set; }

    public int MultiPickSaleSequenceNumber { get; set; }
}
