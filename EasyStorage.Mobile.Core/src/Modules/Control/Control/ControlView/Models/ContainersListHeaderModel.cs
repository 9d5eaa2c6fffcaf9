/*
 * Holds the containers list header's background and text colours as bindable properties and
 * resolves both through the injected colour service. SetHeaderColors picks one of two colour pairs
 * from the container count, and SetProperty notifies bound views of each change.
 */
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class ContainersListHeaderModel : MvxViewModel
{
    private readonly IColorService _colorService;

    private System.Drawing.Color _containersListHeaderBackgroundColor;
    public System.Drawing.Color ContainersListHeaderBackgroundColor
    {
        get { return _containersListHeaderBackgroundColor; }
        set { SetProperty(ref _containersListHeaderBackgroundColor, value); }
    }

    private System.Drawing.Color _containersListHeaderTextColor;
    public System.Drawing.Color ContainersListHeaderTextColor
    {
        get { return _containersListHeaderTextColor; }
        set { SetProperty(ref _containersListHeaderTextColor, value); }
    }

    public ContainersListHeaderModel(IColorService colorService)
    {
        _colorService = colorService;
    }

    public void SetHeaderColors(int? numberOfContainers)
    {
        // A lifted comparison, so null, 0 and 1 all give false. Only two or more containers get
        // the distinct background with black text; otherwise the header is transparent with white
        // text.
        bool isDistinct = numberOfContainers > 1 ? true : false;

        ContainersListHeaderBackgroundColor = isDistinct ? _colorService.GetColorByResourceId(_colorService.TextColorDistinctUiElement) : _colorService.GetColorByResourceId(_colorService.TransparentColor);
        ContainersListHeaderTextColor = isDistinct ? _colorService.GetColorByResourceId(_colorService.Black) : _colorService.GetColorByResourceId(_colorService.White);
    }
}
