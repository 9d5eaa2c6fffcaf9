/*
 * Plays three short alert sounds through one SoundPool that is shared statically and created
 * lazily on the UI thread. A static semaphore lets one playback proceed at a time. A sound that is
 * already loaded plays at once and the semaphore is released straight away. A sound used for the
 * first time is loaded, then played by the LoadComplete handler, which releases the semaphore. The
 * dictionary maps each raw resource id to the sound id returned by the pool, so repeat plays skip
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EasyStorage.Mobile.Core.Infrastructure.Audio;
using EasyStorage.Mobile.Core.Infrastructure.ServiceLocator;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace EasyStorage.Mobile.Android.Infrastructure.Audio
{
    public class AudioService : IAudioService
    {
        /// <summary>
        /// Shared by all instances and built on the first playback.
        /// </summary>
        private static global::Android.Media.SoundPool? _soundPool;
        /// <summary>
        /// Play action waiting for a sound that is still loading; the load handler runs it and
        /// clears it.
        /// </summary>
        private static Action? _onAfterInitAction;
        /// <summary>
        /// Held from the start of a playback until that sound has played; released in the else
        /// branch, the catch block or the load handler.
        /// </summary>
        private static readonly SemaphoreSlim Semaphore = new(1, 1);
        /// <summary>
        /// Keys are raw resource ids; values are the ids SoundPool returns from loading.
        /// </summary>
        private static readonly Dictionary<int, int> LoadedSounds = new();
        
        public void PlaySuccessAlarmShort()
        {
            PlaySound(Resource.Raw.success_alarm_short);
        }

        public void PlayInfoAlarmShort()
        {
            PlaySound(Resource.Raw.info_alarm_short);
        }

        public void PlayDangerAlarmShort()
        {
            PlaySound(Resource.Raw.danger_alarm_short);
        }

        private void PlaySound(int soundResourceId)
        {
            ServiceLocator.MainThreadSafeDispatcher.RunOnUIThread(async () =>
            {
                var androidCurrentTopActivity = Mvx.IoCProvider!.Resolve<IMvxAndroidCurrentTopActivity>();
                var activity = androidCurrentTopActivity.Activity;

                // Nothing plays when no activity is on top, because loading needs a context.
                if (activity is not null)
                {
                    await Semaphore.WaitAsync();
                    
                    try
                    {
                        if (_soundPool is null)
                        {
                            _soundPool = new global::Android.Media.SoundPool.Builder().Build();

                            if (_soundPool is not null)
                            {
                                _soundPool.LoadComplete += SoundPool_LoadComplete;
                            }
                        }

                        if (_soundPool is not null)
                        {
                            if (!LoadedSounds.ContainsKey(soundResourceId))
                            {
                                // Set before loading so LoadComplete can play the sound; the
                                // lambda looks the id up in the dictionary when it runs, not now.
                                _onAfterInitAction = () => _soundPool.Play(LoadedSounds[soundResourceId], 1f, 1f, 1, 0, 1f);
                                var resourceId = soundResourceId;
                                var loadedSoundId =
                                    await _soundPool.LoadAsync(activity, soundResourceId, 1);
                                // The semaphore stays held on this path; SoundPool_LoadComplete
                                // releases it after playing.
                                LoadedSounds.Add(resourceId, loadedSoundId);
                            }
                            else
                            {
                                // Full left and right volume, priority 1, no loop, normal rate.
                                _soundPool.Play(LoadedSounds[soundResourceId], 1f, 1f, 1, 0, 1f);
                                Semaphore.Release();
                            }
                        }
                    }
                    catch
                    {
                        Semaphore.Release();
                    }
                }
            });
        }

        private void SoundPool_LoadComplete(object? sender, global::Android.Media.SoundPool.LoadCompleteEventArgs e)
        {
            // Releases only when a play action is pending, which matches the load path that left
            // the semaphore held.
            if (_onAfterInitAction != null)
            {
                try
                {
                    _onAfterInitAction();
                    _onAfterInitAction = null;
                }
                finally
                {
                    Semaphore.Release();
                }
            }
        }
    }
}
