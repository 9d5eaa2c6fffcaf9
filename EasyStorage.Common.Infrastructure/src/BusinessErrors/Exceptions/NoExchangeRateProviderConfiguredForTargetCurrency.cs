/*
 * Business error naming the currency for which no exchange-rate provider is configured.
 * TargetCurrency is set by the string constructor or left null by the parameterless one, and
 * CreateResource forwards it unchanged to the description resource.
 */
using EasyStorage.Common.Models;
using EasyStorage.Common.Modules.Configuration.Integration.Resources;

namespace EasyStorage.Common.Infrastructure.BusinessErrors.Exceptions
{
    public sealed class NoExchangeRateProviderConfiguredForTargetCurrency : BusinessException
    {
        public override string ErrorCode => "no_exchange_rate_provider_configured_for_target_currency";

        public string TargetCurrency { get; set; }

        public NoExchangeRateProviderConfiguredForTargetCurrency()
        {
        }

        public NoExchangeRateProviderConfiguredForTargetCurrency(string targetCurrency)
        {
            TargetCurrency = targetCurrency;
        }

        public override FormattableResource CreateResource()
        {
            return IntegrationLogDescriptionFormattableResource.GetNoExchangeRateProviderConfiguredForTargetCurrency(TargetCurrency);
        }
    }
}
