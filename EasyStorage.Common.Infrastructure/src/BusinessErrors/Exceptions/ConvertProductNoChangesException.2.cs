/*
 * Represents the convert-product-with-no-changes business error as a sealed type with a constant
 * code and an argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ConvertProductNoChangesException : BusinessException
{
    public override string ErrorCode => "convert_product_no_changes";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetConvertProductNoChanges();
    }
}
