/*
 * Detail-free error: the selected dispatch package holds too little product for the requested
 * decrease.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class InSelectedDispatchPackageThereIsNotEnoughAmountOfProductToBeDecreasedException : BusinessException
{
    public override string ErrorCode => "in_selected_dispatch_package_there_is_not_enough_amount_of_product_to_be_decreased";
}
