/*
 * Detail-free courier error: no exchange rate for international insurance to the country.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class DhlInternationalInsuranceExchangeRateNotAvailableForCountryException : BusinessException
{
    public override string ErrorCode => "dhl_international_insurance_exchange_rate_not_available_for_country";
}
