/*
 * Groups an Android view with a form view-model property name, a validity check and async
 * callbacks, all set once in the constructor since every property is get-only.
 */
using Android.Views;

using System;
using System.Threading.Tasks;

namespace EasyStorage.Mobile.Android.Infrastructure.Components
{
    public class FormControl
    {
        public string FormViewModelPropertyName { get; }
        public Func<bool> IsControlValid { get; }
        public View Control { get; }
        /// <summary>
        /// A call that passes no callbacks gets an empty array through params.
        /// </summary>
        public Func<Task>[] OnPropertyChangedFuncs { get; }

        public FormControl(
            string formViewModelPropertyName,
            Func<bool> isControlValid,
            View control,
            params Func<Task>[] onPropertyChangedFuncs)
        {
            FormViewModelPropertyName = formViewModelPropertyName;
            IsControlValid = isControlValid;
            Control = control;
            OnPropertyChangedFuncs = onPropertyChangedFuncs;
        }
    }
}
