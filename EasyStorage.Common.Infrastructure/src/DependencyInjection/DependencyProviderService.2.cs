/*
 * Wraps an already built service provider and returns that same instance on every
 * GetServiceProvider call; this class never disposes it.
 */
using System;

namespace EasyStorage.Common.Infrastructure.DependencyInjection
{
    public sealed class DependencyProviderService : DependencyProviderBase
    {
        private IServiceProvider serviceProvider;
        public DependencyProviderService(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        public override IServiceProvider GetServiceProvider()
        {
            return serviceProvider;
        }
    }
}
