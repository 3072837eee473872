using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using KeyboardModels;
using KeyTables;
using OskHook;

namespace OskKeyboard
{
    public partial class OskKeyboardForm
    {
        private int nextKeyLeft, nextKeyTop;

        public OskKeyboardForm()
        {
            ButtonSize = 48;
            ButtonMargin = 4;
            ActivateMessage = 0x21; // WM_MOUSEACTIVATE

            KeyGroups.Clear();
            ToggleKeysByCode.Clear();
            nextKeyLeft = nextKeyTop = ButtonMargin;
            KeyButton1 = AddKey("Esc", KeyCodeTable.Code27);
            KeyButton2 = AddKey("F1", KeyCodeTable.Code112);
            KeyButton3 = AddKey("F2", KeyCodeTable.Code113);
            KeyButton4 = AddKey("F3", KeyCodeTable.Code114);
            KeyButton5 = AddKey("F4", KeyCodeTable.Code115);
            KeyButton6 = AddKey("F5", KeyCodeTable.Code116);
            KeyButton7 = AddKey("F6", KeyCodeTable.Code117);
            KeyButton8 = AddKey("F7", KeyCodeTable.Code118);
            KeyButton9 = AddKey("F8", KeyCodeTable.Code119);
            KeyButton10 = AddKey("F9", KeyCodeTable.Code120);
            KeyButton11 = AddKey("F10", KeyCodeTable.Code121);
            KeyButton12 = AddKey("F11", KeyCodeTable.Code122);
            KeyButton13 = AddKey("F12", KeyCodeTable.Code123);
            NextRow();
            KeyButton14 = AddKey("`", KeyCodeTable.Code192);
            KeyButton15 = AddKey("1", '1');
            KeyButton16 = AddKey("2", '2');
            KeyButton17 = AddKey("3", '3');
            KeyButton18 = AddKey("4", '4');
            KeyButton19 = AddKey("5", '5');
            KeyButton20 = AddKey("6", '6');
            KeyButton21 = AddKey("7", '7');
            KeyButton22 = AddKey("8", '8');
            KeyButton23 = AddKey("9", '9');
            KeyButton24 = AddKey("0", '0');
            KeyButton25 = AddKey("-", KeyCodeTable.Code189);
            KeyButton26 = AddKey("=", KeyCodeTable.Code187);
            KeyButton27 = AddKey("Backspace", KeyCodeTable.Code8, 2f);
            NextRow();
            KeyButton28 = AddKey("Tab", KeyCodeTable.Code9, 1.5f);
            KeyButton29 = AddKey("Q", 'Q');
            KeyButton30 = AddKey("W", 'W');
            KeyButton31 = AddKey("E", 'E');
            KeyButton32 = AddKey("R", 'R');
            KeyButton33 = AddKey("T", 'T');
            KeyButton34 = AddKey("Y", 'Y');
            KeyButton35 = AddKey("U", 'U');
            KeyButton36 = AddKey("I", 'I');
            KeyButton37 = AddKey("O", 'O');
            KeyButton38 = AddKey("P", 'P');
            KeyButton39 = AddKey("[", KeyCodeTable.Code219);
            KeyButton40 = AddKey("]", KeyCodeTable.Code221);
            KeyButton41 = AddKey("\\", KeyCodeTable.Code220, 1.5f);
            NextRow();
            KeyButton42 = AddKey("Caps", KeyCodeTable.Code20, 1.75f);
            KeyButton43 = AddKey("A", 'A');
            KeyButton44 = AddKey("S", 'S');
            KeyButton45 = AddKey("D", 'D');
            KeyButton46 = AddKey("F", 'F');
            KeyButton47 = AddKey("G", 'G');
            KeyButton48 = AddKey("H", 'H');
            KeyButton49 = AddKey("J", 'J');
            KeyButton50 = AddKey("K", 'K');
            KeyButton51 = AddKey("L", 'L');
            KeyButton52 = AddKey(";", KeyCodeTable.Code186);
            KeyButton53 = AddKey("'", KeyCodeTable.Code222);
            KeyButton54 = AddKey("Enter", KeyCodeTable.Code13, 2.25f);
            NextRow();
            KeyButton55 = AddKey("Shift", KeyCodeTable.Code160, 2.25f);
            KeyButton56 = AddKey("Z", 'Z');
            KeyButton57 = AddKey("X", 'X');
            KeyButton58 = AddKey("C", 'C');
            KeyButton59 = AddKey("V", 'V');
            KeyButton60 = AddKey("B", 'B');
            KeyButton61 = AddKey("N", 'N');
            KeyButton62 = AddKey("M", 'M');
            KeyButton63 = AddKey(",", KeyCodeTable.Code188);
            KeyButton64 = AddKey(".", KeyCodeTable.Code190);
            KeyButton65 = AddKey("/", KeyCodeTable.Code191);
            KeyButton66 = AddKey("Shift", KeyCodeTable.Code161, 2.75f);
            NextRow();
            KeyButton67 = AddKey("Ctrl", KeyCodeTable.Code162, 1.5f);
            KeyButton68 = AddKey("Win", KeyCodeTable.Code91, 1.25f);
            KeyButton69 = AddKey("Alt", KeyCodeTable.Code164, 1.25f);
            KeyButton70 = AddKey("Space", KeyCodeTable.Code32, 5.75f);
            KeyButton71 = AddKey("Alt", KeyCodeTable.Code165, 1.25f);
            KeyButton72 = AddKey("Win", KeyCodeTable.Code92, 1.25f);
            KeyButton73 = AddKey("Apps", KeyCodeTable.Code93, 1.25f);
            KeyButton74 = AddKey("Ctrl", KeyCodeTable.Code163, 1.5f);
            NextRow();
            KeyButton75 = AddKey("Left", KeyCodeTable.Code37);
            KeyButton76 = AddKey("Up", KeyCodeTable.Code38);
            KeyButton77 = AddKey("Down", KeyCodeTable.Code40);
            KeyButton78 = AddKey("Right", KeyCodeTable.Code39);
            foreach (var key in new[] { KeyButton55, KeyButton66, KeyButton67, KeyButton68, KeyButton69, KeyButton71, KeyButton72, KeyButton74 })
                AddToGroup(ToggleKeysByCode, key);

            ClientSize = new Size(KeyButton66.Right + ButtonMargin, KeyButton78.Bottom + ButtonMargin);
            StartPosition = FormStartPosition.Manual;
            TopMost = true;

            HookListener = new UserActivityHook();
            ToggleHookSubscriptions(true);
            HookListener.Start();
            Load += CenterFormOnScreen;
        }

        /// <summary>
        /// Adds a key to the right of the last one in its row. The width is in keys, each taking
        /// in the margin that it spans.
        /// </summary>
        private GradientButton AddKey(string caption, int code, float width = 1f)
        {
            var key = new GradientButton();
            key.KeyCode = (short)code;
            key.Text = KeyLabels.TryGetValue(((Keys)code).ToString(), out var label) ? label : caption;
            key.Bounds = new Rectangle(nextKeyLeft, nextKeyTop, (int)(width * (ButtonSize + ButtonMargin)) - ButtonMargin, ButtonSize);
            key.Click += HandleKeyClick;
            nextKeyLeft = key.Right + ButtonMargin;
            Controls.Add(key);
            AddToGroup(KeyGroups, key);
            return key;
        }

        private void NextRow()
        {
            nextKeyLeft = ButtonMargin;
            nextKeyTop += ButtonSize + ButtonMargin;
        }

        private static void AddToGroup(IDictionary<short, IList<GradientButton>> groups, GradientButton key)
        {
            if (!groups.TryGetValue(key.KeyCode, out var keys))
                groups.Add(key.KeyCode, keys = new List<GradientButton>());
            keys.Add(key);
        }

        /// <summary>The form never takes the focus, so keys go to the application that has it.</summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                createParams.ExStyle |= KeyCodeTable.FlagBit27;
                return createParams;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == ActivateMessage)
            {
                m.Result = (IntPtr)KeyCodeTable.Code3;
                return;
            }
            base.WndProc(ref m);
        }

        private static void InitializeKeyGroups()
        {
            KeyGroups = new Dictionary<short, IList<GradientButton>>();
            ToggleKeysByCode = new Dictionary<short, IList<GradientButton>>();
        }

        // The hidden strings are not decoded here: each id stands for itself.
        private static object LookupObjectById(int id) => id.ToString();

        private void HandleKeyDown(object sender, KeyEventArgs e) => ShowKeyState((short)e.KeyCode, true);

        private void HandleKeyUp(object sender, KeyEventArgs e) => ShowKeyState((short)e.KeyCode, false);

        /// <summary>
        /// Checks the key's buttons while it is down. Shift swaps each caption that CharacterMap
        /// holds for its shifted one, and back.
        /// </summary>
        private void ShowKeyState(short code, bool down)
        {
            if (KeyGroups.TryGetValue(code, out var keys))
                foreach (var key in keys)
                    key.IsChecked = down;
            if (code != KeyCodeTable.Code160 && code != KeyCodeTable.Code161)
                return;
            foreach (var group in KeyGroups.Values)
                foreach (var key in group)
                    foreach (var pair in CharacterMap)
                        if (key.Text == (down ? pair.Key : pair.Value))
                        {
                            key.Text = down ? pair.Value : pair.Key;
                            break;
                        }
        }

        private void HandleMouseEvent(object sender, MouseEventArgs e)
        {
            if (e.Clicks > 0)
                RefreshKeyStates();
        }

        private void RefreshKeyStates()
        {
            foreach (var group in ToggleKeysByCode)
                foreach (var key in group.Value)
                    key.IsChecked = NativeMethods.GetAsyncKeyState(group.Key) < 0;
        }

        /// <summary>Queues the key-up record of the key, in the same form as SendKeyDown.</summary>
        private void SendKeyUp(short keyCode)
        {
            var inputs = new InputEvent[1];
            inputs[0].Type = 1;
            inputs[0].Keyboard.VirtualKey = keyCode;
            inputs[0].Keyboard.Flags = KeyCodeTable.Code2;
            inputs[0].Keyboard.ExtraInfo = NativeMethods.GetMessageExtraInfo();
            if (NativeMethods.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(inputs[0])) < inputs.Length)
                LogInfoMessage(string.Concat("SendInput failed: ", Marshal.GetLastWin32Error().ToString()));
        }

        private void RaiseFormClosing(object sender, CancelEventArgs e) => base.OnClosing(e);

        private static bool IsKeyHeld(GradientButton key) => key.IsChecked;
        private static short GetKeyCode(GradientButton key) => key.KeyCode;
        private static void LogInfoMessage(string message) => Log.LogInfo(message);
        private static Rectangle GetScreenWorkingArea(Form form) => Screen.FromControl(form).WorkingArea;
        private static void SetFormLocation(Form form, Point location) => form.Location = location;
        private static int GetControlWidth(Control control) => control.Width;
        private static int GetControlHeight(Control control) => control.Height;
        private static void StopActivityHook(UserActivityHook hook) => hook.Stop();
    }
}
