/*
 * Carries one storage's identity, barcodes, type and lock state into the details screen. Only
 * IsLocked raises change notifications, so a watcher sees lock changes but not changes to the
 * other fields.
 */
using EasyStorage.Common.Modules.Warehouse.Storage;
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Modules.Warehouse.Storage.StoragesView.ViewModels;

public class StorageDetailsModel : MvxViewModel
{
    public Guid Id { get; set; }

    private bool _isLocked;
    public bool IsLocked
    {
        get => _isLocked;
        set => SetProperty(ref _isLocked, value);
    }

    public bool IsLockUnlockButtonVisible { get; set; }

    public string ContainerBarcode { get; set; }
    public string LocationBarcode { get; set; }
    public StorageType StorageType { get; set; }

    /// <summary>
    /// Shows the container with its location in brackets, for example "C1 (L1)"; with no container
    /// barcode it falls back to the location barcode alone.
    /// </summary>
    public string FullAddress => string.IsNullOrEmpty(ContainerBarcode) ? LocationBarcode : $"{ContainerBarcode} ({LocationBarcode})";
}
