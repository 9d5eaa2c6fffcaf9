/*
 * Binds an IMvxCommand to a view's long click. The handler is attached in the constructor and
 * detached on Dispose, and each long click runs the most recently bound command.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Target;

namespace EasyStorage.Mobile.Android.Infrastructure.TargetBindings
{
    public class MvxImageButtonLongClickTargetBinding : MvxAndroidTargetBinding
    {
        private readonly View _view;
        private IMvxCommand _command;

        public MvxImageButtonLongClickTargetBinding(object target) : base(target)
        {
            _view = target as View;
            if (_view != null)
            {
                _view.LongClick += ViewOnLongClick;
            }
        }

        private void ViewOnLongClick(object sender, View.LongClickEventArgs eventArgs)
        {
            if (_command != null)
            {
                // Handled is left false, so the long press is not reported as consumed to Android.
                eventArgs.Handled = false;
                _command?.Execute();
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _view.LongClick -= ViewOnLongClick;
            }

            base.Dispose(isDisposing);
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A null value clears the command, so long clicks do nothing. A value that is not an
            // IMvxCommand throws InvalidCastException.
            _command = (IMvxCommand)value;
        }

        public override Type TargetValueType => typeof(IMvxCommand);
        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;
    }
}
