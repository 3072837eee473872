/*
 * Gives derived forms a background painted as a vertical gradient, black at the top to very dark
 * grey at the bottom, across the client area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace OskKeyboard {
    public class FormBase : Form {

        private class GradientColors {
            internal Color GradientStart = Color.FromArgb(0, 0, 0);
            internal Color GradientEnd = Color.FromArgb(17, 17, 17);
        }
        private GradientColors colors = new GradientColors();
        
        #region Constructor
        /// <summary>Konstruktor</summary>
        public FormBase() {
        }
        #endregion

        #region Methods
        /// <summary>Event OnPaint</summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e) {
            var bgRect = ClientRectangle;
            // An empty client area is skipped because LinearGradientBrush rejects a zero-size
            // rectangle, so base.OnPaint does not run then either.
            if(!bgRect.IsEmpty) {
                using (Brush b = new LinearGradientBrush(this.ClientRectangle, colors.GradientStart, colors.GradientEnd, LinearGradientMode.Vertical)) {
                    e.Graphics.FillRectangle(b, ClientRectangle);
                }
                // Base painting comes after the fill so Paint handlers draw over the gradient.
                base.OnPaint(e);
            }
        }
        #endregion
    }
}
