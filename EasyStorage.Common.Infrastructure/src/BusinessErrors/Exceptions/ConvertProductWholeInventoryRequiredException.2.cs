/*
 * Represents the convert-product-whole-inventory-required business error as a sealed type with a
 * constant code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ConvertProductWholeInventoryRequiredException : BusinessException
{
    public override string ErrorCode => "convert_product_whole_inventory_required";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetConvertProductWholeInventoryRequired();
    }
}
