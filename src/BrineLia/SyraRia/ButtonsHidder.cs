/*
 * Removes the minimize and maximize buttons and/or the caption icon from a WPF window once it has
 * a native handle. A factory builds an instance tied to the window, and the instance subscribes to
 * the window's SourceInitialized event. When that event fires, the handler edits the Win32 style
 * words, grays the matching system-menu commands and forces the frame to be redrawn. The hidder
 * has no effect unless it is created before the window's source is initialized, for example in the
 * window constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace BrineLia.SyraRia
{
  /// <summary>
  /// The class changes the style of WPF windows.
  /// </summary>
  class ButtonsHidder 
  {
    #region Additional constants
    /// <summary>
    /// GWL_STYLE and GWL_EXSTYLE are indices for GetWindowLong and SetWindowLong that select the
    /// normal and the extended style word of a window.
    /// </summary>
    private const int GWL_STYLE = -16;
    private const int GWL_EXSTYLE = -20;
    private const int WS_MAXIMIZEBOX = 0x10000;
    private const int WS_MINIMIZEBOX = 0x20000;
    private const int WS_THICKFRAME = 0x40000;
    private const int WS_EX_DLGMODALFRAME = 0x0001;
    private const int SWP_NOSIZE = 0x0001;
    private const int SWP_NOMOVE = 0x0002;
    private const int SWP_NOZORDER = 0x0004;
    private const int SWP_FRAMECHANGED = 0x0020;
    private const int WS_CAPTION = 0x00C00000;
    private const int WS_VISIBLE = 0x10000000;
    private const int WS_CLIPSIBLINGS = 0x04000000;
    private const int WS_CLIPCHILDREN = 0x02000000;
    private const int WS_SYSMENU = 0x00080000;
    private const int WS_OVERLAPPED = 0;
    private const int WM_SETICON = 0x80;
    private const int ICON_SMALL = 0;
    private const int ICON_BIG = 1;
    /// <summary>
    /// SC_* are system-menu command IDs passed to EnableMenuItem, where MF_GRAYED disables and
    /// grays the entry.
    /// </summary>
    private const int SC_MAXIMIZE = 0xF030;
    private const int SC_MINIMIZE = 0xF020;
    private const int SC_RESTORE = 0xF120;
    private const int SC_SIZE = 0xF000;
    private const uint MF_ENABLED = 0x00000000;
    private const uint MF_GRAYED = 0x00000001;
    #endregion

    #region [.User32 "Imports".]
    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    
    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    
    [DllImport("user32.dll")]
    private static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
    
    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, 
                                            uint flags);
    
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
    
    [DllImport("user32.dll")]
    private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
    #endregion

    #region [.Fields.]
    /// <summary>
    /// The window whose handle is edited; its event subscription keeps this instance reachable, so
    /// callers need not store it.
    /// </summary>
    private Window owner;
    private bool HideDialogIcon;
    private bool HideButtons;
    #endregion

    #region [.Constructor.]
    private ButtonsHidder()
    {
    }

    private ButtonsHidder(Window _owner)
    {
      owner = _owner;
      owner.SourceInitialized += owner_SourceInitialized;
    } 
    #endregion

    #region [.Methods.]
    /// <summary>
    /// Both the icon and the buttons are hidden by default.
    /// </summary>
    public static ButtonsHidder CreateHidder(Window owner)
    {
      return CreateHidder(owner, true, true);
    }

    public static ButtonsHidder CreateHidder(Window owner, bool bHideDialogIcon, bool bHideButtons)
    {
      ButtonsHidder hidder = new ButtonsHidder(owner);

      hidder.HideDialogIcon = bHideDialogIcon;
      hidder.HideButtons = bHideButtons;

      return hidder;
    }

    /// <summary>
    /// The native handle only exists from SourceInitialized on; before that
    /// WindowInteropHelper.Handle is zero, and the guard below returns in that case.
    /// </summary>
    private void owner_SourceInitialized(object sender, EventArgs e)
    {
      if( !HideButtons && !HideDialogIcon )
        return;

      IntPtr hwnd = (new WindowInteropHelper(owner)).Handle;
      if( hwnd == IntPtr.Zero )
        return;

      // With bRevert false, this returns the window's own copy of the system menu, so graying
      // items affects only this window.
      IntPtr hSystemMenu = GetSystemMenu(hwnd, false);

      if( HideButtons )
      {
        int nPreStyle = GetWindowLong(hwnd, GWL_STYLE);
        // Only the two box bits are cleared and every other style bit is kept; for example, a
        // style of 0x00CF0000 becomes 0x00CC0000.
        SetWindowLong(hwnd, GWL_STYLE, (nPreStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        EnableMenuItem(hSystemMenu, SC_MAXIMIZE, MF_GRAYED);
        EnableMenuItem(hSystemMenu, SC_MINIMIZE, MF_GRAYED);
        EnableMenuItem(hSystemMenu, SC_RESTORE, MF_GRAYED);
      }

      // This runs whatever the flags are, so a NoResize window loses the Size command even when
      // only the icon is hidden.
      if( owner.ResizeMode == ResizeMode.NoResize )
        EnableMenuItem(hSystemMenu, SC_SIZE, MF_GRAYED);

      if( HideDialogIcon )
      {
        int nPreStyleEX = GetWindowLong(hwnd, GWL_EXSTYLE);
        // The dialog-modal frame, together with clearing both icons by sending WM_SETICON with a
        // zero handle, makes the caption show no icon.
        SetWindowLong(hwnd, GWL_EXSTYLE, (nPreStyleEX | WS_EX_DLGMODALFRAME));
        SendMessage(hwnd, WM_SETICON, new IntPtr(ICON_SMALL), IntPtr.Zero);
        SendMessage(hwnd, WM_SETICON, new IntPtr(ICON_BIG), IntPtr.Zero);
      }

      // Style changes are cached by the system until SWP_FRAMECHANGED makes it recompute the
      // frame; the other flags keep the position, size and z-order unchanged.
      SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, 
        SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_FRAMECHANGED);
    }
    #endregion
  }
}
