using System;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;

namespace Fendatra
{
   /// <summary>
   /// Prints a text file one page at a time, with the lines of each page read from the open stream.
   /// </summary>
   public class CFilePrinter
   {

      public int m_Error;
      public int m_PageCount;


   private Font printFont;
   private StreamReader streamToPrint; 

   /// <summary>
   /// Adds CRLF after every max+1 characters of a line. The count restarts at '\r' and then
   /// includes it. With max 3, "abcdefgh" becomes "abcd", "efgh" and a final CRLF.
   /// </summary>
   public static string FormattedLine(string str, int max)
   { 
      System.Text.StringBuilder line = new System.Text.StringBuilder();

      int CurrentColumn = 0;
      for (int i = 0; i < str.Length; i++)
      {
         char chr = str[i];
         line.Append(chr);
         if (chr == '\r')
            CurrentColumn = 0;
         CurrentColumn++;
         if (CurrentColumn> max)
         {
            line.Append("\r\n");
            CurrentColumn = 0;
         }

      }
      return line.ToString();
   }

   public int Print(string FileName)
   {
      m_Error = 1;
      m_PageCount = 0;
      try
      {
         streamToPrint = new StreamReader (FileName);
         try
         {
            printFont = new Font("Arial", 10);
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += new PrintPageEventHandler (pd_PrintPage);

            // Print the document.
            pd.Print();
            // m_Error is cleared only when the print ran; an error on opening or printing gives
            // 1 and a message box.
            m_Error = 0;

         }
         finally
         {
            streamToPrint.Close();
            if (printFont != null) printFont.Dispose();
         }
      }
      catch(System.Exception e)
      {
         Fendatra.Local.MsgBox(e.Message );
      }
      return m_Error;

   }

    private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
    {
       float linesPerPage = 0;
       float yPos = 0;
       int count = 0;
       float leftMargin = ev.MarginBounds.Left;
       float topMargin = ev.MarginBounds.Top;
       string line = null;

       // Calculate the number of lines per page.
       linesPerPage = ev.MarginBounds.Height/printFont.GetHeight(ev.Graphics);
        // Print each line of the file.
       while(count < linesPerPage && ((line=streamToPrint.ReadLine ()) != null)) 
         {
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            ev.Graphics.DrawString(line , printFont, Brushes.Black,
            leftMargin, yPos, new StringFormat());
            count++;
         }
        m_PageCount ++;
       // If more lines exist, print another page.
       if(streamToPrint.Peek() >= 0)
               ev.HasMorePages = true;	// Relance l evenement pour la page suivante
         else
            ev.HasMorePages = false;  // On arrete là l'impression

   }

   }
}
