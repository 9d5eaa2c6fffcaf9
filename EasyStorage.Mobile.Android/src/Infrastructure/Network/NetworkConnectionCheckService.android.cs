/*
 * Watches internet-capable Wi-Fi and cellular networks and broadcasts a ConnectivityChanged
 * message through the app messenger as they come and go. Initialize registers a callback with the
 * system ConnectivityManager, and Cleanup unregisters it; Cleanup does nothing when no callback is
 * held. The nested callback tracks the networks that currently offer internet in a set, publishing
 * true while any remain and false once the last is lost.
 */
using Android.Content;
using Android.Net;
using EasyStorage.Common.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using Java.Lang;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Messenger;
using System.Collections.Generic;
using System.Linq;

namespace EasyStorage.Mobile.Android.Infrastructure.Network
{
    public class NetworkConnectionCheckService
    {
        private readonly ILoggerService<NetworkConnectionCheckService> _loggerService;
        private readonly MvxActivity _activity;
        /// <summary>
        /// Set only by Initialize and cleared after a successful unregister; its null state is what
        /// makes Cleanup a no-op.
        /// </summary>
        private ConnectivityManagerNetworkCallback _networkCallback;

        public NetworkConnectionCheckService(ILoggerService<NetworkConnectionCheckService> loggerService, MvxActivity activity)
        {
            _loggerService = loggerService;
            _activity = activity;
        }

        public void Initialize()
        {
            if (_activity.ApplicationContext != null)
            {
                var connectivityManger =
                    (ConnectivityManager?)_activity.ApplicationContext.GetSystemService(Context.ConnectivityService);
                // The request asks for the internet capability over Wi-Fi or cellular transport;
                // if the builder chain or the manager yields null, no callback is registered.
                var networkRequest = new NetworkRequest.Builder()
                    .AddCapability(NetCapability.Internet)
                    ?.AddTransportType(TransportType.Wifi)?.AddTransportType(TransportType.Cellular)?.Build();
                if (connectivityManger != null && networkRequest != null)
                {
                    _networkCallback = new ConnectivityManagerNetworkCallback(connectivityManger);
                    connectivityManger.RegisterNetworkCallback(networkRequest, _networkCallback);
                }
            }
        }

        public void Cleanup()
        {
            if (_activity.ApplicationContext != null)
            {
                var connectivityManger =
                    (ConnectivityManager?)_activity.ApplicationContext.GetSystemService(Context.ConnectivityService);

                if (connectivityManger != null && _networkCallback != null)
                {
                    try
                    {
                        connectivityManger.UnregisterNetworkCallback(_networkCallback);
                        _networkCallback = null;
                    }
                    catch (IllegalArgumentException exception)
                    {
                        // Android throws IllegalArgumentException when the callback is not
                        // registered; here it is only logged as a warning, and the field keeps its
                        // value.
                        _loggerService.CreateEvent($"Unregister network callback")
                            .AddException(exception)
                            .LogWarning();
                    }
                }
            }
        }

        private class ConnectivityManagerNetworkCallback : ConnectivityManager.NetworkCallback
        {
            private readonly ConnectivityManager _connectivityManger;

            // Workaround to access connection, it can become null when application closes but this event is called because of the delay.
            // https://developer.android.com/training/monitoring-device-state/connectivity-monitoring#DetermineIfNCCapsHasInternet
            private static readonly HashSet<int> ConnectedNetworks = new();

            public ConnectivityManagerNetworkCallback(ConnectivityManager connectivityManger)
            {
                _connectivityManger = connectivityManger;
                // The set is static and so shared by every callback instance; clearing it here
                // drops networks left from an earlier registration, so a new callback starts with
                // none tracked.
                ConnectedNetworks.Clear();
            }

            public override void OnAvailable(global::Android.Net.Network network)
            {
                // Only networks reporting the internet capability are recorded, by hash code. True
                // is published whenever at least one network is tracked, so it repeats for each
                // new network, and it can fire for a network lacking the capability if another is
                // already tracked.
                var networkCapabilities = _connectivityManger?.GetNetworkCapabilities(network);
                if (networkCapabilities?.HasCapability(NetCapability.Internet) == true)
                {
                    ConnectedNetworks.Add(network.GetHashCode());
                }

                if (ConnectedNetworks.Any())
                {
                    ServiceLocator
                        .Messenger.Publish(new ConnectivityChanged(this, true));
                }
            }

            public override void OnLost(global::Android.Net.Network network)
            {
                // Removing an untracked hash code changes nothing. False is published only when
                // the last tracked network goes: with Wi-Fi and cellular both tracked, losing
                // Wi-Fi publishes nothing, and then losing cellular publishes false.
                ConnectedNetworks.Remove(network.GetHashCode());

                if (!ConnectedNetworks.Any())
                {
                    ServiceLocator
                        .Messenger.Publish(new ConnectivityChanged(this, false));
                }
            }
        }

        /// <summary>
        /// Carries the new state to Messenger subscribers; Connected is true while at least one
        /// internet-capable network is tracked.
        /// </summary>
        public class ConnectivityChanged : MvxMessage
        {
            public ConnectivityChanged(object sender, bool connected) : base(sender)
            {
                Connected = connected;
            }

            public bool Connected { get; }
        }
    }
}
