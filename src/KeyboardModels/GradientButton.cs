/*
 * Draws a Windows Forms button as a vertical two-colour gradient with a one-pixel border, an
 * optional fitted background image and aligned text, all from a Paint handler. The mouse overrides
 * choose which stored colours go into the shared fields gradientTop, gradientBottom and
 * currentTextColor, then repaint. PaintButton reads those fields. The checked state overrides the
 * gradient when painting and raises a CheckChanged notification through the control's Events list,
 * keyed by one static object. The font family and the alignment names come from LookupString by
 * number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using OskKeyboard;

namespace KeyboardModels {
    partial class GradientButton : Button {
        /// <summary>
        /// The first eight hold the configured colours. gradientTop, gradientBottom and
        /// currentTextColor hold what the next paint uses, and the mouse overrides and the
        /// NormalColor, HoverColor and AccentColor setters reassign them.
        /// </summary>
        Color normalColor, hoverColor, pressedColor, disabledColor, checkedColor, focusColor,
            accentColor, borderColor, gradientTop, gradientBottom, currentTextColor;

        /// <summary>
        /// isHighlighted turns on anti-aliasing and ClearType text. isChecked selects the checked
        /// gradient and border colour. showFocusRectangle adds a dotted inner border, but only
        /// while Focused is true.
        /// </summary>
        bool isHighlighted, isChecked, showFocusRectangle;

        short keyCode;

        /// <summary>
        /// Shared key under which each instance stores its CheckChanged handlers in its own Events
        /// list.
        /// </summary>
        static readonly object CheckChangedEventKey;
        
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GradientButton() {
            InitializeComponent( this );
            // With PaintButton's one-pixel shrink, this default size gives a 106x30 border
            // rectangle.
            Size = new Size( 107, 31 );

            pressedColor = MakeColor( 255, 240, 197 );
            accentColor = MakeColor( 59, 97, 156 );
            hoverColor = MakeColor( 154, 187, 234 );
            borderColor = MakeColor( 0, 0, 128 );
            normalColor = MakeColor( 214, 230, 251 );
            // At rest the gradient runs from normalColor at the top to hoverColor at the bottom,
            // and the border uses accentColor.
            gradientTop = normalColor;
            gradientBottom = hoverColor;
            currentTextColor = accentColor;
            disabledColor = MakeColor( 255, 213, 152 );
            checkedColor = MakeColor( 254, 151, 84 );
            focusColor = MakeColor( 255, 199, 131 );
            // With Selectable off, the control is not meant to take focus, and PaintButton draws
            // the dotted focus border only when Focused is true.
            SetStyle( ControlStyles.Selectable, false);
            // The family name is resolved by number. The last argument is GDI character set 0.
            Font = new Font( LookupString( 2480 ), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0 );
            // The handler runs when the Paint event is raised, which comes after Button's own
            // painting, so it draws over the standard look.
            Paint += PaintButton;
            isHighlighted = true;
            showFocusRectangle = false;
            isChecked = false;
        }

        /// <summary>
        /// Only stored. Nothing in this class reads it.
        /// </summary>
        [Category( "Data" )]
        public short KeyCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return keyCode;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                keyCode = value;
            }
        }

        [Category("Appearance")]
        public Color NormalColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return normalColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // The setter repaints only on a change. Color's != also compares name and
                // known-colour state, so a named colour and an equal ARGB value count as
                // different.
                if( ColorsDiffer( normalColor, value ) ) {
                    // This also replaces gradientTop at once, so a button under the mouse loses
                    // its hover top colour until the next enter or leave.
                    gradientTop = normalColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color HoverColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return hoverColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( hoverColor, value ) ) {
                    // This also replaces gradientBottom at once, with the same effect on a hovered
                    // button.
                    gradientBottom = hoverColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category( "Appearance" )]
        public Color PressedColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return pressedColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( pressedColor, value ) ) {
                    // pressedColor becomes the gradient top while the mouse is over the button
                    // (OnMouseEnter, OnMouseUp), not while it is held down.
                    pressedColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color DisabledColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return disabledColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( disabledColor, value ) ) {
                    // disabledColor is the bottom of the hover gradient. A disabled button only
                    // draws its text in gray.
                    disabledColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color CheckedColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return checkedColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( checkedColor, value ) ) {
                    // checkedColor is the gradient top both when IsChecked is true and while a
                    // mouse button is down.
                    checkedColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color FocusColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return focusColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( focusColor, value ) )
                {
                    focusColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color AccentColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return accentColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( accentColor, value ) ) {
                    // currentTextColor outlines unchecked buttons. The text itself is drawn with
                    // ForeColor.
                    currentTextColor = accentColor = value;

                    InvalidateControl( this );
                }
            }
        }

        [Category("Appearance")]
        public Color BorderColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return borderColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                if( ColorsDiffer( borderColor, value ) ) {
                    // borderColor outlines checked buttons and becomes currentTextColor while the
                    // mouse is over the button.
                    borderColor = value;

                    InvalidateControl( this );
                }
            }
        }

        /// <summary>
        /// Read-only and hidden from the property grid. It reports the border colour an unchecked
        /// button currently uses.
        /// </summary>
        [Browsable( false )]
        public Color CurrentTextColor {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return currentTextColor; }
        }

        [Category( "Appearance" )]
        public bool IsHighlighted {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isHighlighted; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Every assignment repaints, without comparing to the old value.
                isHighlighted = value;

                InvalidateControl( this );
            }
        }

        [Category( "Appearance" )]
        public bool ShowFocusRectangle {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return showFocusRectangle; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                showFocusRectangle = value;
            }
        }

        [Category( "Appearance" )]
        public bool IsChecked {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isChecked; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                // Unlike the colour setters, nothing is compared here: each assignment repaints
                // and raises CheckChanged, even if the value is unchanged.
                isChecked = value;

                InvalidateControl( this );

                // Handlers run after the field is set, so they see the new IsChecked. The repaint
                // itself happens later.
                RaiseCheckChanged( this, new CheckChangedEventArgs( isChecked ) );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddCheckChangedHandler( EventHandler<CheckChangedEventArgs> handler ) {
            // EventHandlerList combines delegates per key, so adding the same handler twice makes
            // it run twice.
            Events.AddHandler( CheckChangedEventKey, handler );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveCheckChangedHandler( EventHandler<CheckChangedEventArgs> handler ) {
            Events.RemoveHandler( CheckChangedEventKey, handler );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnCheckChanged( CheckChangedEventArgs e ) {
            EventHandler<CheckChangedEventArgs> handler;

            // The as-cast yields null when no handler was ever added under the key.
            handler = Events[CheckChangedEventKey] as EventHandler<CheckChangedEventArgs>;

            if (handler != null) {
                handler( this, e );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void PaintButton( object sender, PaintEventArgs e ) {
            Size size = ClientSize;

            // Skipping tiny sizes keeps the gradient brush and the shrunken rectangles from
            // getting zero or negative sizes.
            if( size.Width <= 3 || size.Height <= 3 )
                return;

            Graphics g = e.Graphics;

            if( isHighlighted ) {
                g.SmoothingMode = SmoothingMode.AntiAlias;

                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            }

            // DrawRectangle covers Width+1 by Height+1 pixels, so a 107x31 client gives rect1
            // (0,0,106,30), whose outline ends on the last pixel column and row.
            Rectangle rect1 = new Rectangle( 0, 0, size.Width - 1, size.Height - 1 );

            Brush brush;

            // Checked wins over any mouse state, because the mouse handlers only change
            // gradientTop and gradientBottom.
            if( isChecked )
                brush = new LinearGradientBrush( ClientRectangle, checkedColor, focusColor, LinearGradientMode.Vertical );
            else
                brush = new LinearGradientBrush( ClientRectangle, gradientTop, gradientBottom, LinearGradientMode.Vertical );

            g.FillRectangle( brush, ClientRectangle );

            brush.Dispose();

            if( BackgroundImage != null ) {
                Image image = BackgroundImage;
                Rectangle rect2 = rect1;
                int widthExcess = rect1.Width - image.Width;
                int heightExcess = rect1.Height - image.Height;

                // When the width has less spare room than the height, in proportion to the
                // image's size, the width decides the fit.
                // An oversized image is scaled to the full width with its aspect ratio kept and
                // centred vertically. Otherwise it is drawn at its own size and centred. Integer
                // division rounds the offsets down.
                if( widthExcess * image.Height < heightExcess * image.Width ) {
                    if( widthExcess <= 0 ) {
                        // For example, a 200x50 image in a 106x30 rect1 gives excesses -94 and
                        // -20. -94*50 = -4700 < -20*200 = -4000, so h = 106*50/200 = 26 and rect2
                        // = (0,2,106,26).
                        int h = rect1.Width * image.Height / image.Width;

                        rect2 = new Rectangle( 0, ( rect1.Height - h ) / 2, rect1.Width, h );
                    }
                    else
                        rect2 = new Rectangle( widthExcess / 2, heightExcess / 2, image.Width, image.Height );
                }
                else if( heightExcess * image.Width < widthExcess * image.Height ) {
                    // This is the mirror case for height. For example, a 64x64 image on a 107x31
                    // button (rect1 106x30) gives heightExcess -34, so w = 30*64/64 = 30 and rect2
                    // = (38, 0, 30, 30). If the image has rect1's proportions and does not fit,
                    // rect2 stays rect1 and the image is scaled to fill it.
                    if( heightExcess <= 0 ) {
                        int w = rect1.Height * image.Width / image.Height;

                        rect2 = new Rectangle( ( rect1.Width - w ) / 2, 0, w, rect1.Height );
                    }
                    else
                        rect2 = new Rectangle( widthExcess / 2, heightExcess / 2, image.Width, image.Height );
                }
                else if( heightExcess > 0 )
                    rect2 = new Rectangle( widthExcess / 2, heightExcess / 2, image.Width, image.Height );

                g.DrawImage( image, rect2 );
            }

            // Checked buttons use borderColor. Otherwise the hover-dependent currentTextColor is
            // used.
            Pen pen1 = new Pen( isChecked ? borderColor : currentTextColor, 1f );

            try {
                g.DrawRectangle( pen1, rect1 );

                if( Focused && showFocusRectangle ) {
                    pen1.Color = accentColor;

                    pen1.DashStyle = DashStyle.Dot;

                    // The 2-pixel inset also shrinks the text area worked out below.
                    rect1.Inflate( -2, -2 );

                    g.DrawRectangle( pen1, rect1 );
                }
            } finally {
                pen1.Dispose();
            }

            StringFormat s = new StringFormat();

            ApplyTextAlignment( s );

            // Show underlines the character after an ampersand and hides the ampersand.
            s.HotkeyPrefix = HotkeyPrefix.Show;

            Brush b = new SolidBrush( ForeColor );

            try {
                // The text is inset 4 by 2, so 106x30 gives (4,2,98,26), or (6,4,94,22) after a
                // focus border.
                if( rect1.Width > 4 && rect1.Height > 2 ) {
                    rect1.Inflate( -4, -2 );

                    // Brushes.Gray is a shared system brush, so only the brush created here is
                    // disposed.
                    g.DrawString( Text, Font, Enabled ? b : Brushes.Gray, rect1, s );
                }
            } finally {
                b.Dispose();
                s.Dispose();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseEnter( EventArgs e ) {
            // While hovering, the gradient runs pressedColor to disabledColor and the border uses
            // borderColor.
            gradientTop = pressedColor;

            gradientBottom = disabledColor;

            currentTextColor = borderColor;

            InvalidateControl( this );

            base.OnMouseEnter( e );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave( EventArgs e ) {
            // This restores the resting gradient and border set in the constructor.
            gradientTop = normalColor;

            gradientBottom = hoverColor;

            currentTextColor = accentColor;

            InvalidateControl( this );

            base.OnMouseLeave( e );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseDown( MouseEventArgs e ) {
            // While a button is down, the gradient runs checkedColor to focusColor. The border
            // keeps its hover colour.
            gradientTop = checkedColor;

            gradientBottom = focusColor;

            InvalidateControl( this );
            base.OnMouseDown( e );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnMouseUp( MouseEventArgs e ) {
            // On release, the gradient returns to the hover colours. The border colour stays as
            // set on enter.
            gradientTop = pressedColor;

            gradientBottom = disabledColor;

            base.OnMouseUp( e );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ApplyTextAlignment( StringFormat format ) {
            string alignment;

            // TextAlign's name is formatted with a looked-up format string and then searched for
            // looked-up substrings. In each group the first match wins. If nothing matches, the
            // StringFormat keeps its Near default.
            alignment = TextAlign.ToString( LookupString( 2524 ) );

            if( alignment.IndexOf( LookupString( 2530 ) ) >= 0 )
                format.Alignment = StringAlignment.Far;
            else if( alignment.IndexOf( LookupString( 2544 ) ) >= 0 )
                format.Alignment = StringAlignment.Center;
            else if( alignment.IndexOf( LookupString( 2560 ) ) >= 0 )
                format.Alignment = StringAlignment.Near;

            // Vertical alignment is tested separately on the same string, so the two axes are set
            // independently.
            if( alignment.IndexOf( LookupString( 2572 ) ) >= 0 )
                format.LineAlignment = StringAlignment.Far;
            else if( alignment.IndexOf( LookupString( 2588 ) ) >= 0 )
                format.LineAlignment = StringAlignment.Center;
            else if( alignment.IndexOf( LookupString( 2604 ) ) >= 0 )
                format.LineAlignment = StringAlignment.Near;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static GradientButton() {
            // Runs once before first use. All instances share this key, but each keeps its
            // handlers in its own Events list.
            CheckChangedEventKey = new object();
        }

        /// <summary>
        /// Thin static helpers. LookupString passes the number to
        /// LogResolver.ObjectLookup.Lin9sIMYni. MakeColor builds an opaque colour, since
        /// three-argument FromArgb sets alpha to 255. RaiseCheckChanged goes through the protected
        /// virtual OnCheckChanged, so subclass overrides run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static string LookupString( int id ) { return LogResolver.ObjectLookup.Lin9sIMYni( id ); } [MethodImpl(MethodImplOptions.NoInlining)] internal static Color MakeColor( int red, int green, int blue ) { return Color.FromArgb( red, green, blue ); } [MethodImpl(MethodImplOptions.NoInlining)] internal static bool ColorsDiffer( Color first, Color second ) { return first != second; } [MethodImpl(MethodImplOptions.NoInlining)] internal static void InvalidateControl( Control control ) => control.Invalidate(); [MethodImpl(MethodImplOptions.NoInlining)] internal static void RaiseCheckChanged( GradientButton button, CheckChangedEventArgs args ) => button.OnCheckChanged( args );
    }
}
