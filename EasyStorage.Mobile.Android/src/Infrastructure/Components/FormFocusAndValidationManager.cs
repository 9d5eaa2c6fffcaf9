/*
 * Ties a view model's form properties to Android views, so that each property change re-runs
 * validation and moves focus to the right place. The constructor registers one watcher per
 * distinct property name. Each watcher runs the matching control's change callbacks and then
 * Validate. Validate checks the controls in list order and focuses the first invalid one. If all
 * pass, it runs any extra checks and then focuses the action button. It records the outcome in the
 * view model's FormValidatorIsFormValid flag and runs the valid or invalid callbacks.
 */
using Android.Views;
using EasyStorage.Mobile.Core.Infrastructure.BaseViewModels;

namespace EasyStorage.Mobile.Android.Infrastructure.Components;

public class FormFocusAndValidationManager<T> : BaseViewModel.IFormValidator where T : BaseViewModel
{
    private readonly T _viewModel;
    private readonly List<FocusControlModel> _controls;
    private readonly View? _actionButton;
    private readonly Func<Task>? _onAllValid;
    private readonly Func<Task>? _onInvalid;
    private readonly Func<Task>? _onAutomaticFormSubmission;
    private readonly List<ValidationModel>? _additionalValidations;

    /// <summary>
    /// Holds each property name only once, even when several controls share it.
    /// </summary>
    public HashSet<string> FormViewModelPropertyNames { get; }

    /// <summary>
    /// A single permit makes overlapping Validate calls run one after another, so focus changes and
    /// callbacks from rapid property changes never interleave.
    /// </summary>
    private readonly SemaphoreSlim _lock = new(1, 1);

    public FormFocusAndValidationManager(
        T viewModel,
        List<FocusControlModel> controls,
        View? actionButton = null,
        Func<Task>? onAllValid = null,
        Func<Task>? onInvalid = null,
        Func<Task>? onAutomaticFormSubmission = null,
        List<ValidationModel>? additionalValidations = null)
    {
        _viewModel = viewModel;
        _controls = controls;
        _actionButton = actionButton;
        _onAllValid = onAllValid;
        _onInvalid = onInvalid;
        _onAutomaticFormSubmission = onAutomaticFormSubmission;
        _additionalValidations = additionalValidations;

        // Distinct keeps a property shared by two controls from getting two watchers, which would
        // validate twice for each change.
        FormViewModelPropertyNames = [.._controls.Select(c => c.FormViewModelPropertyName).Distinct()];

        foreach (var formViewModelPropertyName in FormViewModelPropertyNames)
        {
            _viewModel.WatchProperty(formViewModelPropertyName, async () =>
            {
                var propertyName = formViewModelPropertyName;
                // With duplicate property names, only the first matching control's change
                // callbacks run. The callbacks run in order and are awaited before validation
                // starts.
                var control = _controls.FirstOrDefault(c => c.FormViewModelPropertyName == propertyName);

                if (control?.OnPropertyChangedFuncs != null)
                {
                    foreach (var onPropertyChanged in control.OnPropertyChangedFuncs)
                    {
                        await onPropertyChanged.Invoke();
                    }
                }

                await Validate();
            }, false);
        }
    }

    public async Task Validate()
    {
        await _lock.WaitAsync();
        try
        {
            // Check conditions
            var shouldHoldCurrentlyFocusedControl = false;
            // If any control that asks to hold focus currently has it, no control and not the
            // action button will take focus during this pass.
            foreach (var control in _controls)
            {
                if (control.ShouldHoldFocus is not null && control.ShouldHoldFocus())
                {
                    if (control.Control.HasFocus)
                    {
                        shouldHoldCurrentlyFocusedControl = true;
                    }
                }
            }

            // validate all inputs
            foreach (var control in _controls)
            {
                // Controls are checked in list order, so the first invalid one in the list gets
                // focus and the later ones are not evaluated.
                if (control.IsControlValid.Invoke()) 
                    continue;
                
                // request focus to the invalid control, unless there should be focus held specific field
                if (!shouldHoldCurrentlyFocusedControl)
                {
                    control.Control?.RequestFocus();
                }

                _viewModel.FormValidatorIsFormValid = false;
                
                if (_onInvalid != null)
                {
                    await _onInvalid.Invoke().ConfigureAwait(false);
                }
                    
                return;
            }
            
            // validate additional validations
            if (_additionalValidations != null)
            {
                foreach (var additionalValidation in _additionalValidations)
                {
                    // A failing extra check marks the form invalid, but it moves no focus and does
                    // not call the invalid callback.
                    if (!additionalValidation.IsValid.Invoke())
                    {
                        _viewModel.FormValidatorIsFormValid = false;
                        return;
                    }
                }
            }

            // The success callbacks fire only when the flag changes from invalid to valid. For
            // example, editing one field of an already valid form just refocuses the button and
            // returns. After a field fails and is then fixed, the next pass runs the valid
            // callback and possibly auto-submission.
            if (_viewModel.FormValidatorIsFormValid)
            {
                if (!shouldHoldCurrentlyFocusedControl)
                {
                    _actionButton?.RequestFocus();
                }

                return;
            }
                
            _viewModel.FormValidatorIsFormValid = true;

            if (!shouldHoldCurrentlyFocusedControl)
            {
                _actionButton?.RequestFocus();
            }

            if (_onAllValid != null)
            {
                await _onAllValid.Invoke().ConfigureAwait(false);
            }

            // Auto-submission also requires the view model's own flag, so a view model can turn it
            // off while keeping the valid callback.
            if (_onAutomaticFormSubmission != null && _viewModel.FormValidatorAutomaticFormSubmission)
            {
                await _onAutomaticFormSubmission.Invoke().ConfigureAwait(false);
            }
        }
        finally
        {
            // The permit is released in finally, so a callback that throws does not block later
            // validations.
            _lock.Release();
        }
    }
}

/// <summary>
/// Wraps a form-wide check that is run only after every control has passed.
/// </summary>
public class ValidationModel(Func<bool> isValid)
{
    public Func<bool> IsValid { get; } = isValid;
}

/// <summary>
/// Describes one form control: the property that triggers it, its validity test, an optional
/// focus-hold test, and the callbacks to await before validation.
/// </summary>
public class FocusControlModel
{
    public string FormViewModelPropertyName { get; }
    public Func<bool> IsControlValid { get; }
    public Func<bool>? ShouldHoldFocus { get; }
    public View Control { get; }
    public Func<Task>[] OnPropertyChangedFuncs { get; }

    public FocusControlModel(string formViewModelPropertyName, Func<bool> isControlValid, View control, params Func<Task>[] onPropertyChangedFuncs)
    {
        FormViewModelPropertyName = formViewModelPropertyName;
        IsControlValid = isControlValid;
        Control = control;
        OnPropertyChangedFuncs = onPropertyChangedFuncs;
    }
    
    public FocusControlModel(string formViewModelPropertyName, Func<bool> isControlValid, Func<bool> shouldHoldFocus, View control, params Func<Task>[] onPropertyChangedFuncs)
    {
        FormViewModelPropertyName = formViewModelPropertyName;
        IsControlValid = isControlValid;
        ShouldHoldFocus = shouldHoldFocus;
        Control = control;
        OnPropertyChangedFuncs = onPropertyChangedFuncs;
    }
}
