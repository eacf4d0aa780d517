/*
 * Draws a left-aligned tab list by hand on a white background. The selected tab gets a white fill,
 * a narrow bar in the corporative colour at its left edge and black bold text, while the others
 * show gray bold text. OnPaint builds the picture in an offscreen bitmap and copies it to the
 * screen once. No icons are drawn, and every label starts 30 pixels from the tab's left edge.
 */
using System.Drawing;
using System.Windows.Forms;
using QuameTix.Properties;

namespace QuameTix
{
  internal class CustomTabControlLeft : TabControl
  {
    public int MouseOverTab;

    public CustomTabControlLeft()
    {
      SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer , true);
      DoubleBuffered = true;
      SizeMode = TabSizeMode.Fixed;
      // With left alignment the code treats ItemSize.Height as the horizontal extent: the
      // background fill below is ItemSize.Height + 4 = 140 pixels wide.
      ItemSize = new Size(44 , 136);
    }

    protected override void CreateHandle()
    {
      base.CreateHandle();
      Alignment = TabAlignment.Left;
    }

    /// <summary>
    /// get a Pen of the specified color
    /// </summary>
    /// <param name="color">Pen's color</param>
    /// <returns>Pen with specified color</returns>
    public Pen ToPen( Color color )
    {
      return new Pen(color);
    }

    /// <summary>
    /// get a SolidBrush of the specified color
    /// </summary>
    /// <param name="color">Brush's color</param>
    /// <returns>SolidBrush of specified color</returns>
    public Brush ToBrush(Color color)
    {
      return new SolidBrush(color);
    }


    #region "Draw Tabs"
    protected override void OnPaint(PaintEventArgs e)
    {
      Color corporativeColor = JalvirixOem.CorporativeColor;
      SolidBrush brush = new SolidBrush(corporativeColor);

      Color whiteColor = Color.White;
      SolidBrush whiteBrush = new SolidBrush(whiteColor);

      SolidBrush blackBrush = new SolidBrush(Color.Black);
      SolidBrush blackBrushDeactivated = new SolidBrush(Color.FromArgb(168 , 168 , 168));

      var tmp = new Bitmap(Width , Height);
      var g =  Graphics.FromImage(tmp);
      if(SelectedTab!=null)
      {
        try
        {
          // Any exception from setting the page colour is ignored, so painting continues.
          SelectedTab.BackColor = Color.White;
        }
        catch
        {
          ;
        }
      }
      g.Clear(Color.White);
      g.FillRectangle(new SolidBrush(whiteColor), new Rectangle(0 , 0 , ItemSize.Height + 4 , Height));

      for (var i = 0; i <= this.TabCount - 1; i++)
       { 
         if (i == this.SelectedIndex)
         {
           // Selected Tab
           var headerRect = new Rectangle(new Point((this.GetTabRect(i).Location.X - 2) , (this.GetTabRect(i).Location.Y - 2)) , new Size((this.GetTabRect(i).Width + 4) , (this.GetTabRect(i).Height + 1)));
           // The selection bar is 6 pixels wide, starts 8 pixels below the tab's top and is 20
           // pixels shorter than the tab. A tab rectangle at (2, 2) sized 136×44 gives a bar at
           // (0, 10) sized 6×24.
           var selectedTabRect = new Rectangle(new Point((this.GetTabRect(i).Location.X - 2) , (this.GetTabRect(i).Location.Y + 8)) , new Size(6 , (this.GetTabRect(i).Height - 20)));
           var cb = new System.Drawing.Drawing2D.ColorBlend();
           var colors = new Color[] { Color.White , Color.White, Color.White};
           var positions = new float[] {0f , 0.5f, 1f};
           cb.Colors = colors;
           cb.Positions = positions;

           g.FillRectangle(new SolidBrush(Color.White), headerRect);

           g.DrawRectangle(new Pen(corporativeColor), selectedTabRect);
           g.FillRectangle(brush, selectedTabRect);


           var textRect = headerRect;
           // The text area drops the first 30 pixels of the header, clear of the bar; text is
           // left-aligned and vertically centred.
           textRect.Location = new Point((headerRect.Location.X + 30), headerRect.Location.Y);
           textRect.Width = (headerRect.Width - 30);
           g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Bold) , blackBrush , textRect , new StringFormat {LineAlignment = StringAlignment.Center , Alignment = StringAlignment.Near});
         }

         else
         {
           //Not selected tabs 
           var headerRect = new Rectangle(new Point((GetTabRect(i).Location.X - 2) , (GetTabRect(i).Location.Y - 2)) , new Size((GetTabRect(i).Width + 3) , (GetTabRect(i).Height + 1)));
           var textRect = headerRect;
           textRect.Location = new Point((headerRect.Location.X + 30) , headerRect.Location.Y);
           textRect.Width = (headerRect.Width - 30);
           // Unselected tabs get no fill, only bold text in gray (168, 168, 168) at the same
           // 30-pixel offset.
           g.DrawString(TabPages[i].Text , new Font(Font.FontFamily , Font.Size , FontStyle.Bold) , blackBrushDeactivated , textRect , new StringFormat {LineAlignment = StringAlignment.Center , Alignment = StringAlignment.Near});
         }
       }

      var bg = tmp; 
      // The whole bitmap is drawn at the origin, then it and its Graphics are disposed.
      e.Graphics.DrawImage(bg , 0 , 0);
      g.Dispose();
      tmp.Dispose();
    }
    #endregion
  }
}
