/*
 * Prints text in two ways: CLinePrinter queues formatted lines and draws them all on one page, and
 * CFilePrinter streams a text file onto as many pages as it needs. For CLinePrinter, callers pick
 * a size with SetSize, add lines with AddLine, and then print; each line keeps the size that was
 * current when it was added. CFilePrinter.Print opens the file and font and starts printing, and
 * pd_PrintPage then reads lines from that shared reader page by page until it is empty.
 * FendatraOleDb holds no state and has only an empty constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
namespace TelneRo
   
    
{
    class FendatraOleDb
    {
        public FendatraOleDb()
        {
        }
    }
     /// <summary>
     /// Each queued line is drawn at a fixed left margin, and the vertical position moves down
     /// after every line.
     /// </summary>
     public class CLinePrinter:System.Drawing.Printing.PrintDocument
        {
        const int MARGE_X = 20;
        const int MARGE_Y = 40;
        const int MAX_LINES = 100;
        private int m_YPos = MARGE_Y;
        private int m_XPos = MARGE_X;
        /// <summary>
        /// This field is static, so calling SetSize on any CLinePrinter changes the size given to
        /// lines that any other instance adds afterwards.
        /// </summary>
        private static FontSize m_CurrentFontSize = FontSize.Normal;
        System.Drawing.Font normalFont = new System.Drawing.Font("Verdana", 10);
        System.Drawing.Font boldFont = new System.Drawing.Font("Verdana", 10, System.Drawing.FontStyle.Bold);
 System.Drawing.Font hugenormalFont = new System.Drawing.Font("Verdana", 20);
        System.Drawing.Font hugeboldFont = new System.Drawing.Font("Verdana",20, System.Drawing.FontStyle.Bold);
        List<CPrintLine> m_Page = new List<CPrintLine>();
        public enum FontSize { Small = 0, Normal = 1, Large = 2, Huge = 3 };
        public void SetSize(FontSize S)
        {
            m_CurrentFontSize = S;
        }
        /// <summary>
        /// line1 and line2 are not stored; lines must be added through AddLine.
        /// </summary>
        public CLinePrinter(string line1, string line2)
            : base()
        {
            m_YPos = MARGE_Y;
            this.DocumentName = "My Simple Document";

        }
        /// <summary>
        /// Always returns 0 and adds a non-bold line at the current shared size.
        /// </summary>
        public int AddLine(string line)
        {
            m_Page.Add(new CPrintLine(line, false, m_CurrentFontSize));
            return 0;
        }
        public int AddLine(string line, bool Bold)
        {
            m_Page.Add(new CPrintLine(line, Bold, m_CurrentFontSize));
            return 0;
        }
        protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            m_YPos = MARGE_Y;
        }
        /// <summary>
        /// Only Huge gets the 20-point fonts; Small, Normal and Large all draw with the 10-point
        /// fonts.
        /// </summary>
        private void PrintNextLine(System.Drawing.Graphics Gr, CPrintLine PL)
        {


            if(PL.Size==FontSize.Huge)
            {
                if (PL.Bold)
                {
                    Gr.DrawString(PL.Text, hugeboldFont, PL.InkBrush, m_XPos, m_YPos);

                }
                else
                {
                    Gr.DrawString(PL.Text, hugenormalFont, PL.InkBrush, m_XPos, m_YPos);


                }
                // Huge lines move down by 40 units, so they do not overlap the next line.
                this.m_YPos += MARGE_Y;
                return;
            }
               
            
                
            if (PL.Bold)
            {
                Gr.DrawString(PL.Text, boldFont, PL.InkBrush, m_XPos, m_YPos);

            }
            else
            {
                Gr.DrawString(PL.Text, normalFont, PL.InkBrush, m_XPos, m_YPos);


            }
            // Lines other than Huge move down by 20 units, which is half the step used for Huge.
            this.m_YPos += MARGE_X;

        }
        /// <summary>
        /// All queued lines go onto this one page, and HasMorePages is never set. Each print
        /// starts again at the top, so the same document can be previewed and then printed.
        /// </summary>
        protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            foreach (CPrintLine PL in m_Page)
            {
                PrintNextLine(e.Graphics, PL);
            }
        }
        /// <summary>
        /// The four fonts belong to this printer, so they are released here, and only when
        /// disposing is true.
        /// </summary>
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
        /// <summary>
        /// Only the three-argument constructor sets Size; the others leave it at Normal. InkBrush
        /// defaults to the shared system black brush, which is not disposed here.
        /// </summary>
        private class CPrintLine
        {
            public string Text = "";
            public bool Bold = false;
            public System.Drawing.Brush InkBrush = System.Drawing.Brushes.Black;
            public System.Drawing.Point Position = new System.Drawing.Point();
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
            public CPrintLine(string str, bool bold,FontSize S)
            {
                Text = str;
                Bold = bold;
                Size =S;
                
            }
            public CPrintLine(string str, bool bold, System.Drawing.Point Pos)
            {
                Text = str;
                Bold = bold;
                Position = Pos;
            }
        };

    }

    public class CFilePrinter
    {
        public int m_Error;
        public int m_PageCount;
       /// <summary>
       /// Resets the count at each '\r' and inserts "\r\n" once the count passes max. For example,
       /// with max 3, "abcdef" becomes "abcd\r\nef". An empty string returns empty.
       /// </summary>
       public static string FormattedLine(String str, int max)
        {
            StringBuilder s = new StringBuilder();
            int len = 0;
            for (int i = 0; i < str.Length; ++i)
            {
                char c = str[i];
                s.Append(c);
                if (c == '\r')
                { len = 0; }
                ++len;
                if (len > max)
                {

                    s.Append("\r\n");
                    len = 0;
                }
            }

            return s.ToString();
            
        }
        public int Print(string FileName)
        {
            
            // Stays 1 unless pd.Print returns without throwing, so the caller gets 0 only on
            // success.
            m_Error = 1;
            m_PageCount = 0;
            try
            {
                // If opening the file throws, the inner finally never runs and control goes
                // straight to the catch.
                streamToPrint = new System.IO.StreamReader(FileName);
                try
                {
                    
                    printFont = new System.Drawing.Font("Arial", 10);
                    System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                    pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pd_PrintPage);
                    // Printing runs synchronously, and pd_PrintPage reads streamToPrint during the
                    // call, so the reader must stay open until this returns.
                    pd.Print();
                    m_Error = 0;

                }
                finally
                {
                    streamToPrint.Close();
                    if (printFont != null) printFont.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any failure from opening, font creation or printing is reported here, and Print
                // then returns 1.
                Fendatra.Local.MsgBox(ex.Message);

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
            linesPerPage = ev.MarginBounds.Height / (printFont.GetHeight(ev.Graphics));

            // linesPerPage is fractional, so a margin 900 high with a font 16 high gives 56.25,
            // and lines with count 0 through 56 are drawn, which is 57 lines.
            while (count < linesPerPage &&  ((line = streamToPrint.ReadLine()) != null))
            {
                yPos = topMargin + count *  (printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black,
                   leftMargin, yPos, new System.Drawing.StringFormat());
                count++;

            }
            // Counts each page event, including a last page that received no lines.
            ++m_PageCount;

            // Another page is asked for only when the file has more lines.
            if (streamToPrint.Peek() >= 0)
            {
                ev.HasMorePages = true;
            }
            else
            {
                ev.HasMorePages = false;
            }
        }
      
        private System.Drawing.Font printFont;
        private System.IO.StreamReader streamToPrint;
    }
}
