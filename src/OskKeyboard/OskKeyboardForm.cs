using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using KeyboardModels;
using OskHook;

namespace OskKeyboard
{
      public partial class OskKeyboardForm : FormBase
    {
        /// <summary>
        /// Set to null when the form closes. ToggleHookSubscriptions would then throw, so it must
        /// not run after closing.
        /// </summary>
        private UserActivityHook HookListener;

        private static readonly IDictionary<string, string> CharacterMap ;
        private static IDictionary<string, string> KeyLabels;

         private static IDictionary<short, IList<GradientButton>>
             KeyGroups;


        /// <summary>
        /// Buttons grouped by virtual-key code. OnClosing reads the first entry of each list, so
        /// every list must hold at least one button.
        /// </summary>
        private static IDictionary<short, IList<GradientButton>>
            ToggleKeysByCode;

        private readonly int ButtonSize ;
        private readonly int ActivateMessage ;
        private readonly int ButtonMargin ;

        private IContainer components;
        private GradientButton KeyButton1;
        private GradientButton KeyButton2;
        private GradientButton KeyButton3;
        private GradientButton KeyButton4;
        private GradientButton KeyButton5;
        private GradientButton KeyButton6;
        private GradientButton KeyButton7;
        private GradientButton KeyButton8;
        private GradientButton KeyButton9;
        private GradientButton KeyButton10;
        private GradientButton KeyButton11;
        private GradientButton KeyButton12;
        private GradientButton KeyButton13;
        private GradientButton KeyButton14;
        private GradientButton KeyButton15;
        private GradientButton KeyButton16;
        private GradientButton KeyButton17;
        private GradientButton KeyButton18;
        private GradientButton KeyButton19;
        private GradientButton KeyButton20;
        private GradientButton KeyButton21;
        private GradientButton KeyButton22;
        private GradientButton KeyButton23;
        private GradientButton KeyButton24;
        private GradientButton KeyButton25;
        private GradientButton KeyButton26;
        private GradientButton KeyButton27;
        private GradientButton KeyButton28;
        private GradientButton KeyButton29;
        private GradientButton KeyButton30;
        private GradientButton KeyButton31;
        private GradientButton KeyButton32;
        private GradientButton KeyButton33;
        private GradientButton KeyButton34;
        private GradientButton KeyButton35;
        private GradientButton KeyButton36;
        private GradientButton KeyButton37;
        private GradientButton KeyButton38;
        private GradientButton KeyButton39;
        private GradientButton KeyButton40;
        private GradientButton KeyButton41;
        private GradientButton KeyButton42;
        private GradientButton KeyButton43;
        private GradientButton KeyButton44;
        private GradientButton KeyButton45;
        private GradientButton KeyButton46;
        private GradientButton KeyButton47;
        private GradientButton KeyButton48;
        private GradientButton KeyButton49;
        private GradientButton KeyButton50;
        private GradientButton KeyButton51;
        private GradientButton KeyButton52;
        private GradientButton KeyButton53;
        private GradientButton KeyButton54;
        private GradientButton KeyButton55;
        private GradientButton KeyButton56;
        private GradientButton KeyButton57;
        private GradientButton KeyButton58;
        private GradientButton KeyButton59;
        private GradientButton KeyButton60;
        private GradientButton KeyButton61;
        private GradientButton KeyButton62;
        private GradientButton KeyButton63;
        private GradientButton KeyButton64;
        private GradientButton KeyButton65;
        private GradientButton KeyButton66;
        private GradientButton KeyButton67;
        private GradientButton KeyButton68;
        private GradientButton KeyButton69;
        private GradientButton KeyButton70;
        private GradientButton KeyButton71;
        private GradientButton KeyButton72;
        private GradientButton KeyButton73;
        private GradientButton KeyButton74;
        private GradientButton KeyButton75;
        private GradientButton KeyButton76;
        private GradientButton KeyButton77;
        private GradientButton KeyButton78;



        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);


        /// <summary>
        /// Fills both lookup tables once per type. Dictionary.Add throws on a duplicate key, so a
        /// repeated key makes the type initializer fail and the form can no longer be created.
        /// </summary>
        static OskKeyboardForm()
        {
            InitializeKeyGroups();

            CharacterMap = new Dictionary<string, string>();
            CharacterMap.Add((string)LookupObjectById(250), (string)LookupObjectById(256));
            CharacterMap.Add((string)LookupObjectById(262), (string)LookupObjectById(268));
            CharacterMap.Add((string)LookupObjectById(274), (string)LookupObjectById(280));
            CharacterMap.Add((string)LookupObjectById(286), (string)LookupObjectById(292));
            CharacterMap.Add((string)LookupObjectById(298), (string)LookupObjectById(304));
            CharacterMap.Add((string)LookupObjectById(310), (string)LookupObjectById(316));
            CharacterMap.Add((string)LookupObjectById(322), (string)LookupObjectById(328));
            CharacterMap.Add((string)LookupObjectById(336), (string)LookupObjectById(342));
            CharacterMap.Add((string)LookupObjectById(348), (string)LookupObjectById(354));
            CharacterMap.Add((string)LookupObjectById(360), (string)LookupObjectById(366));
            CharacterMap.Add((string)LookupObjectById(372), (string)LookupObjectById(378));
            CharacterMap.Add((string)LookupObjectById(384), (string)LookupObjectById(390));
            CharacterMap.Add((string)LookupObjectById(396), (string)LookupObjectById(402));
            CharacterMap.Add((string)LookupObjectById(408), (string)LookupObjectById(414));
            CharacterMap.Add((string)LookupObjectById(420), (string)LookupObjectById(426));
            CharacterMap.Add((string)LookupObjectById(432), (string)LookupObjectById(438));
            CharacterMap.Add((string)LookupObjectById(444), (string)LookupObjectById(450));
            CharacterMap.Add((string)LookupObjectById(456), (string)LookupObjectById(462));
            CharacterMap.Add((string)LookupObjectById(468), (string)LookupObjectById(474));
            CharacterMap.Add((string)LookupObjectById(480), (string)LookupObjectById(486));
            CharacterMap.Add((string)LookupObjectById(492), (string)LookupObjectById(498));

            KeyLabels = new Dictionary<string, string>();
            // Each KeyLabels value uses the same lookup id as a CharacterMap key (372, 384, 396
            // and on), so every label value is also a CharacterMap key.
            KeyLabels.Add((string)LookupObjectById(504), (string)LookupObjectById(372));
            KeyLabels.Add((string)LookupObjectById(522), (string)LookupObjectById(384));
            KeyLabels.Add((string)LookupObjectById(542), (string)LookupObjectById(396));
            KeyLabels.Add((string)LookupObjectById(562), (string)LookupObjectById(420));
            KeyLabels.Add((string)LookupObjectById(588), (string)LookupObjectById(432));
            KeyLabels.Add((string)LookupObjectById(614), (string)LookupObjectById(408));
            KeyLabels.Add((string)LookupObjectById(632), (string)LookupObjectById(444));
            KeyLabels.Add((string)LookupObjectById(648), (string)LookupObjectById(456));
            KeyLabels.Add((string)LookupObjectById(666), (string)LookupObjectById(468));
            KeyLabels.Add((string)LookupObjectById(686), (string)LookupObjectById(480));
            KeyLabels.Add((string)LookupObjectById(712), (string)LookupObjectById(492));
        }

        /// <summary>
        /// Each call with true adds the handlers again, and a second call would run every handler
        /// twice per event. Removing a handler that was never added does nothing.
        /// </summary>
        private void ToggleHookSubscriptions(bool enabled)
        {
            if (enabled)
            {
                HookListener.KeyDown += HandleKeyDown;
                HookListener.KeyUp += HandleKeyUp;
                HookListener.MouseActivity += HandleMouseEvent;
            }
            else
            {
                HookListener.MouseActivity -= HandleMouseEvent;
                HookListener.KeyDown -= HandleKeyDown;
                HookListener.KeyUp -= HandleKeyUp;
            }
        }

        /// <summary>
        /// Centres the form horizontally and puts its bottom edge at the bottom of the working
        /// area. For a 1920x1040 area at (0, 0) and an 800x300 form, the location is (560, 740).
        /// </summary>
        private void CenterFormOnScreen(object sender, EventArgs e)
        {
            RefreshKeyStates();
            var workingArea = GetScreenWorkingArea(this);
            SetFormLocation(this, new Point(workingArea.X + (workingArea.Width - GetControlWidth(this)) / 2,
                workingArea.Bottom - GetControlHeight(this)));
        }

        /// <summary>
        /// Keys in ToggleKeysByCode whose first button is held get SendKeyUp before the form goes
        /// away, so they are not left held in the target application.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            foreach (var entry in ToggleKeysByCode)
            {
                if (IsKeyHeld(entry.Value[0]))
                    SendKeyUp(entry.Key);
            }

            RaiseFormClosing(this, e);
            // Handlers are detached before the hook is stopped and released, so the hook no longer
            // calls into this form.
            ToggleHookSubscriptions(false);
            StopActivityHook(HookListener);

            HookListener = null;
        }

        private void HandleKeyClick(object sender, EventArgs e)
        {
            var key = sender as GradientButton;

            if (key == null) return;
            ProcessKeyPress(key);
        }

        /// <summary>
        /// Codes in ToggleKeysByCode act as toggles: one click sends SendKeyDown and the next sends
        /// SendKeyUp, depending on whether the button is held. Every other key gets both calls
        /// in one click.
        /// </summary>
        private void ProcessKeyPress(GradientButton key)
        {
            short keyCode = GetKeyCode(key);
            if (ToggleKeysByCode.ContainsKey(keyCode))
            {
                if (!IsKeyHeld(key))
                {
                    SendKeyDown(keyCode);
                    return;
                }

                SendKeyUp(keyCode);
                return;
            }

            SendKeyDown(keyCode);
            // Waits 10 ms between the two calls. This blocks the UI thread for that time.
            Thread.Sleep(10);
            SendKeyUp(keyCode);
        }

        /// <summary>
        /// Queues one INPUT record. Type 1 is INPUT_KEYBOARD, and the flags are left at zero, which
        /// SendInput treats as a key-down of VirtualKey.
        /// </summary>
        private void SendKeyDown(short keyCode)
        {
            InputEvent[] inputs;

            inputs = new InputEvent[1];
            inputs[0].Type = 1;
            inputs[0].Keyboard.VirtualKey = keyCode;
            inputs[0].Keyboard.ExtraInfo =
                NativeMethods.GetMessageExtraInfo();
             // SendInput returns how many records it inserted, so any count below the array length
             // counts as a failure. The size passed must match the native INPUT size or nothing is
             // sent.
             if (NativeMethods.SendInput((uint) inputs.Length, inputs,
                      Marshal.SizeOf(inputs[0])) < inputs.Length)
             {
                 LogInfoMessage(string.Concat("SendInput failed: ", Marshal.GetLastWin32Error().ToString()));
             }
        }
    }

}
