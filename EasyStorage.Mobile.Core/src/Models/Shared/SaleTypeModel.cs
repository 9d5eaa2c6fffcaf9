/*
 * Carries a sale type's optional id, its name and the name of its icon.
 */
using System;

namespace EasyStorage.Mobile.Core.Models.Shared;

public class SaleTypeModel
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public string IconBase64SvgName { get; set; }
}
