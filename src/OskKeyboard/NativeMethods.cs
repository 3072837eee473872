using System;
using System.Runtime.InteropServices;

namespace OskKeyboard
{
    /// <summary>
    /// The user32 input functions that the keyboard form and the activity hook call.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Signature of a hook callback. A delegate passed to SetWindowsHookEx must stay referenced
        /// while the hook is installed, or the collector can free it while Windows still calls it.
        /// </summary>
        internal delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns how many records were inserted; fewer than count means input was blocked.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern uint SendInput(uint count, InputEvent[] inputs, int size);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetMessageExtraInfo();

        [DllImport("user32.dll")]
        internal static extern short GetAsyncKeyState(int virtualKey);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr SetWindowsHookEx(int hookId, HookProc proc, IntPtr module, uint threadId);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        internal static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);
    }
}
