/*
 * Static helpers that size, place and remember WinForms windows and controls. They check a form's
 * minimum size against its screen, lay out a control by margins inside its parent form, place one
 * control under another, and size and centre a control to a percentage of the primary screen's
 * working area. A window's geometry is turned into an "x;y;width;height" string, stored per user
 * through DBBase and later parsed back. When it is parsed back, the size is always applied, but
 * the location is applied only if its top-left point lies on some screen's working area. A user id
 * of -1 skips both saving and restoring.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace GARLATOR
{
  /// <summary>
  /// Summary description for ScreenFunc.
  /// </summary>
  public class ScreenFunc
  {
    /// <summary>
    /// MoveControl acts only on these two values; any other value leaves the control where it is.
    /// </summary>
    public enum MOVEOPTION { MOVE_UNDER_TOLEFT = 0, MOVE_UNDER_TORIGHT = 1, };

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public bool CheckResolution(Form form)
    {
      // Uses the full bounds of the monitor holding the form, not its working area, so the taskbar
      // is not subtracted.
      Screen sc = Screen.FromControl(form);

      // Both dimensions must fit, and an equal size counts as fitting.
      if (form.MinimumSize.Width <= sc.Bounds.Width && form.MinimumSize.Height <= sc.Bounds.Height)
        return true;

      string strErr = String.Format("Modulen: {0}\nkräver högre grafik-upplösning än vad din skärm är inställd på.\n\nDet kan t ex bli svårt att komma åt/se alla kontroller.\n\nDin skärm (bredd, höjd): {1}, {2}\nModulen kräver (bredd, höjd): {3}, {4}", form.Text, sc.Bounds.Width, sc.Bounds.Height, form.MinimumSize.Width, form.MinimumSize.Height);

      // The warning is modal, so false is returned only after the user closes it.
      MessageBox.Show(strErr, "För låg upplösning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

      return false;
    }

    /// <summary>
    /// 2007-09-03
    /// </summary>
    static public void SetControlPos(Form parent, Control ctrl, int iLeftMargin, int iTopMargin, int iRightMargin, int iBottomMargin)
    {
      // gets margins from parent Form
      int iClientW = parent.ClientSize.Width;
      int iClientH = parent.ClientSize.Height;
      // Both original margins are taken before the control moves, so a negative argument keeps the
      // gap the control already had. Example: client width 500, Left 10, Width 400 gives a right
      // margin of 90.
      int iOrigRightMargin = iClientW - ctrl.Width - ctrl.Left;
      int iOrigBottomMargin = iClientH - ctrl.Height - ctrl.Top;

      // if margins specified, move else use form margins.
      if (iLeftMargin > -1) ctrl.Left = iLeftMargin;
      else iLeftMargin = ctrl.Left;

      // Any negative value keeps the current position, and the margin variable takes that position
      // so the size sums below use it.
      if (iTopMargin > -1) ctrl.Top = iTopMargin;
      else iTopMargin = ctrl.Top;

      // Example: client width 500, left margin 10, right margin 20 gives a width of 470.
      if (iRightMargin > -1) ctrl.Width = iClientW - iLeftMargin - iRightMargin;
      else ctrl.Width = iClientW - iLeftMargin - iOrigRightMargin;

      if (iBottomMargin > -1) ctrl.Height = iClientH - iTopMargin - iBottomMargin;
      else ctrl.Height = iClientH - iTopMargin - iOrigBottomMargin;
    }

    /// <summary>
    /// Move control to bottom left or bottom right of other control. 
    /// </summary>
    /// <param name="ctrlToMove">Control to move.</param>
    /// <param name="ctrlRef">Move relative this control.</param>
    /// <param name="iXDist">Distance in X from ctrlRef.</param>
    /// <param name="iYDist">Distance in Y from ctrlRef.</param>
    static public void MoveControl(Control ctrlRef, Control ctrlToMove, MOVEOPTION iMoveOption, int iXDist, int iYDist)
    {
      // Positions are copied as plain numbers from ctrlRef's Bottom and Left, which are relative
      // to ctrlRef's own container.
      switch (iMoveOption)
      {
        case MOVEOPTION.MOVE_UNDER_TOLEFT:
          // To Left Under
          ctrlToMove.Top = ctrlRef.Bottom + iYDist;
          // A positive iXDist moves right of ctrlRef's left edge and a negative one moves left.
          ctrlToMove.Left = ctrlRef.Left + iXDist;
          break;

        case MOVEOPTION.MOVE_UNDER_TORIGHT:
          // To Right Under
          int iRektRef_Right = ctrlRef.Left + ctrlRef.Width;
          ctrlToMove.Top = ctrlRef.Bottom + iYDist;
          // Right edges line up. Example: ref Left 100 and Width 200 gives a right edge of 300, so
          // a control 80 wide with iXDist 0 gets Left 220.
          ctrlToMove.Left = iRektRef_Right - ctrlToMove.Width + iXDist;
          break;
      }
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public void SetWindPosDefault(Control ctrl, int iProcentW, int iProcentH)
    {
      // Percentages are clamped to between 5% and 100%. Example: 90 gives 0.9, 150 gives 1.0, and
      // 0 gives 0.05.
      double dProcentW = (double)((double)iProcentW / 100);
      double dProcentH = (double)((double)iProcentH / 100);
      if (dProcentW < 0.05) dProcentW = 0.05;
      if (dProcentW > 1.00) dProcentW = 1.00;
      if (dProcentH < 0.05) dProcentH = 0.05;
      if (dProcentH > 1.00) dProcentH = 1.00;

      Rectangle rectWorkingArea = Screen.PrimaryScreen.WorkingArea;

      // The int cast truncates. Example: a working area of 1920 by 1040 at 90% gives 1728 by 936.
      ctrl.Size = new Size((int)(rectWorkingArea.Width * dProcentW), (int)(rectWorkingArea.Height * dProcentH));
      // Centred in the working area, from its origin (a taskbar at the top or left moves it).
      ctrl.Location = new Point(rectWorkingArea.X + (rectWorkingArea.Width - ctrl.Size.Width) / 2, rectWorkingArea.Y + (rectWorkingArea.Height - ctrl.Size.Height) / 2);
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public void HideAllControls(Control ctrlDlg)
    {
      // Only direct children are hidden. Nested controls keep their own Visible state.
      foreach (Control ctrl in ctrlDlg.Controls)
      {
        ctrl.Hide();
      }
    }

    //Getheader för overloaded SetWindPosDefault

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public void SetWindPosDefault(Control ctrl)
    {
      // Defaults to 90% of both the working-area width and height.
      SetWindPosDefault(ctrl, 90, 90);
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public string GetWindPos(Control ctrl)
    {
      // Example: "100;50;800;600". RestoreWindPos reads the fields back by index in this order.
      String strWindPos = ctrl.Location.X.ToString() + ";" + ctrl.Location.Y.ToString() + ";" + ctrl.Size.Width.ToString() + ";" + ctrl.Size.Height.ToString();
      return strWindPos;
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public void SaveWindPos(string strName, Control ctrl, int nUserID, string strConn)
    {
      // A user id of -1 means there is no user, so nothing is written.
      if (-1 == nUserID)
        return;

      string strWindPos = GetWindPos(ctrl);
      DBBase.WriteUserReg(nUserID, strName, strWindPos, strConn);
    }

    static public bool PointIsOnAnyScreen(Point pt)
    {
      Screen[] screens = Screen.AllScreens;
      foreach (Screen oneScreen in screens)
      {
        // The working area leaves out the taskbar, so a point on the taskbar is not counted.
        if (oneScreen.WorkingArea.Contains(pt))
          return true;
      }

      return false;
    }

    /// <summary>
    /// 2008-02-19
    /// </summary>
    static public bool CtrlTopLeftIsOnAnyScreen(Control ctrl)
    {
      Point ptTopLeft = new Point(ctrl.Left, ctrl.Top);
      return PointIsOnAnyScreen(ptTopLeft);
    }

    /// <summary>
    /// 2008-02-19
    /// </summary>
    static public bool CtrlIsCompletelyOnAnyScreen(Control ctrl)
    {
      Screen[] screens = Screen.AllScreens;
      foreach (Screen oneScreen in screens)
      {
        // The whole rectangle must fit inside one screen's working area, so a window spanning two
        // monitors gives false.
        Rectangle rect = new Rectangle(ctrl.Left, ctrl.Top, ctrl.Width, ctrl.Height);
        if (oneScreen.WorkingArea.Contains(rect))
          return true;
      }

      return false;
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public bool RestoreWindPos(Control ctrl, string strPosString)
    {
      if (StringExt.IsEmpty(strPosString))
        return false;

      int x;
      // The TryParse results are ignored, so a missing or non-numeric field becomes 0.
      int.TryParse(StrFunc.GetField(strPosString, ";", 0), out x);
      int y;
      int.TryParse(StrFunc.GetField(strPosString, ";", 1), out y);
      int width;
      int.TryParse(StrFunc.GetField(strPosString, ";", 2), out width);
      int height;
      int.TryParse(StrFunc.GetField(strPosString, ";", 3), out height);

      Rectangle rectPos = new Rectangle(x, y, width, height);
      // IsEmpty is true only when all four values are 0. A string with nonzero fields but a zero
      // width still passes and sets that size.
      if (!rectPos.IsEmpty)
      {
        // The size is set even when the location is rejected below, so an off-screen window keeps
        // its saved size at its current place.
        ctrl.Size = rectPos.Size;
        // restore position only if position isn t completely miles away from any screen
        if (PointIsOnAnyScreen(rectPos.Location))
        {
          ctrl.Location = rectPos.Location;
        }
      }

      // True means the size was applied. It does not tell whether the location was applied.
      return !rectPos.IsEmpty;
    }

    /// <summary>
    /// 2007-09-21
    /// </summary>
    static public bool RestoreWindPos(String strName, Control ctrl, int nUserID, string strConn)
    {
      if (-1 == nUserID)
        return false;

      string strPosString;
      // An empty default is passed, so a missing entry ends in false with nothing changed.
      DBBase.ReadUserReg(nUserID, strName, out strPosString, "", strConn);
      if (StringExt.IsEmpty(strPosString))
        return false;

      return RestoreWindPos(ctrl, strPosString);
    }

  }
}
