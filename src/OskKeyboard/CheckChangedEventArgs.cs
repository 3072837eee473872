using System; 

namespace OskKeyboard 
{ 
    // Summary: 
    // Provides data for a CheckChanged event. 
    public class CheckChangedEventArgs : System.EventArgs 
    { 
        // Summary: 
        // Initializes a new instance of the OskKeyboard.CheckChangedEventArgs class. 
        // 
        // Parameters: 
        //   isChecked : 
        //     checked or unchecked? 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CheckChangedEventArgs(bool isChecked) 
        { 
            // The setter stays public, so any handler can change Checked after construction, and
            // later handlers then see the new value.
            this.Checked = isChecked;
        }

        // Summary: 
        // checked or unchecked? 
        // 
        // Value: 
        // True if checked; otherwise false. 
        public bool Checked { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => this.isCheckedValue; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => this.isCheckedValue = value; } 

        private bool isCheckedValue; 
    } 
} 
