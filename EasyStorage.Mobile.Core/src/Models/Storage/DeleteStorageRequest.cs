/*
 * Request payload naming the storage to delete by its Guid.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.Storage;

public class DeleteStorageRequest
{
    public Guid StorageId { get; set; }
}
