/*
 * Error for a missing exchange rate between two currency codes, held in SourceCurrency and
 * TargetCurrency.
 */
namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions;

public sealed class ExchangeRateNotFoundException : BusinessException
{
    public string? SourceCurrency { get; set; }
    public string? TargetCurrency { get; set; }
    public override string ErrorCode => "exchange_rate_not_found";

    public ExchangeRateNotFoundException() { }

    /// <summary>
    /// Sets source then target; both are strings, so swapped arguments still compile. The
    /// parameterless constructor leaves both null.
    /// </summary>
    public ExchangeRateNotFoundException(string sourceCurrency, string targetCurrency) : this()
    {
        SourceCurrency = sourceCurrency;
        TargetCurrency = targetCurrency;
    }
}
