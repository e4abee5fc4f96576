/*
 * Installs a mouse hook for the calling thread and raises MouseWheel for each wheel message,
 * letting subscribers swallow it. SetHook and Unhook bracket the hook's life. HookCallback packs
 * the cursor point into an IntPtr and passes the wheel data along. It returns 1 to stop the
 * message when the handler returns true, and otherwise hands the message to the next hook.
 */
using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.MultiImageViewer181.Internal
{
    internal class MouseHook
    {
        /// <summary>
        /// Holds the callback delegate so it stays referenced while native code may still call it.
        /// </summary>
        private readonly NativeMethods.HookProc _proc;
        private const Int32 WH_MOUSE = 7;
        public delegate bool MouseWheelDelegate(IntPtr wParam, IntPtr lParam);
        private IntPtr _hookId = IntPtr.Zero;

        public static void ParamToPoint(IntPtr lParam, out Int32 x, out Int32 y)
        {
            var param = (int)lParam;
            x = param & 0xFFFF;
            y = param >> 16;
        }

        private static IntPtr PointToParam(int x, int y)
        {
            // Inverse of ParamToPoint: x=10, y=20 gives 20*65536+10 = 1310730, which ParamToPoint
            // splits back into 10 and 20.
            return (IntPtr)((y << 16) + x);
        }

        public enum MouseMessages
        {
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_MOUSEMOVE = 0x0200,
            WM_MOUSEWHEEL = 0x020A,
            WM_RBUTTONDOWN = 0x0204,
            WM_RBUTTONUP = 0x0205
        }

        private struct POINT
        {
            public int x;
            public int y;
        }

        private struct MOUSEHOOKSTRUCT
        {
            public POINT pt;
            public IntPtr hwnd;
            public uint wHitTestCode;
            public IntPtr dwExtraInfo;
        }

        private struct MOUSEHOOKSTRUCTEX
        {
            public MOUSEHOOKSTRUCT MOUSEHOOKSTRUCT;
            public IntPtr mouseData;
        }

        public MouseHook()
        {
            _proc = HookCallback;
        }

        public event MouseWheelDelegate MouseWheel;

        public void SetHook()
        {
            // Calling SetHook twice installs only one hook.
            if (_hookId == IntPtr.Zero)
                _hookId = NativeMethods.SetWindowsHookEx(WH_MOUSE, _proc, IntPtr.Zero, NativeMethods.GetCurrentThreadId());
        }

        public void Unhook()
        {
            if (_hookId != IntPtr.Zero)
            {
                NativeMethods.UnhookWindowsHookEx(_hookId);
                _hookId = IntPtr.Zero;
            }
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                if ((int)wParam == (int)MouseMessages.WM_MOUSEWHEEL)
                {
                    var hookStruct = (MOUSEHOOKSTRUCTEX)Marshal.PtrToStructure(lParam, typeof(MOUSEHOOKSTRUCTEX));
                    var mouseDelta = hookStruct.mouseData;
                    var mousePosition = PointToParam(hookStruct.MOUSEHOOKSTRUCT.pt.x, hookStruct.MOUSEHOOKSTRUCT.pt.y);

                    // With several subscribers, only the last one's return value decides whether
                    // the message is swallowed.
                    if (MouseWheel != null && MouseWheel(mouseDelta, mousePosition))
                        return new IntPtr(1);
                }
            }
            // Passes every message that was not swallowed to the next hook in the chain.
            return NativeMethods.CallNextHookEx(_hookId, nCode, wParam, lParam);
        }
    }
}
