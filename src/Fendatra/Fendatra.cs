/*
 * Collects text lines and images with page coordinates and draws them onto one printed page, and
 * also reads and writes bracket-sectioned key=value settings files. It also derives a short code
 * from the C: volume serial and compares it with licence keys stored in such a file. CLinePrinter2
 * holds a cursor: the Add/Repeat methods append CPrintLine2 entries at the cursor and move it down
 * by a step that depends on the current font size, and OnPrintPage later draws every queued entry.
 * CSession keeps parameters in a fixed array in load order; Pro opens a CSession for each licence
 * check, reads numbered keys from its "Divers" section and decodes them against the local serial.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
//******************************************************************
namespace Fendatra
{
    //******************************************************************
    public class CLinePrinter2 : PrintDocument
    {
        /// <summary>
        /// Starting cursor position set by the constructor. MARGE_X also serves as the line step
        /// for Normal and Large text, and MARGE_Y as the step for Huge text.
        /// </summary>
        private const int MARGE_X = 20;
        private const int MARGE_Y = 40;
        private int m_YPos;
        private int m_XPos;
        private const int MAX_LINES = 100;

        /// <summary>
        /// One font per size and weight pair, created once for each printer and disposed in
        /// Dispose. PrintNextLine chooses among them from each entry's Size and Bold.
        /// </summary>
        private Font tinynormalFont = new Font("Verdana", 6.0f );
        private Font tinyboldFont = new Font("Verdana", 6.0f, FontStyle.Bold);
        private Font smallnormalFont = new Font("Verdana", 7.0f );
        private Font smallboldFont   = new Font("Verdana", 7.0f, FontStyle.Bold);
        private Font normalFont = new Font("Verdana", 8.0f );
        private Font boldFont = new Font("Verdana", 8.0f, FontStyle.Bold);
        private Font largenormalFont = new Font("Verdana", 12.0f );
        private Font largeboldFont = new Font("Verdana", 12.0f, FontStyle.Bold);
        private Font hugenormalFont = new Font("Verdana", 25.0f);
        private Font hugeboldFont = new Font("Verdana", 25.0f, FontStyle.Bold);
        /// <summary>
        /// Static, so SetSize on any instance changes the size used by every CLinePrinter2. Until
        /// SetSize is called it is Normal, the enum's default value.
        /// </summary>
        static CPrintLine2.FontSize m_CurrentFontSize;
        /// <summary>
        /// Static image cache shared by all instances. AddImageXY falls back to it when given no
        /// image.
        /// </summary>
        static Image m_Image;

        /// <summary>
        /// Entries queued in call order. All of them are drawn together in OnPrintPage.
        /// </summary>
        List<CPrintLine2> m_Page;

        public void SetSize(CPrintLine2.FontSize S)
            {
            m_CurrentFontSize = S;
            }
        /// <summary>
        /// The cursor methods only move the insertion point. Nothing is drawn until printing, and
        /// only the Add/Repeat Line variants advance Y themselves.
        /// </summary>
        public void GotoX( int X)
            {
            m_XPos = X;
            }
        public void MoveX(int X)
        {
            m_XPos += X;
        }
        public int GetX()
            {
            return m_XPos;
            }
        public int GetY()
            {
            return m_YPos;
            }
        public void GotoXY(int X, int Y)
            {
            m_XPos = X;
            m_YPos = Y;
            }

        /// <summary>
        /// Starts the cursor at (20, 40) with an empty entry list.
        /// </summary>
        public CLinePrinter2(string DocName)
        {
            DocumentName = DocName;
            m_YPos = MARGE_Y;
            m_XPos = MARGE_X;

            m_Page = new List<CPrintLine2>();
        }

        public void SetYPos(int val)
            {
            m_YPos = val;
            }
        /// <summary>
        /// Queues text at the current cursor with the current size and does not move the cursor, so
        /// a later call at the same Y prints on the same row.
        /// </summary>
        public int AddText(string line, bool Bold = false)
            {
            m_Page.Add(new CPrintLine2(line, new Point(m_XPos, m_YPos), m_CurrentFontSize, Bold));
            return 0;
            }
        /// <summary>
        /// Like AddText but with an explicit X. Y stays the current cursor Y, and neither
        /// coordinate of the cursor changes.
        /// </summary>
        public int AddTextX(int X, string line, bool Bold = false)
        {
            m_Page.Add(new CPrintLine2(line, new Point(X, m_YPos), m_CurrentFontSize, Bold));
            return 0;
        }
        
        /// <summary>
        /// Queues text and then moves Y down by a size-dependent step: Huge 40, Small 15, Tiny 10,
        /// and 20 for Normal and Large. For example, three Small lines starting at Y=40 land at 40,
        /// 55 and 70, leaving the cursor at 85.
        /// </summary>
        public int AddLine(string line, bool Bold = false)
        {
            m_Page.Add(new CPrintLine2(line, new Point(m_XPos, m_YPos), m_CurrentFontSize, Bold));
            if (m_CurrentFontSize == CPrintLine2.FontSize.Huge)
            {
                m_YPos += MARGE_Y;
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Small)
            {
                m_YPos += (MARGE_X - 5);
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Tiny)
            {
                m_YPos += (MARGE_X - 10);
            }
            else
            {
                m_YPos += MARGE_X;
            }
            return 0;
        }
        /// <summary>
        /// Max is never read, and the entry is always non-bold. Otherwise it advances Y exactly as
        /// AddLine does.
        /// </summary>
        public int AddLineCR( string line, int Max )
            {
            m_Page.Add(new CPrintLine2(line, new Point(m_XPos, m_YPos), m_CurrentFontSize, false));
            if (m_CurrentFontSize == CPrintLine2.FontSize.Huge)
            {
                m_YPos += MARGE_Y;
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Small)
                {
                    m_YPos += (MARGE_X -5);
                }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Tiny)
                {
                    m_YPos += (MARGE_X - 10);
                }
            else
                    {
                    m_YPos += MARGE_X;
                    }
            return 0;
            }

        /// <summary>
        /// Places the text at column X on the current row through AddTextX, then advances Y with
        /// the same steps as AddLine. The cursor's X is left unchanged.
        /// </summary>
        public int AddLineX(int X, string line, bool Bold = false)
        {
            AddTextX(X, line, Bold);
            if (m_CurrentFontSize == CPrintLine2.FontSize.Huge)
            {
                m_YPos += MARGE_Y;
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Small)
            {
                m_YPos += (MARGE_X - 5);
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Tiny)
            {
                m_YPos += (MARGE_X - 10);
            }
            else
            {
                m_YPos += MARGE_X;
            }
            return 0;
        }

        /// <summary>
        /// Uses absolute coordinates and leaves the cursor untouched, so it can be mixed with the
        /// cursor-based methods.
        /// </summary>
        public int AddTextXY(int X, int Y, string line, bool Bold = false)
        {
            m_Page.Add(new CPrintLine2(line, new Point(X, Y), m_CurrentFontSize, Bold));
            return 0;
        }
        /// <summary>
        /// Joins count copies of str into a single entry. For example, ("-", 3) gives "---", and a
        /// count of zero or less still queues an empty string. The cursor is not moved.
        /// </summary>
        public void Repeat(int X, int Y, string str, int count,bool Bold = false)
        {
            String s = "";
            while (count-- > 0)
                {
                    s += str;
                }
            m_Page.Add(new CPrintLine2(s, new Point(X, Y), m_CurrentFontSize, Bold));
        }
        
        /// <summary>
        /// Repeats str at the cursor, then advances Y by the same size-dependent step as AddLine.
        /// </summary>
        public void RepeatLine(string str, int count, bool Bold = false)
        {
            Repeat(m_XPos, m_YPos,str,count, Bold);
            
            if (m_CurrentFontSize == CPrintLine2.FontSize.Huge)
            {
                m_YPos += MARGE_Y;
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Small)
            {
                m_YPos += (MARGE_X - 5);
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Tiny)
            {
                m_YPos += (MARGE_X - 10);
            }
            else
            {
                m_YPos += MARGE_X;
            }
        }
        /// <summary>
        /// Same as RepeatLine but at column X. Only Y advances.
        /// </summary>
        public void RepeatLineX(int X, string str, int count, bool Bold = false)
        {
            Repeat(X, m_YPos, str, count, Bold);

            if (m_CurrentFontSize == CPrintLine2.FontSize.Huge)
            {
                m_YPos += MARGE_Y;
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Small)
            {
                m_YPos += (MARGE_X - 5);
            }
            else if (m_CurrentFontSize == CPrintLine2.FontSize.Tiny)
            {
                m_YPos += (MARGE_X - 10);
            }
            else
            {
                m_YPos += MARGE_X;
            }
        }

        /// <summary>
        /// With a non-null bmp the image is cached in the static field and queued. With null, the
        /// last cached image is queued; when nothing is cached yet, the image is loaded from
        /// Image.bmp relative to the current directory, and Image.FromFile throws if that file is
        /// missing.
        /// </summary>
        public void AddImageXY(int X, int Y, Image bmp)
            {
            if (bmp == null)
                {
                if (m_Image != null)
                    {
                    bmp = m_Image;
                    }
                else
                    {
                    m_Image = Image.FromFile("./Image.bmp");
                    }
                }
            else
                {
                m_Image = bmp;
                }

            // Always queues the static cached image, which by now holds either bmp or the
            // fallback.
            m_Page.Add(new CPrintLine2(m_Image, new Point(X,Y)));
            }
        /// <summary>
        /// The base method is not called, so BeginPrint event handlers attached to this document
        /// are not raised.
        /// </summary>
        protected override void OnBeginPrint(PrintEventArgs e)
        {
        }
        /// <summary>
        /// Draws one entry and copies its position into the cursor fields. After printing, the
        /// cursor therefore sits at the last entry drawn.
        /// </summary>
        private void PrintNextLine(System.Drawing.Graphics Gr, CPrintLine2 PL)
        {
            m_XPos = PL.Position.X;
            m_YPos = PL.Position.Y;

            try
            {
                // Image entries are drawn at their own size at Position, and their Text and Size
                // are never read.
                if (PL.Img != null)
                {
                    Gr.DrawImage(PL.Img, PL.Position);
                    return;
                }
                if (PL.Size == CPrintLine2.FontSize.Huge)
                    {
                    if (PL.Bold)
                    {
                        Gr.DrawString(PL.Text, hugeboldFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                    else
                    {
                        Gr.DrawString(PL.Text, hugenormalFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                }
                
                 else if (PL.Size == CPrintLine2.FontSize.Large)
                    {
                    if (PL.Bold)
                    {
                        Gr.DrawString(PL.Text, largeboldFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                    else
                    {
                        Gr.DrawString(PL.Text, largenormalFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                }
                else if (PL.Size == CPrintLine2.FontSize.Normal)
                    {
                    if (PL.Bold)
                    {
                        Gr.DrawString(PL.Text, boldFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                    else
                    {
                        Gr.DrawString(PL.Text, normalFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                }
                else if (PL.Size == CPrintLine2.FontSize.Tiny)
                    {
                    if (PL.Bold)
                    {
                        Gr.DrawString(PL.Text, tinyboldFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                    else
                    {
                        Gr.DrawString(PL.Text, tinynormalFont, PL.InkBrush, m_XPos, m_YPos);
                    }
                }
                else
                    {
                    if (PL.Bold)
                        {
                        Gr.DrawString(PL.Text, smallboldFont, PL.InkBrush, m_XPos, m_YPos);
                        }
                    else
                        {
                        Gr.DrawString(PL.Text, smallnormalFont, PL.InkBrush, m_XPos, m_YPos);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show( ex.Message );
                }
        }
        /// <summary>
        /// Draws every queued entry onto the same page. HasMorePages is never set, so printing ends
        /// after this page, and entries outside the printable area are simply cut off. The base
        /// method is not called, so PrintPage handlers are not raised.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            foreach (CPrintLine2 c in m_Page)
            {
                PrintNextLine(e.Graphics, c);
            }
        }
        /// <summary>
        /// Disposes the ten instance fonts only when called from Dispose(). The static cached image
        /// is left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Font F in new Font[] { tinynormalFont, tinyboldFont, smallnormalFont, smallboldFont, normalFont,
                    boldFont, largenormalFont, largeboldFont, hugenormalFont, hugeboldFont })
                    F.Dispose();
            }
            base.Dispose(disposing);
        }
        //**************** End of CLinePrinter2 *******************
    }
    //***********************************************************************************
    public class CPrintLine2
        {
        public string Text = "";
        public Brush InkBrush = Brushes.Black;
        public Point Position = new Point();
        public bool Bold;
        public FontSize Size;
        public Image Img;
        
        
        /// <summary>
        /// The order of the members sets their values. Normal is 0, so it is the default for an
        /// uninitialised field.
        /// </summary>
        public enum FontSize
            {
            Normal,
            Large,
            Huge,
            Small,
            Tiny,
            }
        //------------------------------------
        public CPrintLine2( string str, Point Pos, FontSize FS, bool bold)
            {
            Img = null;
            Text = str;
            Bold = bold;
            Position = Pos;
            Size = FS;
            }
        
        /// <summary>
        /// Image entries keep Size at Normal and Bold at false, and set Text to null. PrintNextLine
        /// checks Img first, so those fields are never read for images.
        /// </summary>
        public CPrintLine2(Image Imag, Point Pos)
            {
                Img = Imag;
                Text = null;
                Position = Pos;
            }
        //--------------------
        
        }
    //*****************************************************************
    public class Pro
    {

        //*************************************************
        [DllImport("kernel32.dll")]

        static extern long GetVolumeInformation(
            string PathName,
            StringBuilder VolumeNameBuffer,
            UInt32 VolumeNameSize,
            ref UInt32 VolumeSerialNumber,
            ref UInt32 MaximumComponentLength,
            ref UInt32 FileSystemFlags,
            StringBuilder FileSystemNameBuffer,
            UInt32 FileSystemNameSize);
        //----------------------------------------------
        private static UInt32 GVS()
        {
            UInt32 Sn = 0;
            UInt32 MaxLen = 0;
            StringBuilder StrVolName = new StringBuilder(256);
            UInt32 FSFlags = 0;
            StringBuilder StrFSName = new StringBuilder(256);


            GetVolumeInformation(

                @"C:\",
                StrVolName,
                (UInt32)StrVolName.Capacity,
                ref Sn,
                ref MaxLen,
                ref FSFlags,
                StrFSName,
                (UInt32)StrFSName.Capacity
                );

            return Sn;
        }
        //----------------------------------------------
        private static String Encode(UInt32 val)
            {
            val &= 65535;
            if (val % 10 == 0)
                {
                val += 1;
                }
            String str = val.ToString();
            return Fendatra.Tools.Reverse(str);
            }

        //----------------------------------------------
        private static String EncodeAsym(UInt32 val)
        {
            val &= 65535;
            if (val % 10 == 0)
            {
                val += 1;
            }
            String s1 = val.ToString();
            String s2 = Fendatra.Tools.Reverse(s1);
            if (s1 == s2)
                {
                s2 = "4" + s2 + "7";
                }
            return s2;
        }
        //----------------------------------------------
        private static String Decode(String str)
            {
            UInt32 val = 0;
            try
                {
                val = Convert.ToUInt32(str);
                }
            
            catch
                {
                }
            val = (val - 4) / 7;
            str = val.ToString();
            return Fendatra.Tools.Reverse(str);
            }

        //----------------------------------------------
        private static String Decode2(String str, UInt32 Base)
            {
            UInt32 val = 0;
            try
                {
                val = Convert.ToUInt32(str);
                }

            catch
                {
                }
            val = (val - 4) / Base;
            str = val.ToString();
            return Fendatra.Tools.Reverse(str);
            }

        //----------------------------------------------
        public static String GetSerialAsym()
            {
            UInt32 val = GVS();
            return EncodeAsym(val);
            }
        //----------------------------------------------
        public static String GetSerial()
        {
            UInt32 val = GVS();
            return Encode(val);
        }
        //-----------------------------------------------
        public static Boolean SerialOK(String str)
            {
            String serial = Decode(str);
            String rst1 = GetSerial();
            if (rst1 == "26046")
            {
                return true;
            }
            return (rst1 == serial);
            }
        //-----------------------------
        public static void MessageLicence(int max)
            {
            String msg = "";
            if (max != 0)
                {
                msg += "Pour gérer plus de " + max.ToString() + " éléments..\r\n";
                }
            msg += "Achetez une licence auprès de www.licence-shop.example\r\n\r\n";
            msg += "Envoyez votre numéro de série : " + GetSerial() + "\n\nà l'adresse : info@vendor.example\r\n";
            String email = "";
            if (max != 0)
            {
                email += "You can remove this popup (above " + max.ToString() + " elements).\r\n";
            }
            email += "Get a license # at www.license-store.example\n\n";
            email += "Your serial number : " + GetSerialAsym();

            Local.MsgBox(msg, email);
            }
        //-----------------------------
        private static Boolean TestKey(CSession Session, String StrKey, int NumUser)
            {
            String val = "";
            if (NumUser == 0)
                {
                val = Session.GetValue("Divers", StrKey);
                }
            else
                {
                val = Session.GetValue("Divers", StrKey + NumUser.ToString());
                }
            if (SerialOK(val))
                {
                return true;
                }
            return false;
            }
        //-----------------------------
        public static Boolean Autorisation(int Count, String SessionFile, int MAX_FREE, int val = 0)
            {
            CSession Session = new CSession();
            Session.Open(SessionFile);
            // The file is opened before this test, so even a free count pays for the file read.
            if (Count < MAX_FREE)
                {
                return true;
                }
            String StrKey = "Licence";
            for (int NumU = 0; NumU < 20; NumU++)
                {
                if (TestKey(Session, StrKey, NumU + 1))
                    {
                    return true;
                    }
                }
            MessageLicence(MAX_FREE);
            return false;
            }
        //-----------------------------
        public static Boolean Autorisation2(String SessionFile, int val = 0)
        {
            CSession Session = new CSession();
            Session.Open(SessionFile);
            String StrKey = "Licence";
            for (int NumU = 0; NumU < 20; NumU++)
            {
                if (TestKey(Session, StrKey, NumU + 1))
                {
                    return true;
                }
            }
            return false;
        }
        //-----------------------------
        public static int SerialOK2(String str, int Base)
        {
            String serial = Decode2(str, (UInt32)Base);
            int length = serial.Length;
            String NumUserStr = serial.Substring(length - 1, 1);
            int NumUser = Convert.ToInt32(NumUserStr);
            serial = serial.Substring(0, length - 1);
            String rst1 = GetSerial();
            // A local serial equal to this fixed text returns 9 without comparing the key.
            if (rst1 == "26046")
            {
                return 9;
            }
            return (rst1 == serial) ? NumUser : 0;
        }
        //-----------------------------
        private static int TestKey2(CSession Session, String StrKey, int Base, int NumUser)
        {
            String val = "";
            if (NumUser == 0)
            {
                val = Session.GetValue("Divers", StrKey);
            }
            else
            {
                val = Session.GetValue("Divers", StrKey + NumUser.ToString());
            }
            return SerialOK2(val, Base);
        }
        //-----------------------------
        public static int Autorisation2(String SessionFile, String KeyWord, int Base)
        {
            CSession Session = new CSession();
            Session.Open(SessionFile);
            for (int NumU = 0; NumU < 20; NumU++)
            {
                int Num = TestKey2(Session, KeyWord, Base, NumU + 1);
                if (Num != 0)
                {
                    return Num;
                }
            }
            return 0;
        }
        //-----------------------------
    }
    //******************************************************************
    public class CParam
        {
        private String m_section;
        private String m_key;
        private String m_value;
        private String m_comment;
        //---
        public Boolean Equals(String s, String k)
            {
            if (s == null)
                {
                return false;
                }
            if (k == null)
                {
                return false;
                }
            s = s.ToUpper();
            k = k.ToUpper();
            if (! m_section.ToUpper().Equals(s))
                {
                return false;
                }
            if (! m_key.ToUpper().Equals(k))
                {
                return false;
                }
            return true;
            }
        //-------------------------
        public void Set(String s, String k, String v)
        {
            m_section = s;
            m_key = k;
            m_value = v;
            m_comment = "";
        }
        //-------------------------
        public void Set2(String s, String k, String v, String c)
        {
            m_section = s;
            m_key = k;
            m_value = v;
            m_comment = c;
        }
        //-------------------------
        public String GetValue()
            {
            return m_value;
            }
        //-------------------------
        public String GetComment()
            {
            return m_comment;
            }
        //-------------------------
        public String GetKey()
            {
            return m_key;
            }
        //-------------------------
        public void SetValue(String str)
            {
            m_value = str;
            }
        //-------------------------
        public void SetValue(String str, String com)
            {
            m_value = str;
            if (com.Length > 1)
                {
                m_comment = com;
                }
            return;
            }
        //-------------------------
        public String GetSection()
            {
            return m_section;
            }
        //-------------------------
        public override String ToString()
            {
            String str = m_key + "=" + m_value;
            if (m_comment.Length > 1)
                {
                str += "\t#" + " " + m_comment;
                }
            return str;
            }
        //-------------------------
        public void Reset()
            {
            Set("", "", "");
            }
        //-------------------------
        }

    //******************************************************************
    public class CSession
        {
        /// <summary>
        /// Fixed capacity. Add and Add2 stop adding once 300 entries exist, and return 1.
        /// </summary>
        private const int MAX_PARAMS = 300;
        private CParam[] MyParams = new CParam[MAX_PARAMS];
        public String ErrorMsg = "";
        private String m_FileName = "";
        private int PCount = 0;
        
        
        //------------
        public CParam GetAt(int Num)
            {
            if (Num >= PCount)
                {
                return null;
                }
            if (Num < 0)
                {
                return null;
                }
            return MyParams[Num];
            }
        //----
        public int Open(String Name)
            {
            StreamReader IO = null;
            if (Name == "")
                {
                return 1;
                }
            m_FileName = Name;
            try
                {
                IO = new StreamReader(Name);
                }
            catch (Exception Except)
                {
                ErrorMsg = Except.Message;
                return 2;
                }
            if (IO == null)
                {
                return 0;
                }
            //---
            String Line;
            String section = "";
            String[] Tok;
            String key = "";
            String val = "";

            // Resets the count without clearing the array, so loaded entries overwrite old ones
            // from index 0.
            PCount = 0;
            while (!IO.EndOfStream)
                {
                Line = IO.ReadLine();
                if (Line != null)
                    {
                    // Any line containing '[' or ']' counts as a section header, and the text
                    // after the first bracket becomes the section. For example, "[Divers]" gives
                    // "DIVERS".
                    Tok = Line.Split('[', ']');
                    if (Tok.Length > 1)
                            {
                            section = Tok[1].ToUpper();
                            }
                        else
                            {
                            // Splits on every '=', so only the text between the first and second
                            // '=' is kept. For example, "Path = a=b" stores value "a". Lines with
                            // no '=' and no bracket are skipped.
                            Tok = Line.Split('=');
                            if (Tok.Length > 1)
                                {
                                key = Tok[0].ToUpper();
                                key = key.Trim();
                                val = Tok[1];
                                val = val.Trim();
                                // Duplicate keys are appended rather than merged, and Get returns
                                // the first one found.
                                Add(section, key, val);
                                }
                            }
                        }
                }
            //--
            IO.Close();
            m_FileName = Name;
            return 0;
            }
        //----
        public int Open2(String Name)
            {
            StreamReader IO = null;
            if (Name == "")
                {
                return 1;
                }
            m_FileName = Name;
            try
                {
                IO = new StreamReader(Name);
                }
            catch (Exception Except)
                {
                ErrorMsg = Except.Message;
                return 2;
                }
            if (IO == null)
                {
                return 0;
                }
            //---
            String Line;
            String section = "";
            String[] Tok;
            String key = "";
            String val = "";
            String com = "";

            PCount = 0;
            while (!IO.EndOfStream)
                {
                Line = IO.ReadLine();
                if (Line != null)
                    {
                    Tok = Line.Split('[', ']');
                    if (Tok.Length > 1)
                        {
                        section = Tok[1].ToUpper();
                        }
                    else
                        {
                        Tok = Line.Split(new char[] { '=' }, 2);
                        if (Tok.Length > 1)
                            {
                            key = Tok[0].ToUpper();
                            val = Tok[1];
                            String[] Tok2 = val.Split('#');
                            val = Tok2[0];
                            com = "";
                            if (Tok2.Length > 1)
                                {
                                com = Tok2[1];
                                }
                            
                            key = key.Trim();
                            val = val.Trim();
                            com = com.Trim();
                            Add2(section, key, val, com);
                            }
                        }
                    }
                }
            //--
            IO.Close();
            m_FileName = Name;
            return 0;
            }
        //----
        public int Open3(String Name)
        {
            StreamReader IO = null;
            if (Name == "")
            {
                return 1;
            }
            m_FileName = Name;
            try
            {
                IO = new StreamReader(Name,  Encoding.UTF8 );
            }
            catch (Exception Except)
            {
                ErrorMsg = Except.Message;
                return 2;
            }
            if (IO == null)
            {
                return 0;
            }
            //---
            String Line;
            String section = "";
            String[] Tok;
            String key = "";
            String val = "";
            String com = "";

            PCount = 0;
            while (!IO.EndOfStream)
            {
                Line = IO.ReadLine();
                if (Line != null)
                {
                    Tok = Line.Split('[', ']');
                    if (Tok.Length > 1)
                    {
                        section = Tok[1].ToUpper();
                    }
                    else
                    {
                        Tok = Line.Split(new char[] { '=' }, 2);
                        if (Tok.Length > 1)
                        {
                            key = Tok[0].ToUpper();
                            val = Tok[1];
                            String[] Tok2 = val.Split('#');
                            val = Tok2[0];
                            com = "";
                            if (Tok2.Length > 1)
                            {
                                com = Tok2[1];
                            }

                            key = key.Trim();
                            val = val.Trim();
                            com = com.Trim();
                            Add2(section, key, val, com);
                        }
                    }
                }
            }
            //--
            IO.Close();
            m_FileName = Name;
            return 0;
            }
        //----
        public int Save(String Name)
            {
            if (Name == "")
                {
                return 1;
                }
            StreamWriter IO = new StreamWriter(Name);

            //---
            String Section;
            String OldSection = "";
            for (int c = 0; c < PCount; c++)
                {
                CParam param = MyParams[c];
                Section = param.GetSection();
                if ( ! Section.Equals(OldSection))
                    {
                    IO.WriteLine("\r\n[" + Section + "]");
                    OldSection = Section;
                    }
                IO.WriteLine(param.ToString());
                }
            //-
            IO.WriteLine();
            IO.Close();
            m_FileName = Name;
            return 0;
            }
        //---
        public int Save()
            {
            return Save(m_FileName);
            }
        //---
        public int Add(String s, String k, String v)
            {
            if (PCount >= MAX_PARAMS)
                {
                return 1;
                }
            CParam param = new CParam();
            param.Set(s, k, v);
            MyParams[PCount++] = param;
            return 0;
            }
        //---
        public int Add2(String s, String k, String v, String c)
        {
            if (PCount >= MAX_PARAMS)
            {
                return 1;
            }
            CParam param = new CParam();
            param.Set2(s, k, v, c);
            MyParams[PCount++] = param;
            return 0;
        }
        //---
        private CParam Get(String s, String k)
            {
            for (int c = 0; c < PCount; c++)
                {
                if (MyParams[c].Equals(s, k))
                    {
                    return MyParams[c];
                    }
                }
            return null;
            }
        //---
        public String GetValue(String s, String k)
            {
            CParam Param = Get(s, k);
            if (Param == null)
                {
                return null;
                }
            return Param.GetValue();
            }
        //---
        public String GetValue(String s, String k, String def)
        {
            CParam Param = Get(s, k);
            if (Param == null)
            {
                return def;
            }
            return Param.GetValue();
        }

        //---
        public int GetIntValue(String s, String k, int def = 0)
            {
            CParam Param = Get(s, k);
            if (Param == null)
                {
                return def;
                }
            String val = Param.GetValue();
            int rst = def;
            try
                {
                rst = Convert.ToInt32(val);
                }
            catch
                {
                }
            return rst;
            }
        //---
        public Boolean GetBoolValue(String s, String k, int def = 0)
            {
            int val = GetIntValue(s, k, def);
            if (val != 0)
                {
                return true;
                }
            return false;
            }
        //---
        public int Set(String s, String k, String v, String c)
        {
            CParam Param = Get(s, k);
            if (Param == null)
            {
                Add2(s, k, v, c);
                return 0;
            }

            Param.SetValue(v, c);
            return 0;
        }
        //---
        public int Set(String s, String k, String v)
            {
            CParam Param = Get(s, k);
            if (Param == null)
                {
                Add(s, k, v);
                return 0;
                }

            Param.SetValue(v);
            return 0;
            }
        //---
        public int Set(String s, String k, int val)
            {
            return Set(s, k, val.ToString());
            }
        //--
        public int Set(String s, String k, Boolean val)
            {
            if (val)
                {
                return Set(s, k, 1);
                }
            return Set(s, k, 0);
            }
        //---
        public Boolean DateHasChanged()
            {
            String Today = System.DateTime.Now.ToShortDateString();
            String LastDate = GetValue("Session", "date");
            if (LastDate != null)
                {
                if (LastDate.Equals(Today))
                    {
                    return false;
                    }
                }
            Set("Session", "date", Today);
            Save(m_FileName);
            return true;
            }
        //---
        public String GetWindowText()
            {
            return GetValue("DIVERS", "WindowText");
            }
        //----
        public System.Drawing.Color GetColor(String Section)
            {
            int R = 210;
            int G = 250;
            int B = 210;

            int val = GetIntValue(Section, "red");
            if (val != 0)
                {
                R = val;
                }
            val = GetIntValue(Section, "green");
            if (val != 0)
                {
                G = val;
                }
            val = GetIntValue(Section, "blue");
            if (val != 0)
                {
                B = val;
                }
            return Color.FromArgb(R, G, B);
            }
        //---
        public String[] GetSectionKeys(String section)
            {
            section = section.ToUpper();
            String[] tabKeys = new String[MAX_PARAMS];
            int lastKey = 0;
            for (int c = 0; c < MAX_PARAMS; c++)
                {
                // Stops at the first unused slot.
                if (MyParams[c] == null)
                    {
                    break;
                    }
                if (MyParams[c].GetSection() == section)
                    {
                    tabKeys[lastKey++] = MyParams[c].GetKey();
                    }
                }

            return tabKeys;
            }
        //-------------------------
        }
    }
