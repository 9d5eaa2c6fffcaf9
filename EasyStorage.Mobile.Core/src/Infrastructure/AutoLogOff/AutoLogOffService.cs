using EasyStorage.Common.Infrastructure.Time;
using EasyStorage.Mobile.Core.Infrastructure.GlobalState;
using EasyStorage.Mobile.Core.Infrastructure.Logger;
using EasyStorage.Mobile.Core.Modules.Account.Account.LoginView.Services;

namespace EasyStorage.Mobile.Core.Infrastructure.AutoLogOff;

public class AutoLogOffService
{
    private static readonly TimeSpan AutoLogOffTimeout = TimeSpan.FromMinutes(180);
    private readonly UserLoginService _userLoginService;
    private readonly IGlobalStateService _globalStateService;
    private readonly ITimeService _timeService;
    private readonly LoggerLastUserActionsService _loggerLastUserActionsService;
    private CancellationTokenSource? _logOutCancellation;

    public AutoLogOffService(
        UserLoginService userLoginService,
        IGlobalStateService globalStateService,
        ITimeService timeService,
        LoggerLastUserActionsService loggerLastUserActionsService
    )
    {
        _userLoginService = userLoginService;
        _globalStateService = globalStateService;
        _timeService = timeService;
        _loggerLastUserActionsService = loggerLastUserActionsService;
    }

    /// <summary>
    /// Method that will be called every time the user from UI
    /// Updates DateTime for user interaction with UI & Resets countdown
    /// </summary>
    public async Task UserInteractedWithApplication()
    {
        if (_userLoginService.IsUserLoggedIn())
        {
            _globalStateService.SetLastUserInteractionDate(_timeService.GetCurrentDateTime());
            await ResetLogOffTimeout();
        }
    }

    /// <summary>
    /// Cancels <see cref="_logOutCancellation"/> if exists, sets it null
    /// Starts a new one
    /// Meaning - Timeout will reset and user will be logged out after the timeout
    /// </summary>
    /// <returns>Task, nothing to wait for</returns>
    public async Task ResetLogOffTimeout()
    {
        CancelLogOffTimer();
        await StartLogOffTimer();
    }

    /// <summary>
    /// Starts a new timer
    /// After a timeout the user is logged out automatically
    /// </summary>
    private async Task StartLogOffTimer()
    {
        _logOutCancellation = new CancellationTokenSource();
        await Task.Delay(AutoLogOffTimeout, _logOutCancellation.Token)
            .ContinueWith(t =>
            {
                if (t is { IsCompleted: true, Status: TaskStatus.RanToCompletion })
                {
                    _loggerLastUserActionsService?.AddEvent(
                        "User logged out automatically", null);
                    _userLoginService.LogOut();
                }
            });
    }

    /// <summary>
    /// Cancels the CancellationTokenSource so the timer will not reach the timeout
    /// </summary>
    public void CancelLogOffTimer()
    {
        _logOutCancellation?.Cancel();
    }

    /// <summary>
    /// OnAppear method, that returns true if the user was inactive more than <see cref="AutoLogOffTimeout"/>
    /// Uses GlobalStateService to get the last user interaction date
    /// If it's null - just returns false, assuming that the user had just logged in
    /// </summary>
    /// <returns>Bool, true if the user was inactive more than <see cref="AutoLogOffTimeout"/></returns>
    public bool HasAutoLogOffTimeoutPassed()
    {
        DateTime lastUserInteractionDate = _globalStateService.LastUserInteractionDate ?? _timeService.GetCurrentDateTime();

        var currentDateTime = _timeService.GetCurrentDateTime();

        return currentDateTime - lastUserInteractionDate >= AutoLogOffTimeout;
    }
}
