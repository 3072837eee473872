/*
 * Runs OskKeyboardForm as a single process instance, guarded by a named mutex, and logs any
 * exception that escapes the message loop.
 */
namespace Launcher
{
    using OskKeyboard;
    using System;
    using System.Threading;
    using System.Windows.Forms;

    internal static class Program
    { 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        private static void Main(string[] args) 
        { 
            bool createdNew; 
            // If another process already owns this name, createdNew is false and Main returns
            // before any window is shown.
            Mutex mutex = new Mutex(true, LogResolver.ObjectLookup.Lin9sIMYni(2614), out createdNew); 
            bool alreadyRunning = !createdNew; 
            if (alreadyRunning) return; 
            Application.EnableVisualStyles(); 
            Application.SetCompatibleTextRenderingDefault(false); 
            try { Application.Run(new OskKeyboardForm()); } 
            catch (Exception ex) 
            { Log.LogInfo(ex.Message + LogResolver.ObjectLookup.Lin9sIMYni(2652) + ex.StackTrace + LogResolver.ObjectLookup.Lin9sIMYni(2652)); } 
            // Keeps the mutex reachable until Run returns, so garbage collection cannot release it
            // early.
            GC.KeepAlive(mutex); 
        }
    }
}
