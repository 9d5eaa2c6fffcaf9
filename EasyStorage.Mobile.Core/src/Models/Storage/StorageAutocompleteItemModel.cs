/*
 * Carries one storage suggestion for an autocomplete list: its Guid and barcode.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.Storage;

public class StorageAutocompleteItemModel
{
    public Guid Id { get; set; }
    
    public string Barcode { get; set; }
}
