/*
 * Represents the Dhl international insurance error where no exchange rate is available for a
 * country, as a sealed type with a constant code and an argument-free resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlInternationalInsuranceExchangeRateNotAvailableForCountryException : BusinessException
{
    public override string ErrorCode => "dhl_international_insurance_exchange_rate_not_available_for_country";

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetDhlInternationalInsuranceExchangeRateNotAvailableForCountry();
    }
}
