/*
 * Reports a missing exchange rate between two currencies. The two-argument constructor records the
 * source and target codes, CreateResource passes them in that order, and both stay null after the
 * parameterless constructor.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExchangeRateNotFound : BusinessException
{
    public string SourceCurrency { get; set; }
    public string TargetCurrency { get; set; }
    
    public override string ErrorCode => "exchange_rate_not_found";

    public ExchangeRateNotFound()
    {
    }

    public ExchangeRateNotFound(string sourceCurrency, string targetCurrency)
    {
        SourceCurrency = sourceCurrency;
        TargetCurrency = targetCurrency;
    }

    public override FormattableResource CreateResource()
    {
        return IntegrationLogDescriptionFormattableResource.GetExchangeRateNotFound(SourceCurrency, TargetCurrency);
    }
}
