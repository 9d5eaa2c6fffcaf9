/*
 * Error for a target currency with no exchange rate provider configured, named in TargetCurrency.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class NoExchangeRateProviderConfiguredForTargetCurrencyException : BusinessException
{
    public override string ErrorCode => "no_exchange_rate_provider_configured_for_target_currency";
    /// <summary>
    /// The null! initializer only suppresses the nullable warning, so the parameterless constructor
    /// leaves TargetCurrency null.
    /// </summary>
    public string TargetCurrency { get; set; } = null!;

    public NoExchangeRateProviderConfiguredForTargetCurrencyException()
    { }

    public NoExchangeRateProviderConfiguredForTargetCurrencyException(string targetCurrency) : this() => TargetCurrency = targetCurrency;
}
