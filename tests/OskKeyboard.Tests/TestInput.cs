using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using OskHook;
using OskKeyboard;

namespace OskKeyboard.Tests
{
    /// <summary>Injects input through the program's own SendInput and records what a hook sees.</summary>
    internal static class TestInput
    {
        internal static InputEvent KeyRecord(int code, int flags)
        {
            // Type 1 is a keyboard record. Its other fields stay zero, so the flags alone choose
            // press or release.
            var input = new InputEvent { Type = 1 };
            input.Keyboard.VirtualKey = (short)code;
            input.Keyboard.Flags = flags;
            return input;
        }

        internal static InputEvent MouseRecord(int flags, int data = 0)
        {
            // Type 0 is a mouse record; data carries the wheel amount.
            var input = new InputEvent { Type = 0 };
            input.Mouse.Flags = flags;
            input.Mouse.MouseData = data;
            return input;
        }

        internal static uint Send(params InputEvent[] inputs)
        {
            // The size comes from the first record, so an empty call throws here.
            return NativeMethods.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(inputs[0]));
        }

        /// <summary>Runs the action under a hook of its own and returns the events it raised.</summary>
        internal static List<string> Record(Action action)
        {
            var seen = new List<string>();
            var hook = new UserActivityHook();
            hook.KeyDown += (s, e) => seen.Add("down " + e.KeyCode);
            hook.KeyUp += (s, e) => seen.Add("up " + e.KeyCode);
            hook.MouseActivity += (s, e) => seen.Add($"mouse {e.Button} {e.Clicks} {e.Delta}");
            hook.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped in finally, so a failing action leaves no hook recording later tests'
                // input.
                hook.Stop();
            }
            return seen;
        }
    }
}
