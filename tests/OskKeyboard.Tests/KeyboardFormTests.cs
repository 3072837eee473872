using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using KeyboardModels;
using Xunit;
using static OskKeyboard.Tests.TestInput;

namespace OskKeyboard.Tests
{
    public class KeyboardFormTests : IDisposable
    {
        // Each test's form is closed after it, so that its hook sees no other test's keys.
        public void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
        }

        private static OskKeyboardForm Open()
        {
            var form = new OskKeyboardForm();
            form.Show();
            return form;
        }

        private static GradientButton Key(Form form, int code) =>
            form.Controls.OfType<GradientButton>().Single(key => key.KeyCode == code);

        // PerformClick does nothing on a button that can't be selected, so the click is raised as
        // a mouse click raises it.
        private static void Click(Control key) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(key, new object[] { EventArgs.Empty });

        [Fact]
        public void MainReturnsWhileItsMutexIsHeldAndTheFormOpensBottomCentre()
        {
            // While this mutex is held here, the entry point has to return without opening any
            // form.
            using (new Mutex(true, LogResolver.ObjectLookup.Lin9sIMYni(2614)))
            {
                var main = new Thread(() => typeof(OskKeyboardForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
                main.Start();
                // Fails if Main has not returned within five seconds.
                Assert.True(main.Join(5000));
            }
            Assert.Empty(Application.OpenForms.Cast<Form>());

            var form = Open();
            var area = Screen.FromControl(form).WorkingArea;
            // Centred across the working area and flush with its bottom. For example, a 1920x1040
            // area and an 800x300 form give (560, 740).
            Assert.Equal(new Point((area.Width - form.Width) / 2, area.Height - form.Height), form.Location);
        }

        [Fact]
        public void PlainKeySendsDownThenUp()
        {
            var form = Open();
            // A key outside the toggle group is released right after its press.
            Assert.Equal(new[] { "down A", "up A" }, Record(() => Click(Key(form, 'A'))));
        }

        [Fact]
        public void ToggleKeyStaysDownUntilClickedAgainAndShiftSwapsCaptions()
        {
            var form = Open();
            var shift = Key(form, 160);
            var digit = Key(form, '1');
            digit.Text = "250"; // the first CharacterMap key, as the form's lookup gives it

            // Shift is a toggle: the first click sends only the press, checks the button and swaps
            // captions.
            Assert.Equal(new[] { "down LShiftKey" }, Record(() => Click(shift)));
            Assert.True(shift.IsChecked);
            Assert.Equal("256", digit.Text);

            Assert.Equal(new[] { "up LShiftKey" }, Record(() => Click(shift)));
            Assert.False(shift.IsChecked);
            Assert.Equal("250", digit.Text);
        }

        [Fact]
        public void MousePressResyncsTogglesWithTheKeyState()
        {
            var form = Open();
            var ctrl = Key(form, 162);
            var win = Key(form, 91);
            // The click really holds Ctrl down. Both checks are then set against the true key
            // state, so the mouse press's resync has to correct each.
            Click(ctrl);
            ctrl.IsChecked = false;
            win.IsChecked = true;

            Send(MouseRecord(0x2));

            Assert.True(ctrl.IsChecked);
            Assert.False(win.IsChecked);
        }

        [Fact]
        public void ClosingReleasesAHeldToggleAndStopsTheHook()
        {
            var form = Open();
            var alt = Key(form, 164);
            Click(alt);

            // Closing sends the release for the Alt still held.
            Assert.Equal(new[] { "up LMenu" }, Record(form.Close));

            // The form's hook is stopped, so a real Alt press and release no longer touches the
            // button.
            Send(KeyRecord(164, 0), KeyRecord(164, 2));
            Assert.False(alt.IsChecked);
        }
    }
}
