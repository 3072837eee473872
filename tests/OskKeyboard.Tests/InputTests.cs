using System.IO;
using Xunit;
using static OskKeyboard.Tests.TestInput;

namespace OskKeyboard.Tests
{
    public class InputTests
    {
        [Fact]
        public void HookRaisesInjectedKeysAndMouseUntilStopped()
        {
            // Key flag 0 presses and 2 releases. Mouse flag 0x2 is a left press, and 0x800 a wheel
            // turn of 120.
            var inputs = new[] { KeyRecord('Q', 0), KeyRecord('Q', 2), MouseRecord(0x2), MouseRecord(0x800, 120) };

            var seen = Record(() => Assert.Equal((uint)inputs.Length, Send(inputs)));
            Send(inputs); // the hook that recorded them is stopped now

            Assert.Equal(new[] { "down Q", "up Q", "mouse Left 1 0", "mouse None 0 120" }, seen);
        }

        [Fact]
        public void LogInfoAppendsALineToTheLogBesideTheProgram()
        {
            var path = Path.ChangeExtension(typeof(OskKeyboardForm).Assembly.Location, ".log");
            // Deleted first, so the file holds only this test's two lines, in order.
            File.Delete(path);

            Log.LogInfo("SendInput failed: 5");
            Log.LogInfo("SendInput failed: 87");

            Assert.Equal(new[] { "SendInput failed: 5", "SendInput failed: 87" }, File.ReadAllLines(path));
        }
    }
}
