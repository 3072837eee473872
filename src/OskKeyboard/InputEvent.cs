using System;
using System.Runtime.InteropServices;

namespace OskKeyboard
{
    /// <summary>
    /// Windows' INPUT record: a 32-bit type, then a union of the mouse and keyboard records that
    /// starts at pointer alignment. Each record opens with a pointer-sized slot lying over Type, so
    /// it starts 4 bytes in on 32-bit and 8 on 64-bit, as the union does.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct InputEvent
    {
        [FieldOffset(0)] public int Type;
        [FieldOffset(0)] public KeyboardInput Keyboard;
        [FieldOffset(0)] public MouseInput Mouse;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct KeyboardInput
    {
        private IntPtr TypeSlot;
        public short VirtualKey;
        public short ScanCode;
        public int Flags;
        public int Time;
        public IntPtr ExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct MouseInput
    {
        private IntPtr TypeSlot;
        public int X;
        public int Y;
        public int MouseData;
        public int Flags;
        public int Time;
        public IntPtr ExtraInfo;
    }
}
