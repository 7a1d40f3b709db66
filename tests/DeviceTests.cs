/*
 * Runs the app from a command script as the example host does, records the printed transcript, and
 * checks login, cart contents and the remembered login across a second app start. It also checks
 * that back on the shell's root asks before leaving, and that the example host, started as a
 * separate process, exits after yes.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace GalsaNor.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void AScriptedRunLogsInFillsTheCartEndsAtItsEndAndTheLoginIsRemembered()
        {
            using var shop = new Shop();
            var output = new StringWriter();
            using (var phone = new Phone(output: output))
                phone.Run("tab 1\ntype 2 galsa123\ntap 3\ntab 4\ntap 6\ntab 2\n");
            var run = output.ToString();
            // The transcript echoes each command after "> ", followed by the screen it produced.
            Assert.Contains("> tap 3\n== پروفایل کاربری ==", run);
            Assert.Contains("user@example.com\nکد معرف", run);
            Assert.Matches(@"> tab 2\n.*\n\[1\] button: خالی کردن سبد خرید.*\nAzul\n.*\n.*\n2\n.*\nCatan\n🛒 1,850,000\n.*\n1\n", run);

            // The login is stored in this preferences file, but the password must not be written
            // into it.
            Assert.DoesNotContain("galsa123", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.preferences.json")));

            // Keeping the preferences file lets the new app start already logged in.
            using var again = new Phone(forgetLogin: false);
            again.Tab("پروفایل من");
            Assert.Contains("user@example.com", again.Screen);
        }

        [Fact]
        public void BackOnTheShellsRootAsksToLeave()
        {
            // No server is started, because the leave prompt needs none.
            using var phone = new Phone();
            phone.Do("back");
            Assert.Contains("alert: خروج / مایل به خروج هستید؟ [بله/خیر]", phone.Screen);
            phone.Do("answer no");
            Assert.DoesNotContain("alert:", phone.Screen);
            Assert.Contains("*4 صفحه نخست", phone.Screen);

            using var app = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
                { RedirectStandardInput = true, RedirectStandardOutput = true });
            // Output is read asynchronously before any input is written, so the child cannot block
            // on a full output pipe.
            var run = app.StandardOutput.ReadToEndAsync();
            app.StandardInput.Write("back\nanswer yes\n");
            app.StandardInput.Flush();
            // The child is killed after thirty seconds so a hung app does not outlive the test,
            // and its output goes into the failure message.
            bool ended = app.WaitForExit(30000);
            if (!ended)
                app.Kill();
            Assert.True(ended, "the app is still running after yes:\n" + run.Result);
        }
    }
}
