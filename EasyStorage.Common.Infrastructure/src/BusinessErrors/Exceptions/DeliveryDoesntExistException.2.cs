/*
 * Represents the missing-delivery business error as a sealed type with a constant code and an
 * argument-free resource from IntegrationLogDescriptionFormattableResource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DeliveryDoesntExistException : BusinessException
{
    public override string ErrorCode => "delivery_doesnt_exist";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetDeliveryDoesntExist();
    }
}
