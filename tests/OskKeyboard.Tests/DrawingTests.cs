using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using ImageEffects;
using KeyboardModels;
using Xunit;

namespace OskKeyboard.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Renders the control at its own size, so the tests read the pixels it paints itself.
        /// </summary>
        private static Bitmap Draw(Control control)
        {
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        /// <summary>
        /// Allows a summed R, G and B difference of up to 20, so gradient rounding does not fail a
        /// test. Alpha is never compared.
        /// </summary>
        private static void AssertNear(Color expected, Color actual) =>
            Assert.True(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) <= 20,
                $"expected about {expected}, got {actual}");

        [Fact]
        public void SettingIsCheckedRaisesCheckChangedUntilTheHandlerIsRemoved()
        {
            var button = new GradientButton();
            var seen = new List<bool>();
            EventHandler<CheckChangedEventArgs> handler = (s, e) => seen.Add(e.Checked);

            button.AddCheckChangedHandler(handler);
            button.IsChecked = true;
            button.RemoveCheckChangedHandler(handler);
            button.IsChecked = false;

            // Only the first change is recorded, because setting false after the handler was
            // removed raises nothing it sees.
            Assert.Equal(new[] { true }, seen);
        }

        [Fact]
        public void ButtonPaintsTheGradientOfItsCheckedState()
        {
            var button = new GradientButton();
            var notChecked = Draw(button);
            button.IsChecked = true;
            var isChecked = Draw(button);

            // Rows 1 and Height - 2 lie just inside the top and bottom, at the two ends of the
            // vertical gradient.
            AssertNear(Color.FromArgb(214, 230, 251), notChecked.GetPixel(5, 1));
            AssertNear(Color.FromArgb(154, 187, 234), notChecked.GetPixel(5, button.Height - 2));
            AssertNear(Color.FromArgb(254, 151, 84), isChecked.GetPixel(5, 1));
            AssertNear(Color.FromArgb(255, 199, 131), isChecked.GetPixel(5, button.Height - 2));
        }

        [Theory]
        [InlineData(64, 64, 25)]   // 107x31 button: the image goes to (38, 0, 30, 30)
        [InlineData(200, 100, 15)] // wider than it is tall, yet the height decides: (23, 0, 60, 30)
        public void ButtonScalesALargerBackgroundImageToFit(int width, int height, int outsideX)
        {
            var image = new Bitmap(width, height);
            using (var g = Graphics.FromImage(image))
                g.Clear(Color.Red);
            var button = new GradientButton { BackgroundImage = image };

            var drawn = Draw(button);

            // (53, 15) falls inside both scaled images: x from 38 to 67 and from 23 to 82. Each
            // outsideX lies left of its image.
            AssertNear(Color.Red, drawn.GetPixel(53, 15));
            Assert.NotEqual(Color.Red.ToArgb(), drawn.GetPixel(outsideX, 15).ToArgb());
        }

        [Fact]
        public void FormBasePaintsItsGradientFromTopToBottom()
        {
            var form = new FormBase { ClientSize = new Size(100, 200) };
            var bitmap = new Bitmap(100, 200);
            using (var g = Graphics.FromImage(bitmap))
                typeof(FormBase).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { new PaintEventArgs(g, form.ClientRectangle) });

            // Row 0 is black and row 199 slightly lighter. The last assert pins the direction,
            // which the tolerance alone would not.
            AssertNear(Color.FromArgb(0, 0, 0), bitmap.GetPixel(50, 0));
            AssertNear(Color.FromArgb(17, 17, 17), bitmap.GetPixel(50, 199));
            Assert.True(bitmap.GetPixel(50, 199).R > bitmap.GetPixel(50, 0).R);
        }

        [Fact]
        public void ProcessImageReturnsAnEqualCopy()
        {
            var source = new Bitmap(3, 2);
            source.SetPixel(1, 1, Color.FromArgb(10, 200, 30));
            source.SetPixel(2, 0, Color.FromArgb(250, 5, 90));

            // The result must be a new bitmap with every pixel equal to the source.
            var copy = (Bitmap)ImageProcessor.ProcessImage(source);

            Assert.NotSame(source, copy);
            Assert.Equal(source.Size, copy.Size);
            for (int x = 0; x < 3; x++)
                for (int y = 0; y < 2; y++)
                    Assert.Equal(source.GetPixel(x, y), copy.GetPixel(x, y));
        }

        [Fact]
        public void CreateColorMatrixAppliesTheRightMatrixFirst()
        {
            // Builds a 5x5 identity as jagged float rows, the shape CreateColorMatrix takes.
            object[] Identity() => Enumerable.Range(0, 5).Select(r => (object)Enumerable.Range(0, 5).Select(c => r == c ? 1f : 0f).ToArray()).ToArray();
            var left = Identity();
            ((float[])left[0])[0] = 2f;  // doubles red
            var right = Identity();
            ((float[])right[3])[0] = 0.5f; // adds half the alpha to red

            var product = (ColorMatrix)ImageProcessor.CreateColorMatrix(left, right);

            Assert.Equal(2f, product[0, 0]);
            // With right applied first, red gains half the alpha and is then doubled: 0.5 × 2 = 1
            // at [3, 0]. The other order gives 0.5.
            Assert.Equal(1f, product[3, 0]);
        }
    }
}
