// The example that plays Android's part for the mobile app. Android is not served here, so this console
// program does what Android and MvvmCross's Android layer do for the app, and no more: it fills the
// container with 002's own EasyStorageContainerConfiguration, puts console services in place of the few
// whose work is Android's own (MobileHostSetup), starts 003's App and AppStart, and shows each screen the
// app navigates to as a fragment shows it (ConsoleScreens), all on the app's main thread (MainThread).
// Typed lines then work the shown screen: `<Property> = <value>`, `<Command> [argument]`, the same on a row of its
// lists (`<List> <N>.<Property> = <value>`, `<List> <N> <Command> [argument]`), `back` and `show`.
using EasyStorage.Examples.MobileHost;

var screens = MobileHostSetup.Initialize(Console.In, Console.Out);
await MainThread.Instance.Run(screens.StartApp);
while (Console.ReadLine() is { } line)
{
    await MainThread.Instance.Run(() => screens.Run(line));
}
