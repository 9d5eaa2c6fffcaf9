/*
 * Carries an owner's Guid identifier and display name.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.Shared;

public class OwnerModel
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
