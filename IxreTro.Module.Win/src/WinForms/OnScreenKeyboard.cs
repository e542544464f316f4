using System.Configuration;
using System.Diagnostics;

namespace IxreTro.Module.Win.WinForms {
    /// <summary>
    /// Shows and hides the system's on-screen keyboard program, named by the application setting
    /// "OnScreenKeyboard" (Windows' osk.exe when it is not set).
    /// </summary>
    public static class OnScreenKeyboard {
        static Process keyboard;

        public static void Toggle() {
            if (keyboard != null && !keyboard.HasExited)
                Stop();
            else
                keyboard = Process.Start(ConfigurationManager.AppSettings["OnScreenKeyboard"] ?? "osk.exe");
        }

        /// <summary>
        /// Closes the keyboard if this program started it and it is still running.
        /// </summary>
        public static void Stop() {
            if (keyboard != null && !keyboard.HasExited)
                keyboard.Kill();
            keyboard = null;
        }
    }
}
