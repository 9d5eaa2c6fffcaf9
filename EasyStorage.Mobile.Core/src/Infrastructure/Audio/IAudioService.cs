/*
 * Contract for playing short danger, success and info alarm sounds.
 */
namespace EasyStorage.Mobile.Core.Infrastructure.Audio;

public interface IAudioService
{
    void PlayDangerAlarmShort();
    void PlaySuccessAlarmShort();
    void PlayInfoAlarmShort();
}
