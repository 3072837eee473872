using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OskKeyboard;

namespace OskHook
{
    /// <summary>
    /// Follows the real keyboard and mouse through Windows' low-level hooks and raises their
    /// events as KeyDown, KeyUp and MouseActivity.
    /// </summary>
    internal class UserActivityHook
    {
        private const int KeyboardHookId = 13, MouseHookId = 14;

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseEventHandler MouseActivity;

        // The delegates are kept in fields so that they live as long as the hooks that call them.
        private readonly NativeMethods.HookProc keyboardProc, mouseProc;
        private IntPtr keyboardHook, mouseHook;

        public UserActivityHook()
        {
            keyboardProc = KeyboardHookProc;
            mouseProc = MouseHookProc;
        }

        public void Start()
        {
            var module = Marshal.GetHINSTANCE(typeof(UserActivityHook).Module);
            keyboardHook = NativeMethods.SetWindowsHookEx(KeyboardHookId, keyboardProc, module, 0);
            mouseHook = NativeMethods.SetWindowsHookEx(MouseHookId, mouseProc, module, 0);
        }

        public void Stop()
        {
            NativeMethods.UnhookWindowsHookEx(keyboardHook);
            NativeMethods.UnhookWindowsHookEx(mouseHook);
            keyboardHook = mouseHook = IntPtr.Zero;
        }

        private IntPtr KeyboardHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0)
            {
                // WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN and WM_SYSKEYUP; lParam points at the
                // KBDLLHOOKSTRUCT, whose first field is the virtual-key code.
                var message = wParam.ToInt32();
                var args = new KeyEventArgs((Keys)Marshal.ReadInt32(lParam));
                if (message == 0x100 || message == 0x104)
                    KeyDown?.Invoke(this, args);
                else if (message == 0x101 || message == 0x105)
                    KeyUp?.Invoke(this, args);
            }
            return NativeMethods.CallNextHookEx(keyboardHook, code, wParam, lParam);
        }

        private IntPtr MouseHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            if (code >= 0)
            {
                // lParam points at the MSLLHOOKSTRUCT: the position, then mouseData, whose high
                // word is the wheel delta.
                var message = wParam.ToInt32();
                var button = message == 0x201 || message == 0x202 ? MouseButtons.Left
                    : message == 0x204 || message == 0x205 ? MouseButtons.Right : MouseButtons.None;
                var clicks = message == 0x201 || message == 0x204 ? 1 : 0;
                var delta = message == 0x20A ? Marshal.ReadInt32(lParam, 8) >> 16 : 0;
                MouseActivity?.Invoke(this, new MouseEventArgs(button, clicks,
                    Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4), delta));
            }
            return NativeMethods.CallNextHookEx(mouseHook, code, wParam, lParam);
        }
    }
}
