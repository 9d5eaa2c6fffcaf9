/*
 * Represents the multi-pick-creation error where at least one sale is already in a multi group, as
 * a sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class CreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroupException : BusinessException
{
    public override string ErrorCode => "create_multi_pick_at_least_one_sale_is_already_in_multi_group";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetCreateMultiPickAtLeastOneSaleIsAlreadyInMultiGroup();
    }
}
