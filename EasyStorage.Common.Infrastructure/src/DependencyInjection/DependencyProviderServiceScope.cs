/*
 * Exposes one service scope's provider, so services resolved through GetServiceProvider share that
 * scope; disposing this object ends the scope.
 */
namespace EasyStorage.Common.Infrastructure.DependencyInjection
{
    using System;
    using Microsoft.Extensions.DependencyInjection;

    public sealed class DependencyProviderServiceScope : DependencyProviderBase, IDisposable
    {
        private IServiceScope serviceScope;

        public DependencyProviderServiceScope(IServiceScope serviceScope)
        {
            this.serviceScope = serviceScope;
        }

        public override IServiceProvider GetServiceProvider()
        {
            return this.serviceScope.ServiceProvider;
        }

        public void Dispose()
        {
            // Call only once all work with the scoped provider is done, because the provider
            // returned earlier belongs to this scope.
            this.serviceScope.Dispose();
        }
    }
}
