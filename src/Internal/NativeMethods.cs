/*
 * Declares the user32 and kernel32 calls for a thread hook: installing and removing a Windows
 * hook, passing a call on to the next hook, getting the current thread's id, finding the window
 * under a screen point and sending it a message.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    /// <summary>
    /// The Windows calls behind the mouse-wheel forwarding, used only when no Windows Forms message
    /// loop runs on the thread.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// A delegate handed to SetWindowsHookEx must stay referenced for as long as the hook is
        /// installed, since the garbage collector does not see the native side's reference.
        /// </summary>
        public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(Point point);
    }
}
