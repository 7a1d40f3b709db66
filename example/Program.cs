// The host's part, as the app's Android head does it: initialise Forms, register the platform's services,
// load the app and start it; here on the console device (stubs/ConsoleDevice).
using System;
using Xamarin.Forms;

namespace GalsaNor.Example
{
    // The platform's toast: a line on the console.
    public class ConsoleToast : Plugin.Toast
    {
        public void Show(string message) => Console.WriteLine("toast: " + message.Replace("\n", " "));
    }

    public static class Program
    {
        public static void Main()
        {
            using var device = Forms.Init();
            DependencyService.Register<Plugin.Toast, ConsoleToast>();
            device.Start(() => new App());
            device.Run(Console.In);
        }
    }
}
