/*
 * Shows one dispatched container as a bindable list item, built from an API response container by
 * the static CreateDisplayContainer factory. The status flags and the background colour raise
 * change notifications, so a row can be refreshed in place. The identifying text, weight and text
 * colour are plain properties set once at creation. Header rows reuse the same type through
 * IsHeaderItem, HeaderType and HeaderText.
 */
using EasyStorage.Mobile.Core.Infrastructure.Colors;
using EasyStorage.Web.Client.Api.Mobile.Modules.Control.Control.ControlView;
using MvvmCross.ViewModels;
using System;

namespace EasyStorage.Mobile.Core.Modules.Control.Control.ControlView.Models;
public class DispatchContainerToDisplay : MvxViewModel
{
    private bool _isFinished;
    public bool IsFinished
    {
        get { return _isFinished; }
        set { SetProperty(ref _isFinished, value); }
    }

    private System.Drawing.Color _containerItemBackgroundColor;
    public System.Drawing.Color ContainerItemBackgroundColor
    {
        get { return _containerItemBackgroundColor; }
        set { SetProperty(ref _containerItemBackgroundColor, value); }
    }

    public Guid Id { get; set; }

    public bool IsHeaderItem { get; set; }
    public ControlSaleHeaderItemTypes HeaderType { get; set; }
    public string HeaderText { get; set; }

    public string ContainerInfo { get; set; }

    private bool _lessQuantityAfterControl;
    public bool LessQuantityAfterControl
    {
        get { return _lessQuantityAfterControl; }
        set { SetProperty(ref _lessQuantityAfterControl, value); }
    }

    private bool _greaterQuantityAfterControl;
    public bool GreaterQuantityAfterControl
    {
        get { return _greaterQuantityAfterControl; }
        set { SetProperty(ref _greaterQuantityAfterControl, value); }
    }

    private bool _differenceInQuantityAfterControl;
    public bool DifferenceInQuantityAfterControl
    {
        get { return _differenceInQuantityAfterControl; }
        set { SetProperty(ref _differenceInQuantityAfterControl, value); }
    }

    public string PickerName { get; set; }
    public string LocationBarcode { get; set; }

    /// <summary>
    /// Copies the response fields and derives the display values. The weight gets two decimals and
    /// a kg suffix, so 3.456 becomes "3.46 kg", with the decimal separator taken from the current
    /// culture.
    /// </summary>
    public static DispatchContainerToDisplay CreateDisplayContainer(IColorService colorService, GetDispatchContainersForSaleResponse.DispatchedContainer container, Guid? selectedContainerId)
    {
        // Containers in the dispatch zone get white text and all others orange. The background
        // takes the selected-item colour only when Id equals selectedContainerId, so a null
        // selection leaves every row transparent.
        DispatchContainerToDisplay displayContainer = new()
        {
            Id = container.Id,
            IsFinished = container.IsFinished,
            ContainerInfo = container.Barcode,
            ContainerProductsWeight = $"{container.ContainerProductsWeight:F2} kg",
            LocationBarcode = container.LocationBarcode,
            PickerName = container.PickerName,
            GreaterQuantityAfterControl = container.GreaterQuantityAfterControl,
            LessQuantityAfterControl = container.LessQuantityAfterControl,
            DifferenceInQuantityAfterControl = container.DifferenceInQuantityAfterControl,
            ContainerItemTextColor = container.ContainerInDispatchZoneType ? colorService.GetColorByResourceId(colorService.White) : colorService.GetColorByResourceId(colorService.ControlColorOrange),
            ContainerItemBackgroundColor = container.Id == selectedContainerId ? colorService.GetColorByResourceId(colorService.SelectedItemBackroundColor) : colorService.GetColorByResourceId(colorService.TransparentColor)
        };

        return displayContainer;
    }

    /// <summary>
    /// Set by the factory; unlike the notifying properties above, changing it later raises no
    /// change notification.
    /// </summary>
    public System.Drawing.Color ContainerItemTextColor { get; set; }
    public string ContainerProductsWeight { get; set; }
}
