/*
 * Exposes an existing service provider through the GetServiceProvider override, so callers resolve
 * services straight from the container passed in.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection
{
    using System;

    public sealed class DependencyProviderService : DependencyProviderBase
    {
        private IServiceProvider serviceProvider;

        public DependencyProviderService(IServiceProvider serviceProvider)
        {
            // Kept as given; this class never disposes it, so its lifetime stays with the creator.
            this.serviceProvider = serviceProvider;
        }

        public override IServiceProvider GetServiceProvider()
        {
            return this.serviceProvider;
        }
    }
}
