/*
 * Registers AppStart as the custom startup that MvvmCross runs to choose the first screen.
 */
using MvvmCross.ViewModels;

namespace EasyStorage.Mobile.Core.Infrastructure;

public class App : MvxApplication
{
    public override void Initialize()
    {
        RegisterCustomAppStart<AppStart>();
    }
}
