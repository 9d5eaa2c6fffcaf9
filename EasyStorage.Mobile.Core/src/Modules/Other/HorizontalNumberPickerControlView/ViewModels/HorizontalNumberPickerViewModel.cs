/*
 * Backs a stepper control that changes a nullable integer by StepValue. A single tap applies one
 * step and cancels any long-press loop running in the same direction. A long press starts a loop
 * that steps again after each delay. The delay shrinks by 50 ms per step, down to a 50 ms floor.
 * The increase and decrease loops share _timerPeriod, so a single tap in either direction resets
 * the speed for both. Unless AllowLowerThanZero is set, the value is clamped at zero.
 */
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;
using EasyStorage.Mobile.Core.Infrastructure.Extensions;
using MvvmCross.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.ViewModels;
using System.Drawing;

namespace EasyStorage.Mobile.Core.Modules.Other.HorizontalNumberPickerControlView.ViewModels;

public class HorizontalNumberPickerViewModel : BaseViewModel
{
    private ICommand _increaseSingle;
    private ICommand _decreaseSingle;
    private ICommand _increaseMultiple;
    private ICommand _decreaseMultiple;
    /// <summary>
    /// The delay never falls below this; InitializeTimer clamps to it.
    /// </summary>
    private const int MinTimerPeriod = 50;
    private const int TimerPeriodChangeStep = 50;
    /// <summary>
    /// The period restarts at 400 ms after each single tap, and the first long-press delay is
    /// already one step shorter (350 ms).
    /// </summary>
    private const int TimerStartPeriod = 400;
    private CancellationTokenSource _longPressTaskIncrease;
    private CancellationTokenSource _longPressTaskDecrease;
    /// <summary>
    /// Nullable, so the control can show no value; a positive step from null sets the value to that
    /// step.
    /// </summary>
    private int? _value = 0;
    private int _timerPeriod = TimerStartPeriod;
    private bool _allowLowerThanZero = false;

    public int StepValue { get; set; } = 1;
    private Color _textColor = Color.White;

    public HorizontalNumberPickerViewModel(IBaseClassAggregatedService baseClassAggregatedService)
       : base(baseClassAggregatedService)
    {

    }

    public int? Value
    {
        get { return _value; }
        set
        {
            SetProperty(ref _value, value);
        }
    }

    /// <summary>
    /// Each read of a command property builds a new command instance; the backing fields only hold
    /// the latest one.
    /// </summary>
    public ICommand IncreaseSingle => _increaseSingle = new MvxCommand(IncreaseSingleHandler);
    public ICommand DecreaseSingle => _decreaseSingle = new MvxCommand(DecreaseSingleHandler);
    public ICommand IncreaseMultiple => _increaseMultiple = new MvxAsyncCommand(IncreaseMultipleHandler);
    public ICommand DecreaseMultiple => _decreaseMultiple = new MvxAsyncCommand(DecreaseMultipleHandler);

    public bool AllowLowerThanZero
    {
        get { return _allowLowerThanZero; }
        set
        {
            SetProperty(ref _allowLowerThanZero, value);
        }
    }

    public void IncreaseSingleHandler()
    {
        try
        {
            // Stops the long-press increase loop: its next continuation is cancelled instead of
            // scheduling another step.
            _longPressTaskIncrease?.Cancel();
        }
        catch (TaskCanceledException)
        {
        }

        // Resets the repeat speed so the next long press starts slow again.
        _timerPeriod = TimerStartPeriod;

        AddStepToPickerValue(StepValue);
    }

    public void DecreaseSingleHandler()
    {
        try
        {
            _longPressTaskDecrease?.Cancel();
        }
        catch (TaskCanceledException)
        {
        }

        _timerPeriod = TimerStartPeriod;

        AddStepToPickerValue(-StepValue);
    }

    public async Task IncreaseMultipleHandler()
    {
        // A fresh source is made for each long press; the previous one is replaced, not disposed.
        _longPressTaskIncrease = new CancellationTokenSource();
        await RepeatIncrease(_longPressTaskIncrease.Token);
    }

    private async Task RepeatIncrease(CancellationToken token)
    {
        // The first step happens at once, before any delay.
        AddStepToPickerValue(StepValue);

        InitializeTimer();

        try
        {
            // Task.Delay itself ignores the token; cancellation takes effect when the continuation
            // is about to run. Awaiting a cancelled continuation throws TaskCanceledException,
            // which ends the loop quietly. The await covers only the delay and the scheduling of
            // the next step, not the recursive call's own task.
            await Task.Delay(_timerPeriod)
                .ContinueWith(async t => { await RepeatIncrease(token); }, token);
        }
        catch (TaskCanceledException)
        {
        }
    }

    public async Task DecreaseMultipleHandler()
    {
        _longPressTaskDecrease = new CancellationTokenSource();
        await RepeatDecrease(_longPressTaskDecrease.Token);
    }

    private async Task RepeatDecrease(CancellationToken token)
    {
        AddStepToPickerValue(-StepValue);

        InitializeTimer();

        // The loop stops once the value reaches zero, unless negatives are allowed. A null value
        // also stops it, because null > 0 is false.
        if (Value > 0 || AllowLowerThanZero)
        {
            try
            {
                await Task.Delay(_timerPeriod)
                    .ContinueWith(async t => { await RepeatDecrease(token); }, token);
            }
            catch (TaskCanceledException)
            {

            }
        }
    }

    private void AddStepToPickerValue(int step)
    {
        if (!AllowLowerThanZero)
        {
            // With negatives disallowed, decreasing a null value leaves it null.
            if (Value == null && step < 0)
            {
                return;
            }

            // Clamps instead of refusing the step, e.g. Value 3 with step -5 gives 0. A null value
            // with a positive step yields null here, so it falls through to the assignment below.
            if (Value + step < 0)
            {
                Value = 0;
                return;
            }
        }

        if (Value == null)
        {
            Value = step;
        }
        else
        {
            Value += step;
        }
    }

    private void InitializeTimer()
    {
        // Shortens the period by 50 ms while the result stays above 50 ms. Sequence: 350, 300, …,
        // 100, then 50, and it stays at 50.
        if (_timerPeriod - TimerPeriodChangeStep > MinTimerPeriod)
        {
            _timerPeriod -= TimerPeriodChangeStep;
        }
        else
        {
            _timerPeriod = MinTimerPeriod;
        }
    }

    public Color TextColor
    {
        get { return _textColor; }
        set
        {
            SetProperty(ref _textColor, value);
        }
    }
}
