/*
 * Draws a top-aligned tab strip entirely by hand: each tab gets an icon chosen by its index and,
 * in the expanded layout, its page text under the icon. OnPaint builds the whole control in an
 * offscreen bitmap and copies it to the screen in one DrawImage call. The public compressedMode
 * flag asks for 30-pixel or 90-pixel tab heights. hasBeenCompressed records which height is
 * already applied, so OnPaint changes ItemSize only when the two disagree. MouseOverTab is only
 * read by this class and picks which unselected tab gets hover styling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Properties;
using Ookii.Dialogs.WinForms;

namespace QuameTix
{
  internal class CustomControlTabTop : TabControl
  {
    /// <summary>
    /// Index of the tab drawn with hover styling; it starts at 0, so until it is changed the first
    /// tab, when not selected, is drawn as hovered.
    /// </summary>
    public int  MouseOverTab          = new int();
    /// <summary>
    /// Requested layout: true asks OnPaint for 30-pixel tabs showing icons only, false for 90-pixel
    /// tabs showing icon and text.
    /// </summary>
    public bool compressedMode        = new bool();
    /// <summary>
    /// Height already applied to ItemSize: true once the 30-pixel height is set, false after the
    /// 90-pixel height is restored; starts false.
    /// </summary>
    public bool hasBeenCompressed     = new bool();
    /// <summary>
    /// Cleared while OnPaint changes ItemSize, so a paint reached during that assignment skips the
    /// resize block instead of entering it again.
    /// </summary>
    public bool mutex                 = true;
    public CustomControlTabTop()
    {
      // User painting with double buffering hands all drawing to OnPaint, and ResizeRedraw
      // repaints the strip whenever the control is resized.
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer , true);
      // Fixed size mode gives every tab the same ItemSize, which OnPaint relies on when it centres
      // icons with ItemSize.Width / 2.
      SizeMode          = TabSizeMode.Fixed;
    }

    protected override void CreateHandle()
    {
      base.CreateHandle();
      // Alignment is set to Top after the base handle exists, each time a handle is created.
      Alignment       = TabAlignment.Top;
    }
    /// <summary>
    /// get a Pen of the specified color
    /// </summary>
    /// <param name="color">Pen's color</param>
    /// <returns>Pen with specified color</returns>
    public Pen ToPen( Color color )
    {
      // The caller owns the new Pen and must dispose it.
      return new Pen(color);
    }

    /// <summary>
    /// get a SolidBrush of the specified color
    /// </summary>
    /// <param name="color">Brush's color</param>
    /// <returns>SolidBrush of specified color</returns>
    public Brush ToBrush(Color color)
    {
      // The caller owns the new brush and must dispose it.
      return new SolidBrush(color);
    }

    protected override void WndProc(ref Message m)
    {
      // 0x0084 is WM_NCHITTEST; its LParam packs screen X in the low 16 bits and Y in the high 16
      // bits. The message still goes to the base handler unchanged, like every other message.
      if (m.Msg == 0x0084)
      {
        Point p = new Point(m.LParam.ToInt32() & 0xffff, m.LParam.ToInt32() >> 16);
        PointToClient(p);
        base.WndProc(ref m);
        return;
      }
      base.WndProc(ref m);
    }

    #region "Draw Tabs"
    protected override void OnPaint(PaintEventArgs e)
    {
      // Layout stays suspended for the whole paint; both return paths call ResumeLayout so the
      // pair stays balanced.
      SuspendLayout();
      Color corporativeColor = JalvirixOem.CorporativeColor;
      Color gray240 = Color.FromArgb(240 , 240 , 240);
      Color gray80  = Color.FromArgb(80 , 80 , 80);
      SolidBrush brush = new SolidBrush(corporativeColor);

      SolidBrush blackBrush = new SolidBrush(gray80);

      var tmp = new Bitmap(Width , Height);
      var g =  Graphics.FromImage(tmp);
      if (mutex)
      {
        mutex = false;
        // Only a mismatch between requested and applied state changes ItemSize, and the width is
        // kept. Example: compressedMode true with hasBeenCompressed false sets height 30 and marks
        // it applied, so later paints leave ItemSize alone.
        if (compressedMode && !hasBeenCompressed)
        {
          //Must be compressed
          ItemSize = new Size(ItemSize.Width , 30);
          hasBeenCompressed = true;
        }
        else if (!compressedMode && hasBeenCompressed)
        {
          //Must be expanded
          ItemSize = new Size(ItemSize.Width , 90);
          hasBeenCompressed = false;
        }
        mutex = true;
      }
    
      g.Clear(Color.White);
      // The background is a light-gray band across the full width, as tall as the current
      // ItemSize.Height, over a white bitmap.
      g.FillRectangle(new SolidBrush(gray240), new Rectangle(0 , 0 , Width , ItemSize.Height));

      for (var i = 0; i <= TabCount - 1; i++)
       {
         if (i == SelectedIndex)
         {
           // Selected Tab
           var extHeaderRect = new Rectangle(new Point((GetTabRect(i).Location.X - 2) , (GetTabRect(i).Location.Y - 2)) , new Size((GetTabRect(i).Width + 3), (GetTabRect(i).Height -10)));
           var headerRect = new Rectangle(new Point((GetTabRect(i).Location.X - 2), (GetTabRect(i).Location.Y - 2)), new Size((GetTabRect(i).Width + 3), (GetTabRect(i).Height + 10)));
           var cb = new System.Drawing.Drawing2D.ColorBlend();
           var colors = new Color[] { Color.White, Color.White, Color.White};
           var positions = new float[] { 0f, 0.5f, 1f};
           cb.Colors = colors;
           cb.Positions = positions;

           // Every stop in the blend is white, so headerRect is filled plain white whatever the
           // brush's start and end colours.
           var intLinearBrush = new System.Drawing.Drawing2D.LinearGradientBrush(extHeaderRect, Color.Black, Color.White, 90.0f); intLinearBrush.InterpolationColors = cb;
           g.FillRectangle(intLinearBrush, headerRect);
           g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
           try
           {
             if (compressedMode == false)
             {
               //Draw tab text
               var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12 , extHeaderRect.Location.Y + 16) , new Size(30 , 30));
               g.DrawImage(SelectImageFromIndex(i , true, false) , imgrect);
               // Text uses the corporative colour, centred horizontally and placed at the bottom
               // of extHeaderRect, below the icon.
               g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Regular) ,
                 brush , extHeaderRect , new StringFormat {LineAlignment = StringAlignment.Far , Alignment = StringAlignment.Center});
             }
             else
             {
               //Draw tab text
               var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12, extHeaderRect.Location.Y + 4), new Size(20, 20));
               g.DrawImage(SelectImageFromIndex(i, true, false), imgrect);
             }
           }
           catch (Exception ex)
           {
             // SelectImageFromIndex returns null past index 4, and DrawImage throws on a null
             // image, so such tabs land here. The error is logged and the page text is drawn in
             // place of the icon, in compressed mode as well.
             SessionLog.WriteError(ex);
             //Draw tab text
             g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Regular) ,
               brush , extHeaderRect , new StringFormat {LineAlignment = StringAlignment.Far , Alignment = StringAlignment.Center});
           }
         }
         else
         {
           // When tabs 1 and 2 report the same location, the method returns before anything
           // reaches e.Graphics, first releasing the bitmap, its Graphics and both brushes.
           if (GetTabRect(1).Location == GetTabRect(2).Location)
           {
             g.Dispose();
             tmp.Dispose();
             brush.Dispose();
             blackBrush.Dispose();
             ResumeLayout();
             return;
           }
           //Not selected tabs 
           var extHeaderRect = new Rectangle(new Point((GetTabRect(i).Location.X - 2) , (GetTabRect(i).Location.Y - 2)) , new Size((GetTabRect(i).Width +3), (GetTabRect(i).Height -10)));
           try
           {
             // A hovered unselected tab reuses the selected icon variant and the corporative text
             // colour. Other tabs get the unselected icon with dark-gray (80, 80, 80) text.
             if (i == MouseOverTab)
             {
               if (compressedMode == false)
               {
                 //Draw tab text 
                 var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12 , extHeaderRect.Location.Y + 16) , new Size(30 , 30));
                 g.DrawImage(SelectImageFromIndex(i , true, false) , imgrect );
                 
                 g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Regular) ,
                   brush , extHeaderRect , new StringFormat {LineAlignment = StringAlignment.Far , Alignment = StringAlignment.Center});
               }
               else
               {
                 //Draw tab text
                 var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12 , extHeaderRect.Location.Y + 4) , new Size(20 , 20));
                 g.DrawImage(SelectImageFromIndex(i , true, false) , imgrect);
               }
             }
             else
             {
               if (compressedMode == false)
               {
                 //Draw tab text
                 var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12 , extHeaderRect.Location.Y + 16) , new Size(30 , 30));
                 g.DrawImage(SelectImageFromIndex(i , false, false) , imgrect);

                 //Draw MOUSE OVER tab text 
                 if (i == MouseOverTab)
                 {
                   g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Regular) ,
                     blackBrush , extHeaderRect ,
                     new StringFormat {LineAlignment = StringAlignment.Far , Alignment = StringAlignment.Center});
                 }
                 else
                 {
                   //Draw tab text
                   g.DrawString(TabPages[i].Text , Font ,
                     blackBrush , extHeaderRect ,
                     new StringFormat {LineAlignment = StringAlignment.Far , Alignment = StringAlignment.Center});
                 }
               }
               else
               {
                 //Draw tab text
                 var imgrect = new Rectangle(new Point((extHeaderRect.Location.X + ItemSize.Width / 2) - 12, extHeaderRect.Location.Y + 4), new Size(20, 20));
                 g.DrawImage(SelectImageFromIndex(i, false, false), imgrect);
               }
             }
           }
           catch (Exception ex)
           {
             SessionLog.WriteError(ex);
             // The fallback text uses the corporative colour for every unselected tab: a
             // regular-style copy of the font when hovered, the control's own Font otherwise.
             if (i == MouseOverTab)
             {
               g.DrawString(TabPages[i].Text, new Font(Font.FontFamily, Font.Size, FontStyle.Regular), brush, extHeaderRect, new StringFormat { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Center });
             }
             else
             {
               //Draw tab text
               g.DrawString(TabPages[i].Text, Font, brush, extHeaderRect, new StringFormat { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Center });
             }
           }
         }
       }
     
      var bg = (Image)tmp;
      // The finished bitmap is copied to the screen at the control's origin in one call.
      e.Graphics.DrawImage(bg , 0 , 0);
      g.Dispose();
      tmp.Dispose();
      ResumeLayout();
    }

    /// <summary>
    /// Maps tab positions 0 to 4 to fixed resource icons and passes the selected flag to the
    /// conversion call; any other index yields null.
    /// </summary>
    private Image SelectImageFromIndex(int index, bool selected, bool compressed)
    {
      switch (index)
      {
        case 0:
          return IntesisImages.ConvertImageByOem(Resources.enabled_connection , selected);
        case 1:
          return IntesisImages.ConvertImageByOem(Resources.enabled_configuration , selected);
        case 2:
          return IntesisImages.ConvertImageByOem(Resources.enabled_signals , selected);
        case 3:
          return IntesisImages.ConvertImageByOem(Resources.enabled_recive_send , selected);
        case 4:
          return IntesisImages.ConvertImageByOem(Resources.enabled_diagnostic , selected);
      }
      return null;
    }
    #endregion
  }
}
