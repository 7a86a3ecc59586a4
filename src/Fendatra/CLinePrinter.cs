/*
 * Collects text lines with a bold flag and a size, and draws them one under another when it is
 * printed or previewed as a PrintDocument. AddLine stamps each line with the size last given to
 * SetSize, which is static and so shared by all instances. OnBeginPrint moves the vertical
 * position back to the top margin. OnPrintPage then hands each stored line to PrintNextLine, which
 * draws it and moves the position down. The four fonts belong to the object and are released in
 * Dispose.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;


namespace Fendatra
{
/**  
 * AddLine - ajoute une ligne a la page
**/
   public class CLinePrinter : System.Drawing.Printing.PrintDocument
   {
      /// <summary>
      /// Only Huge changes the drawing; Small, Normal and Large lines all use the 10-point fonts.
      /// </summary>
      public enum FontSize
      {
         Small,
         Normal,
         Large,
         Huge
      }

      /// <summary>
      /// Static, so a size set through one printer is used by AddLine on every instance until it is
      /// changed.
      /// </summary>
      static FontSize m_CurrentFontSize = FontSize.Normal;

      public void SetSize(FontSize S)
      {
         m_CurrentFontSize = S;
      }

      #region Lines
      private class CPrintLine
      {
         public bool Bold;                  // Gras
         public string Text = "";
         public Brush InkBrush = Brushes.Black;
         public Point  Position = new Point();
         public FontSize Size = FontSize.Normal;

         public CPrintLine(string str, bool bold)
         {
            Text = str;
            Bold = bold;
         }

         public CPrintLine(string str)
         {
            Text = str;
            Bold = false;
         }
         public CPrintLine(string str, bool bold, FontSize S)
         {
            Text = str;
            Bold = bold;
            Size = S;
         }

         public CPrintLine(string str, bool bold, Point Pos)
         {
            Text = str;
            Bold = bold;
            Position = Pos;
         }

      }
      #endregion

      #region Print Page

      const int MARGE_X = 20;
      const int MARGE_Y = 40;
      const int MAX_LINES = 100;

      /// <summary>
      /// Carries the vertical position from one PrintNextLine call to the next within a print.
      /// </summary>
      int m_YPos = MARGE_Y;
      int m_XPos = MARGE_X;

      Font normalFont = new Font("Verdana", 10);
      Font boldFont = new Font("Verdana", 10, FontStyle.Bold);

      Font hugenormalFont = new Font("Verdana", 20);
      Font hugeboldFont = new Font("Verdana", 20, FontStyle.Bold);

      List<CPrintLine> m_Page=new List<CPrintLine>();

      public CLinePrinter(string line1, string line2)
      {
         m_YPos = MARGE_Y;

         DocumentName = "My Simple Document";
      }


      public int AddLine(string line)
      {
         m_Page.Add(new CPrintLine(line,false,m_CurrentFontSize));

         return 0;
      }

      public int AddLine(string line, bool Bold)
      {
         m_Page.Add(new CPrintLine(line,Bold,m_CurrentFontSize));

         return 0;
      }

      protected override void OnBeginPrint( PrintEventArgs e)
      {
         m_YPos = MARGE_Y;
      }

   /// <summary>
   /// Draws at the current position and then moves down by 40 after a 20-point line, or by 20 after
   /// any other. Three normal lines starting at MARGE_Y therefore land at 40, 60 and 80.
   /// </summary>
   private void PrintNextLine(Graphics Gr,CPrintLine PL)
   {
      if(PL.Size==FontSize.Huge)
      {
         if(PL.Bold)
            Gr.DrawString(PL.Text, hugeboldFont, PL.InkBrush, m_XPos, m_YPos);
         else
            Gr.DrawString(PL.Text, hugenormalFont, PL.InkBrush, m_XPos, m_YPos);
                  m_YPos += MARGE_Y;
      }
      else
      {
         if(PL.Bold)
            Gr.DrawString(PL.Text, boldFont, PL.InkBrush, m_XPos, m_YPos);
         else
            Gr.DrawString(PL.Text, normalFont, PL.InkBrush, m_XPos, m_YPos);
         m_YPos += MARGE_X;
      
      }

   }

      /// <summary>
      /// Prints every line on a single page with no page break. Each print starts again at the
      /// top, so the same object can be previewed and then printed.
      /// </summary>
      protected override void OnPrintPage(PrintPageEventArgs e)
      {
         foreach(CPrintLine l in m_Page)
         {
            PrintNextLine(e.Graphics, l);
         }

         return;
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            normalFont.Dispose();
            boldFont.Dispose();
            hugenormalFont.Dispose();
            hugeboldFont.Dispose();
         }
         base.Dispose(disposing);
      }
   #endregion
   }
}
