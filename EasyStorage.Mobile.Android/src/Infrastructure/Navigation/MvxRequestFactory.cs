/*
 * Builds MvvmCross navigation requests whose parameter is produced lazily. Each request is created
 * with an empty bundle, and a factory is parked in a process-wide registry keyed by that request.
 * The factory is serialized to JSON only when TryConsume is called.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;

namespace EasyStorage.Mobile.Android.Infrastructure.Navigation
{
    internal static class LazyParameterRegistry
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<MvxViewModelRequest, Func<string>> Factories = new();

        public static void RegisterFactory(MvxViewModelRequest request, Func<string> jsonFactory)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // Registering again for the same request replaces the earlier factory.
            Factories[request] = jsonFactory ?? throw new ArgumentNullException(nameof(jsonFactory));
        }

        /// <summary>
        /// Removal and invocation happen together, so each registered factory runs at most once; a
        /// second call for the same request, or a null request, returns false with json null.
        /// </summary>
        public static bool TryConsume(MvxViewModelRequest request, out string json)
        {
            json = null;
            if (request == null) return false;
            if (Factories.TryRemove(request, out var factory))
            {
                json = factory();
                return true;
            }
            return false;
        }
    }

    public static class MvxRequestFactory
    {
        public static MvxViewModelRequest CreateWithParameter<TViewModel, TParameter>(
            Func<TParameter> parameterFactory)
        {
            var request = new MvxViewModelRequest(
                typeof(TViewModel),
                new MvxBundle(),
                null);

            LazyParameterRegistry.RegisterFactory(
                request,
                () => JsonConvert.SerializeObject(parameterFactory()));

            return request;
        }
    }
}
