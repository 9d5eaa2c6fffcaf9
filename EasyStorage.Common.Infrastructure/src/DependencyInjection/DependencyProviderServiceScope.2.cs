/*
 * Serves the provider of one dependency scope, so services resolved through it share that scope.
 * Disposing this adapter disposes the scope.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace EasyStorage.Common.Infrastructure.DependencyInjection
{
    public sealed class DependencyProviderServiceScope : DependencyProviderBase, IDisposable
    {
        private IServiceScope serviceScope;
        public DependencyProviderServiceScope(IServiceScope serviceScope)
        {
            this.serviceScope = serviceScope;
        }

        public override IServiceProvider GetServiceProvider()
        {
            return serviceScope.ServiceProvider;
        }
        /// <summary>
        /// Call this only once resolved scoped services are no longer needed.
        /// </summary>
        public void Dispose()
        {
            serviceScope.Dispose();
        }
    }
}
