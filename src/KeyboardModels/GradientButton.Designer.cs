namespace KeyboardModels {
    partial class GradientButton {
        // The constructor's first call; the button needs nothing before its own settings.
        static void InitializeComponent( object button ) { }
    }
}
