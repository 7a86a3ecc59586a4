/*
 * Helpers used across the program to turn loosely typed values, such as cells or database fields
 * passed as object, into dates, strings and numbers, to build SQL literals and connection strings,
 * and to save and load combo and list box contents as text files with one item per line. SafeCopy
 * writes into a ref target and keeps the caller's value on a type mismatch, except Int, which
 * resets it to 0. SafeRead and the ConvTo methods return a default instead. The two
 * connection-string builders read a settings file through CSession and cache their first result in
 * static fields, so later calls ignore new arguments. Mail is filled through its setters and must
 * have sender, recipient, text and port set before SendMail sends anything.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;


namespace Fendatra
{
    /// <summary>
    /// Each method copies MyObj into the ref argument only when its runtime type is one the method
    /// accepts, so a caller can set a default before the call and keep it. Int is the exception,
    /// because it starts by zeroing its target.
    /// </summary>
    public static class SafeCopy
    {
        /// <summary>
        /// The French culture, with user overrides of the regional settings applied, makes DateTime
        /// read parsed strings in day-before-month order.
        /// </summary>
        static private IFormatProvider culture = new System.Globalization.CultureInfo("fr-FR", true);

        /// <summary>
        /// A boxed DateTime is copied as is. A string is parsed with the French culture and
        /// AssumeLocal, and text that does not parse throws FormatException out of this method.
        /// Null or any other type leaves dt unchanged.
        /// </summary>
        static public void DateTime(ref System.DateTime dt, object MyObj)
        {
            if(MyObj is System.DateTime)
                dt = (System.DateTime)MyObj;
            if (MyObj is string)
                dt = System.DateTime.Parse((string)MyObj, culture, System.Globalization.DateTimeStyles.AssumeLocal);            
        }
        /// <summary>
        /// Apostrophes become spaces, so "l'eau" is stored as "l eau". A non-string leaves st
        /// unchanged.
        /// </summary>
        static public void String(ref string st, object MyObj)
        {
            if (MyObj is string)
            {
                st = (string)MyObj;
                st = st.Replace('\'', ' ' );
            }
        }
        /// <summary>
        /// Same as String but keeps apostrophes.
        /// </summary>
        static public void String2(ref string st, object MyObj)
        {
            if (MyObj is string)
            {
                st = (string)MyObj;                
            }
        }

        /// <summary>
        /// Because num is zeroed first, null, an unsupported type and a failed conversion all end
        /// as 0 and never as the caller's earlier value. Strings such as "12a" or out-of-range
        /// numbers throw inside Convert.ToInt32, and the empty catch turns that into 0. Doubles are
        /// rounded to even, so 2.5 gives 2 and 3.5 gives 4. A uint above int.MaxValue overflows and
        /// also ends as 0.
        /// </summary>
        static public void Int(ref int num, object MyObj)
        {
            num = 0;
            try
            {
                if (MyObj is int)
                {
                    num = (int)MyObj;
                }
                if (MyObj is string)
                {
                    num = Convert.ToInt32(MyObj);
                }
                if (MyObj is uint)
                {
                    num = Convert.ToInt32((uint)MyObj);
                }
                if (MyObj is double)
                {
                    num = Convert.ToInt32((double)MyObj);
                }
            }
            catch { }
        }
        /// <summary>
        /// Only an exact boxed double is accepted. An int or a numeric string shows a message box
        /// naming the actual type and leaves st unchanged. A null MyObj makes the GetType call
        /// throw NullReferenceException.
        /// </summary>
        static public void Double(ref double st, object MyObj)
        {
            if (MyObj is double)
            {
                st = (double)MyObj;
                return ;
            }
            MessageBox.Show("Cellule de type double attendu, cellule de type " + MyObj.GetType().ToString());
        }

        /// <summary>
        /// Only a boxed uint is copied; a boxed int, even a positive one, leaves num unchanged.
        /// </summary>
        static public void Uint(ref uint num, object MyObj)
        {
            if (MyObj is uint)
            {
                num = (uint)MyObj;                
            }            
        }
    
    }

    /// <summary>
    /// Counterparts of SafeCopy that return a fixed default (MinValue, "", 0) on a type mismatch
    /// instead of keeping a previous value.
    /// </summary>
    public static class SafeRead
    {
        /// <summary>
        /// Strings are not parsed here; anything that is not already a DateTime gives MinValue,
        /// which callers can test for.
        /// </summary>
        static public DateTime DateTime( object MyObj)
        {
            if (MyObj is System.DateTime)            
                return (System.DateTime)(MyObj) ;
            else
                return System.DateTime.MinValue;            
        }
        /// <summary>
        /// Apostrophes are replaced by spaces as in SafeCopy.String; null or a non-string gives "".
        /// </summary>
        static public string String(object MyObj)
        {
            if (MyObj is string)
            {
                string str;
                str = (string)MyObj;
                str = str.Replace('\'', ' ');
                return str ;                
            }
            else
                return "";
        }
        static public string String2(object MyObj)
        {
            if (MyObj is string)
            {
                return (string)MyObj;
            }
            else
                return "";
        }
        /// <summary>
        /// The string is returned unchanged, exactly as String2 does; no characters are replaced.
        /// </summary>
        static public string StringSQL(object MyObj)
        {
            if (MyObj is string)
            {
                string str = (string)MyObj;
                return str;
            }
            else
                return "";
        }
        /// <summary>
        /// Only ints and numeric strings are converted; doubles, uints and other types give 0, and
        /// a string that does not parse is caught and also gives 0.
        /// </summary>
        static public int Int(object MyObj)
        {
            try 
            {
                if (MyObj is int)
                {
                    return (int)(MyObj) ;
                }
                if (MyObj is string)
                {
                    return Convert.ToInt32(MyObj);
                }            
            }
            catch {}
            return 0;
        }
        /// <summary>
        /// Strings are parsed with the current culture, and, unlike Int, a string that does not
        /// parse throws out of this method.
        /// </summary>
        static public double Double(object MyObj)
        {
            if (MyObj is double)
            {
                return (double)(MyObj);               
            }
            if (MyObj is string)
            {
                return Convert.ToDouble(MyObj);
            }
            return 0.0;            
        }
        /// <summary>
        /// Extends Double with decimal and int inputs; other types still give 0.0.
        /// </summary>
        static public double Double2(object MyObj)
        {
            if (MyObj is double)
            {
                return (double)(MyObj);
            }
            if (MyObj is string)
            {
                return Convert.ToDouble(MyObj);
            }
            if (MyObj is decimal)
            {
                return Convert.ToDouble(MyObj);
            }
            if (MyObj is int)
            {
                return Convert.ToDouble(MyObj);
            }
            return 0.0;
        }

        /// <summary>
        /// Doubles outside the decimal range and strings that do not parse in the current culture
        /// throw; types other than the four listed give 0.
        /// </summary>
        static public decimal Decimal(object MyObj)
        {
            if (MyObj is decimal)
            {
                return (decimal)(MyObj);
            }
            if (MyObj is string)
            {
                return Convert.ToDecimal(MyObj);
            }
            if (MyObj is double)
            {
                return Convert.ToDecimal(MyObj);
            }
            if (MyObj is int)
            {
                return Convert.ToDecimal(MyObj);
            }
            return new decimal(0);
        }
    }
    /// <summary>
    /// All members are static except IsDecompressed, which is the only reason to create a Tools
    /// instance.
    /// </summary>
    public class Tools
    {        
        
        /// <summary>
        /// Win32 SendMessage, returning the window procedure's result; SendSignalToProcess uses it.
        /// </summary>
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint="SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        static public string GetVersion()
        {
            Version version =
            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            return "v " + version.Major.ToString() + "." + version.Minor.ToString() + " - Copyright (C) www.fendatra.fr";            
        }
        /// <summary>
        /// Null stays null and a string no longer than val is returned as is; ("abcdef", 3) gives
        /// "abc". A negative val throws ArgumentOutOfRangeException from Substring whenever the
        /// string is longer than val.
        /// </summary>
        static public string CutString( string str, int val )
        {
            if (str == null)
                return null;
            if (str.Length > val)
                return str.Substring(0, val);
            return str;
        }
        /// <summary>
        /// Forces the result to exactly max characters: longer text is cut on the right and shorter
        /// text is padded with spaces on the left, so ("42", 5) gives "   42". A null L throws.
        /// </summary>
        static public string NormalizeString(string L, int max)
        {
            if (L.Length > max)
            {
                L = L.Substring(0, max);
                return L;
            }
            while(L.Length < max)
            {
                L = " " + L;
            }
            return L;
        }
        /// <summary>
        /// Writes "12345" to test.txt in the current working directory and reads it back. The
        /// result is true only when both steps succeed and the text matches; any IO exception gives
        /// false. The file stays on disk and is overwritten on the next call.
        /// </summary>
        public bool IsDecompressed()
        {
            bool RoundTripOk = false;
            try
            {
                StreamWriter MonFlux = new StreamWriter(".\\test.txt");
                MonFlux.Write("12345");
                // Closing the writer before opening the reader flushes the text; while the writer
                // is still open the reader could fail to open the file or read nothing.
                MonFlux.Close();
                StreamReader resultat = new StreamReader(".\\test.txt");
                string txtbrut = resultat.ReadLine();
                resultat.Close();
                if (txtbrut == "12345")
                    RoundTripOk = true;
            }
            catch
            {
                
            }
            return RoundTripOk;
        }

        #region centralisation des lectures et des ecritures des files d'attentes
        /// <summary>
        /// Decimal separator of the current culture and its opposite, cached by
        /// ConvToDouble(string); '\0' means not yet probed. Once set they are never refreshed, so a
        /// culture change later in the run goes unnoticed.
        /// </summary>
        static private char DoubleGoodSep = '\0';
        static private char DoubleBadSep = '\0';
        /// <summary>
        /// The current text is inserted at index 0 even when it is empty or already listed. The
        /// savers keep the first occurrence of each string, so saving after this call moves a
        /// reused entry to the top of the file.
        /// </summary>
        static public void UpdateCombo(ComboBox CB)
        {
            CB.Items.Insert(0, CB.Text);
        }

        /// <summary>
        /// Overwrites FileName with the ToString of each distinct item, keeping the first
        /// occurrence, and returns how many lines were written. Empty items are written too, and IO
        /// exceptions reach the caller.
        /// </summary>
        static public int SaveComboBox(ComboBox ItemsList, string FileName)
        {
            int num = 0;
            
            StreamWriter mflux ;
            List<string> liste = new List<string>();

            mflux = new StreamWriter(FileName);
            foreach (object obj in ItemsList.Items)
            {
                string name;
                name = obj.ToString();
                if (!liste.Contains(name))
                {
                    liste.Add(name);
                    mflux.WriteLine(obj.ToString());
                    ++num;
                }               
            }
            mflux.Close();    

            return num;
                
        }
        static public int SaveComboBox2(ComboBox ItemsList, string FileName)
        {
            return SaveComboBox3(ItemsList, FileName);            
        }

        /// <summary>
        /// Duplicates and empty strings are removed before the file is opened. The returned count
        /// of distinct non-empty items does not depend on whether the write succeeded, because
        /// write failures are caught here.
        /// </summary>
        static public int SaveComboBox3(ComboBox ItemsList, string FileName)
        {
            int num = 0;
            
            List<string> liste = new List<string>();

            foreach (object obj in ItemsList.Items)
            {                
                string name;
                name = obj.ToString(); 
                if (name.Length == 0)
                    continue;
                if (!liste.Contains(name))
                {
                    liste.Add(name);                    
                    ++num;
                }                
            }
            try
            {
                StreamWriter mflux = new StreamWriter(FileName);
                foreach (object obj in liste)
                {
                    mflux.WriteLine(obj.ToString());                                    
                }    
                mflux.Close();    
            }
            catch { 
                if( !Directory.Exists( ".\\TEMP" ) )
                    Directory.CreateDirectory( ".\\TEMP" ) ; 
            }                                             

            return num;

        }

        /// <summary>
        /// Lines are appended to any items already present, because the box is not cleared. Returns
        /// 0 on success and -1 when the file cannot be opened or read; the default StreamReader
        /// detects a byte order mark and otherwise reads UTF-8.
        /// </summary>
        static public int LoadComboBox(ComboBox ItemsList, string FileName)
        {
            int num = 0;
            try
            {
                StreamReader mflux = new StreamReader(FileName);

                while (true)
                {
                    string text = mflux.ReadLine();
                    if (text == null)
                    {
                        break;
                    }
                    // Lines shorter than two characters are dropped: "a" and empty lines are
                    // skipped, while "ab" is kept.
                    if (text.Length >= 2)
                    {
                        ItemsList.Items.Add(text);

                    }

                }
                mflux.Close();
            }
            catch
            {
                num = -1;
            }

            return num;
                
        }

        /// <summary>
        /// The file is read as UTF-8, as SaveComboBox writes it, and every line is kept, including
        /// empty ones. This makes it the only loader that can restore an empty first item, which
        /// the fallback to Items[1] in the Top overload relies on.
        /// </summary>
        static public int LoadComboBox5(ComboBox ItemsList, string FileName)
        {
            int num = 0;
            try
            {
                StreamReader mflux = new StreamReader(FileName, Encoding.UTF8);

                while (true)
                {
                    string text = mflux.ReadLine();
                    if (text == null)
                    {
                        break;
                    }
                    ItemsList.Items.Add(text);
                }
                mflux.Close();
            }
            catch
            {
                num = -1;
            }
            return num;
        }
        /// <summary>
        /// After loading, the first item becomes the text. That item may be one the box already
        /// held before loading, and the string cast throws InvalidCastException if it is not a
        /// string.
        /// </summary>
        static public int LoadComboBox( ComboBox CB, string FileName, bool Top)
        {
            int ret = LoadComboBox(CB, FileName);
            if (Top && CB.Items.Count > 0)
                CB.Text = (string)(CB.Items[0]);
            return ret;
        }


        /// <summary>
        /// Falls back to Items[1] when Items[0] is empty. With this loader an empty item can only
        /// have been in the box before loading, since lines shorter than two characters are never
        /// added.
        /// </summary>
        static public int LoadComboBox2(ComboBox CB, string FileName, bool Top)
        {
            int ret = LoadComboBox(CB, FileName);
            if (Top && CB.Items.Count > 0)
            {
                CB.Text = (string)(CB.Items[0]);
                if ( (CB.Text.Length==0) && (CB.Items.Count>1))
                    CB.Text = (string)(CB.Items[1]);

            }
            return ret;
        }

        /// <summary>
        /// Uses the loader that keeps empty lines, so a file whose lines are "" and "abc" ends with
        /// Text set to "abc".
        /// </summary>
        static public int LoadComboBox5(ComboBox CB, string FileName, bool Top)
        {
            int ret = LoadComboBox5(CB, FileName);
            if (Top && CB.Items.Count > 0)
            {
                CB.Text = (string)(CB.Items[0]);
                if ((CB.Text.Length == 0) && (CB.Items.Count > 1))
                    CB.Text = (string)(CB.Items[1]);

            }
            return ret;
        }
        /// <summary>
        /// Behaves exactly like LoadComboBox2.
        /// </summary>
        static public int LoadComboBox3(ComboBox CB, string FileName, bool Top)
        {
            int ret = LoadComboBox(CB, FileName);
            if (Top && CB.Items.Count > 0)
            {
                CB.Text = (string)(CB.Items[0]);
                if ((CB.Text.Length == 0) && (CB.Items.Count > 1))
                    CB.Text = (string)(CB.Items[1]);

            }
            return ret;
        }

        #endregion
        
        /// <summary>
        /// Every line is appended, empty ones included. The return value is always 0, because num
        /// is never changed and failures are caught silently.
        /// </summary>
        static public int LoadListBox(ListBox ItemsList, string FileName)
        {
            int num = 0;
            try
            {
                StreamReader mflux = new StreamReader(FileName);
                while (true)
                {
                    string text = mflux.ReadLine();
                    if (text == null)
                    {
                        break;
                    }

                    ItemsList.Items.Add(text);
                }
                mflux.Close();
            }
            catch
            {
            }
            return num;
        }

        /// <summary>
        /// The combo is cleared first, and copying stops at the first null, so entries after a null
        /// are ignored. A null array throws.
        /// </summary>
        static public void CopyListToCombo(string[] Liste, ComboBox MyCombo)
        {
            MyCombo.Items.Clear();
            foreach (string Item in Liste)
            {
                if( Item == null )
                    break;
                MyCombo.Items.Add(Item);
            }
        }

        /// <summary>
        /// This stops at the first null, and adds at most Max items.
        /// </summary>
        static public void CopyListToCombo2(string[] Liste, ComboBox MyCombo, int Max)
        {
            MyCombo.Items.Clear();
            foreach (string Item in Liste)
            {
                if( Item == null )
                    break;
                // The post-decrement means Max 2 adds the first two items, and a Max of 0 or less
                // adds none.
                if (Max-- <= 0)
                    break;
                MyCombo.Items.Add(Item);
            }
        }
        /// <summary>
        /// Handles int, uint, double and non-empty strings; decimal and other types give 0. With no
        /// try, a non-numeric string throws FormatException. Doubles round to even, so 2.5 gives 2,
        /// and a uint above int.MaxValue wraps in an unchecked context, so 4294967295 gives -1.
        /// </summary>
        static public int ConvToInt(object obj)
        {
            int i = 0;
            if (obj == null)
                return i;
            if (obj is int)
                i = (int)obj;
            if (obj is uint)
                i = (int)Convert.ToUInt32((uint)obj);
            if (obj is double)
                i = Convert.ToInt32((double)obj);
            if ((obj is string) && IsValidString((string)obj))
                i = Convert.ToInt32((string)obj);
            return i;
        }
        /// <summary>
        /// Every conversion failure gives 0, and a null string also gives 0 through
        /// Convert.ToInt32.
        /// </summary>
        static public int ConvToInt(string str)
        {
            int i = 0;
            try {
                i = Convert.ToInt32(str);
            }
            catch { 
            }
            return i;
        }
        /// <summary>
        /// Accepts either separator by swapping the one the culture does not use: under a French
        /// culture "1.5" becomes "1,5" and parses as 1.5. An empty string gives 0.0, null throws
        /// NullReferenceException, and text that still does not parse throws FormatException.
        /// </summary>
        static public double ConvToDouble(string str)
        {
            if (str.Length == 0)
                return 0.0;

            if (DoubleGoodSep == 0)
            {
                // Formats 1.2 with the current culture; a comma in the output means the comma is
                // the decimal separator.
                double d = 1.2;
                string s = d.ToString();
                if (s.Contains(","))
                {
                    DoubleGoodSep = ',';
                    DoubleBadSep = '.';
                }
                else
                {
                    DoubleGoodSep = '.';
                    DoubleBadSep = ',';
                }
            }
            str = str.Replace(DoubleBadSep, DoubleGoodSep);
      
            return Convert.ToDouble(str);
            
        }
        /// <summary>
        /// True when the first comma or the first period, not at index 0, is followed by at least
        /// three characters: "1,234" has length 5 and a comma at index 1, and 5 - 1 = 4 &gt; 3, so
        /// true. "1,23" gives 3 and false, and ",123" gives false because its comma is at index 0.
        /// </summary>
        static public bool Miliemes(string sVal)
        {
            int len = sVal.Length;
            int pointA = sVal.IndexOf(',');
            int pointB = sVal.IndexOf('.');
            if ( (pointA > 0) && (len - pointA > 3))
                return true;
            if ((pointB > 0) && (len - pointB > 3))
                return true;
            return false;           
        }
        /// <summary>
        /// Null gives "" through Convert.ToString. A failing conversion shows a message and returns
        /// "".
        /// </summary>
        static public string ConvToString(object obj)
        {
            string str = "" ;
            try
            {
                str = Convert.ToString(obj);
            }
            catch
            {
                Local.MsgBox("Texte " + obj.ToString() + " incorrect");
            }
            return str;
        }
        /// <summary>
        /// Fractions are kept: 2.7 as a double, decimal or string returns 2.7.
        /// A string that does not parse throws.
        /// </summary>
        static public double ConvToDouble(object obj)
        {
            double i = 0.0;
            if (obj == null)
                return i;
            if (obj is int)
                i = Convert.ToDouble((int)obj);
            if (obj is uint)
                i = Convert.ToDouble((uint)obj);
            if (obj is decimal)
                i = Convert.ToDouble((decimal)obj);
            if (obj is double)
                i = (double)obj;
            // Strings are parsed with the current culture only, without the separator swap done by
            // ConvToDouble(string).
            if (obj is string)
                i = Convert.ToDouble((string)obj);
            return i;
        }
        /// <summary>
        /// Goes through ConvToDouble(string), so either separator is accepted. Null, empty,
        /// unparseable or out-of-range input all end as 0 through the catch.
        /// </summary>
        static public decimal ConvToDecimal2(string str)
        {
            decimal i = new decimal(0);
            try
            {
                i = (decimal)ConvToDouble(str);
            }
            catch { }
            return i;
        }
        /// <summary>
        /// Strings use Convert.ToDecimal with the current culture and throw when they do not parse;
        /// types other than those listed give 0.
        /// </summary>
        static public decimal ConvToDecimal(object obj)
        {
            decimal i = new decimal(0);
            if (obj == null)
                return i;
            if (obj is int)
                i = Convert.ToDecimal((int)obj);
            if (obj is uint)
                i = Convert.ToDecimal((uint)obj);
            if (obj is decimal)
                i = (decimal)obj;
            if (obj is double)
                i = Convert.ToDecimal((double)obj);
            if (obj is string)
                i = Convert.ToDecimal((string)obj);
            return i;

        }
        /// <summary>
        /// Strings take the lenient route, where either separator is accepted and failures give 0.
        /// Other types take the strict ConvToDecimal path.
        /// </summary>
        static public decimal ConvToDecimal3(object obj)
        {
            if (obj is string)
                return ConvToDecimal2((string)obj);
            return ConvToDecimal(obj);
        }
        /// <summary>
        /// Separators are trimmed from both ends and "m3" is removed. Only the last pass of the
        /// loop counts, splitting into at most two pieces: the text before the first space, comma,
        /// period or colon, and the rest. The two pieces are then joined and converted. "1 234 m3"
        /// becomes "1 234 ", then ["1", "234 "], then 1234, and "12,5m3" gives 125. "1 234 567"
        /// leaves a space inside the joined text, so ConvToInt returns 0.
        /// </summary>
        static public int ConvM3ToInt(string str)
        {
            char[] charSeparators = new char[] { ',', '.', ' ' };

            string[] result = null;
            string sep = " ,.:";
            char[] fin = sep.ToCharArray();
            string str2 = str.Trim(charSeparators);
            str2 = str2.Replace("m3","");
            for (int i = 1; i < 3; i++)
            {
                result = str2.Split(fin ,i);
                
            }
            return ConvToInt( result[0] + result[1]);
        }

        /// <summary>
        /// Each byte is written in uppercase hex without padding, followed by a space, so {0x0A,
        /// 0xFF} gives "A FF ".
        /// </summary>
        static public string Buf2String(byte[] Buf)
        {
            string txt = "";
            foreach (byte n in Buf)
            {
                txt += n.ToString("X") + " ";
            }
            return txt;
        }
        /// <summary>
        /// At most Len bytes are shown. Bytes are written in hex without padding, so
        /// 0x0A prints as "A".
        /// </summary>
        static public string Buf2String(byte[] Buf, int Len)
        {
            string txt = "";
            foreach (byte n in Buf)
            {
                // A Len of 0 or less gives "".
                if (Len-- <= 0)
                    break;
                txt += n.ToString("X") + " ";
            }
            return txt;
        }
        /// <summary>
        /// Takes the first running process whose name contains either substring (case-sensitive),
        /// sends the chosen system command to its main window and returns 0; returns 1 when nothing
        /// matches. Only that first match is signalled, and an Option outside 0 to 3 still returns
        /// 0 without sending anything.
        /// </summary>
        static public int SendSignalToProcess(string ProcName1, string ProcName2, int Option)
        {
            System.Diagnostics.Process[] plist = System.Diagnostics.Process.GetProcesses();


            foreach (System.Diagnostics.Process theprocess in plist)
            {
                string name = theprocess.ProcessName;
                if ((name.Contains(ProcName1) || name.Contains(ProcName2)))
                {
                    IntPtr hWnd;
                    hWnd =  theprocess.MainWindowHandle;                    
                    // Each option puts a different command code in wParam; msg and lParam are the
                    // same for all four.
                    switch (Option)
                    {
                        case 0:
                            SendMessage(hWnd, 0x0112, 0xF060, 0);
                            break;
                        case 1:
                            SendMessage(hWnd, 0x0112, 0xF020, 0);
                            break;
                        case 2:
                            SendMessage(hWnd, 0x0112, 0xF030, 0);
                            break;
                        case 3:
                            SendMessage(hWnd, 0x0112, 0xF120, 0);
                            break;
                    }
                    return 0;   
                }
            }
            return 1;
        
        }
        /// <summary>
        /// Returns 0 when the process starts. On failure it returns 1 and shows two message boxes:
        /// the localized "cannot start" text with the file name, then the exception message.
        /// </summary>
        static public int Launcher(string FileName)
        {
            int ret = 1;
            try
            {
                System.Diagnostics.Process.Start(FileName);
                ret = 0;
            }
            catch( System.Exception e )
            {
                Fendatra.Local.MsgBox("Impossible de lancer ", "Cannot start ", FileName);
                MessageBox.Show(e.Message);
            }
            return ret;
        }
        /// <summary>
        /// Returns 0 when started and 1 when not; Verbose shows the failure.
        /// </summary>
        static public int Launcher(string FileName, bool Verbose)
        {
            try
            {
                System.Diagnostics.Process.Start(FileName);
            }
            catch
            {
                if (Verbose)
                    Fendatra.Local.MsgBox("Impossible de lancer", "Cannot start ", FileName);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// arg is passed as a single command-line string; on failure the localized message is
        /// always shown and 1 is returned.
        /// </summary>
        static public int Launcher(string FileName, string arg)
        {
            try
            {
                System.Diagnostics.Process.Start(FileName, arg);
            }
            catch
            {
                Fendatra.Local.MsgBox("Impossible de lancer", "Cannot start ", FileName);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Curly and acute apostrophes are first folded to ', and every ' is then encoded as
        /// &amp;#39;. Only the lowercase accented letters listed here are converted.
        /// </summary>
        static public string ConvertToCleanHTML(string Txt)
        {
            string ret = Txt;
            ret = ret.Replace("é", "&eacute;");
            ret = ret.Replace("è", "&egrave;");
            ret = ret.Replace("ê", "&ecirc;");
            ret = ret.Replace("€", "&euro;");
            ret = ret.Replace('´', '\'');
            ret = ret.Replace('\'', '\'');
            ret = ret.Replace('‘', '\'');
            ret = ret.Replace('’', '\'');
            ret = ret.Replace('‚', '\'');
            // This must come after the folding lines above; otherwise curly and acute apostrophes
            // would be left unencoded.
            ret = ret.Replace("'", "&#39;");
            ret = ret.Replace("à", "&agrave;");
            ret = ret.Replace("â", "&acirc;");
            ret = ret.Replace("ô", "&ocirc;");
            ret = ret.Replace("ë", "&euml;");
            ret = ret.Replace("ù", "&ugrave;");
            ret = ret.Replace("û", "&ucirc;");
            ret = ret.Replace("ç", "&ccedil;");
            return ret;
        }
        /// <summary>
        /// Whitespace-only strings count as valid; IsVeryValidString is the check that rejects
        /// spaces.
        /// </summary>
        static public bool IsValidString(string str)
        {
            if (str == null)
                return false ;
            if (str.Length == 0)
                return false ;
            return true;
        }
        /// <summary>
        /// Null, non-string objects and empty strings give false.
        /// </summary>
        static public bool IsValidString2(object obj)
        {
            if (obj == null)
                return false;
            if (! (obj is string))
                return false;
            if (((string)obj).Length == 0)
                return false;
            return true;
            
        }

        /// <summary>
        /// Parses with the current culture, so whether "1,5" is accepted depends on it; null gives
        /// false.
        /// </summary>
        static public bool IsDecimal(string input)
        {
            decimal val;
            if (System.Decimal.TryParse(input, out val ))            
                return true;            
            return false;
        }
        /// <summary>
        /// Only plain spaces are removed before the length test, so a string holding just a tab or
        /// a newline still gives true.
        /// </summary>
        static public bool IsVeryValidString(string str)
        {
            if (str == null)
                return false;
            str = str.Replace (" ","");
            if (str.Length == 0)
                return false;
            return true;
        }
        /// <summary>
        /// The whole string is lowercased before the first character is uppercased, so "hELLO
        /// wORLD" gives "Hello world".
        /// </summary>
        static public string FirstLetterUpper(string str)
        {
            if (str == null)
                return null;
            if (str == "")
                return str ;
            char[] char_array;
            str = str.ToLower();
            char_array = str.ToCharArray();
            char_array[0] = Char.ToUpper(char_array[0]);
            return new string(char_array); 
        }
        /// <summary>
        /// File.Exists is also false for directories and for paths that cannot be accessed. Verbose
        /// shows a localized message with the name.
        /// </summary>
        static public bool FileExist(string FileName, bool Verbose)
        {
            if (!File.Exists(FileName))
            {
                if (Verbose)
                    Local.MsgBox("Le fichier n'existe pas", "File does not exists", FileName);
                return false ;
            }                
            return true;
        }
        static public bool FileExist(string FileName)
        {
            return FileExist(FileName, false);
        }
        /// <summary>
        /// Caches of the two connection-string builders; null means not built yet.
        /// </summary>
        static private string m_Connect = null;
        static private string m_MySqlConnect = null;
        /// <summary>
        /// Default Access file in the working directory. GetConnexionString overwrites it, and
        /// MySqlConnexionString uses its current value as the database name. Call order therefore
        /// changes the MySQL string unless the remote settings supply a source.
        /// </summary>
        static public string m_DataSource = ".\\fendatra.mdb";
        static public string GetConnexionString(string IniFile, string DataSource)
        {
            // The first string built is cached in m_Connect and returned on every later call,
            // whatever IniFile or DataSource is passed.
            if (m_Connect != null)
                return m_Connect;
            // The passed DataSource is stored even when the remote setting later replaces it.
            m_DataSource = DataSource;
            CSession SN = new CSession();
            int ret = SN.Open(IniFile);
            // A non-zero FENDATRA_GSM entry returns a fixed string at once. That string is not
            // cached, so the settings file is read again on the next call.
            if (SN.GetIntValue("Connection", "FENDATRA_GSM", 0) != 0)
                return "Data source=203.0.113.10;Initial catalog=GSM;User ID=<user>;Password=<password>";
            // The remote flag is read only when the file opened with status 0; a non-zero flag
            // replaces the data source with the Source entry.
            if (ret == 0)
                if (SN.GetIntValue("Connection", "remote", 0) != 0)
                    m_DataSource = SN.GetValue("Connection", "Source");

            // Jet 4.0 OLE DB provider string for an .mdb file path.
            m_Connect = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + m_DataSource + ";";
            return m_Connect;
        }

        /// <summary>
        /// Builds the four key=value pairs in the order database, data source, user id, password.
        /// </summary>
        static public string MakeSqlConnectionString(string BD, string address, string user, string password)
        {
            return "database=" + BD + ";data source= " + address + " ;user id= " + user + " ; password = " + password + " ;";
        }

        /// <summary>
        /// Defaults to the local address with user root and an empty password, with m_DataSource as
        /// the database. Only a non-zero remote flag in a settings file that opened replaces all
        /// four values.
        /// </summary>
        static public string MySqlConnexionString(string IniFile)
        {
            // The first string built is cached in m_MySqlConnect, apart from GetConnexionString's.
            if (m_MySqlConnect != null)
                return m_MySqlConnect;
            CSession SN = new CSession();

            string user = "root";
            string address = "127.0.0.1";
            string password = "";
            int ret = SN.Open(IniFile);
            if (ret == 0)
            {
                if (SN.GetIntValue("Connection", "remote", 0) != 0)
                {
                    m_DataSource = SN.GetValue("Connection", "Source");
                    address = SN.GetValue("Connection", "Adresse");
                    user = SN.GetValue("Connection", "Login");
                    password = SN.GetValue("Connection", "MotdePasse");
                }
            }
            m_MySqlConnect = MakeSqlConnectionString(m_DataSource, address, user, password); 
            return m_MySqlConnect;
        }

        /// <summary>
        /// Reverses char by char: "abc" gives "cba". A surrogate pair ends up in reversed order,
        /// and null throws.
        /// </summary>
        static public string Reverse( string str )
        {
            int Len = str.Length;
            StringBuilder ret = new StringBuilder();
            for (int i = 0; i < Len ; i++)
            {
                ret.Append(str[Len-i-1]);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Yes is the default button.
        /// </summary>
        static public bool MyQuestion(Form MyForm, string question)
        {
            return MyQuestion(MyForm, question, true);
        }

        /// <summary>
        /// DefaultYes false makes No the default button, for questions before a file is deleted.
        /// </summary>
        static public bool MyQuestion(Form MyForm, string question, bool DefaultYes)
        {
            // With YesNo buttons, Button1 is Yes and Button2 is No.
            MessageBoxDefaultButton Default = DefaultYes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2;
            DialogResult result = System.Windows.Forms.MessageBox.Show(MyForm, question, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, Default);
            if (result == DialogResult.Yes)            
                return true;            
            return false;
        }

        /// <summary>
        /// Picks the French or English text through Local.IsFrench; Yes stays the default button.
        /// </summary>
        static public bool MyQuestion(Form MyForm, string questionFR, string questionEN)
        {
            if( Local.IsFrench() )
                return MyQuestion(MyForm, questionFR);                
            return MyQuestion(MyForm, questionEN);
        }
        /// <summary>
        /// No default button is given, so Yes is the default.
        /// </summary>
        static public bool MyQuestion(UserControl MyForm, string question)
        {
            DialogResult result = System.Windows.Forms.MessageBox.Show(MyForm, question, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
                return true;
            return false;
        }

        static public bool MyQuestion(UserControl MyForm, string questionFR, string questionEN)
        {
            if (Local.IsFrench())
                return MyQuestion(MyForm, questionFR);
            return MyQuestion(MyForm, questionEN);
        }

        /// <summary>
        /// Same as the UserControl overload above, except that the language is decided through
        /// Local.French instead of Local.IsFrench.
        /// </summary>
        static public bool MyQuestion2(UserControl MyForm, string questionFR, string questionEN)
        {
            if (Local.French())
                return MyQuestion(MyForm, questionFR);
            return MyQuestion(MyForm, questionEN);
        }
        /// <summary>
        /// Splits on '\n' only, so "\r\n" leaves a '\r' at the end of each line, and "a\nb\n" adds
        /// three items, the last one empty. Returns the number of pieces added.
        /// </summary>
        static public int AppendTextToList(string Text, ListBox Box)
        {

            string[] result;
            result = Text.Split('\n'); 
            foreach (string sentence in result)
            {
                Box.Items.Add(sentence);

            }
            return result.GetLength( 0);
        }


        /// <summary>
        /// Date only, year-month-day, as SQL date literals expect; the time is dropped.
        /// </summary>
        static public string DateSharpToSQL(DateTime Date)
        {
            return Date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// The seconds are always written as 00, so a time carrying seconds is truncated to the
        /// minute.
        /// </summary>
        static public string DateSharpToSQL2(DateTime Date)
        {
            return Date.ToString("yyyy-MM-dd HH:mm:00");
        }
        /// <summary>
        /// Rounds to two places with round-half-to-even, so 2.345 gives 2.34 and 2.355 gives 2.36.
        /// A comma decimal separator is then replaced by a period for SQL.
        /// </summary>
        static public string DecimalToSQL(decimal valeur)
        {
            valeur = Math.Round(valeur, 2);
            string str = valeur.ToString();
            str = str.Replace(',', '.');
            return str;
        }
        /// <summary>
        /// Decimals must be 0 to 28, or Math.Round throws ArgumentOutOfRangeException.
        /// </summary>
        static public string DecimalToSQL(decimal valeur, int Decimals)
        {
            valeur = Math.Round(valeur, Decimals);
            string str = valeur.ToString();
            str = str.Replace(',', '.');
            return str;
        }
        /// <summary>
        /// Reads the year, month and day from fixed positions and ignores the separators and any
        /// time part. On any failure it shows a message and returns the current date and time, so
        /// callers cannot tell a bad input from a real value.
        /// </summary>
        static public DateTime DateSQLToSharp(string sDate)
        {
            DateTime MyDate;
            MyDate = new DateTime();
            try
            {
                //Knowing the structure of the string is 'Year-month-day 00:00:00' 
                String year;
                year = sDate.Substring(0, 4);
                String month;
                month = sDate.Substring(5, 2);
                String day;
                day = sDate.Substring(8, 2);
                MyDate = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
            }
            catch (System.Exception)
            {
                Local.MsgBox("Erreur dans le format de date", "Error in date format", sDate);
                MyDate = DateTime.Now;
            }

            return MyDate;
        }
        /// <summary>
        /// Process-wide switch read by StringSQL; nothing here sets it back to true once
        /// DisableFiltreSQL has run.
        /// </summary>
        static private bool m_SQL_Filter = true;
        static public void DisableFiltreSQL()
        {
            m_SQL_Filter = false;
        }

        /// <summary>
        /// With the filter on, single quotes are doubled for SQL literals ("l'eau" becomes
        /// "l''eau"), double quotes become spaces, 'à' becomes 'a' and '°' becomes 'o'.
        /// </summary>
        static public string StringSQL(string str)
        {
            if (m_SQL_Filter)
            {
                str = str.Replace("'", "''");
                str = str.Replace('"', ' ');
                str = str.Replace('à', 'a');
                str = str.Replace('°', 'o');
            }
            // The right single quotation mark becomes a space even when the filter is off.
            str = str.Replace('’', ' ');            
            return str;
        }
        /// <summary>
        /// Same replacements as StringSQL's filter but without doubling single quotes, so they pass
        /// through unchanged.
        /// </summary>
        static public string FilterSQL(string str)
        {
            str = str.Replace('"', ' ');
            str = str.Replace('à', 'a');
            str = str.Replace('°', 'o');
            str = str.Replace('’', ' ');
            return str;
        }
        /// <summary>
        /// Always applies the full StringSQL filtering, whatever m_SQL_Filter is set to.
        /// </summary>
        static public string StringSQL2(string str)
        {
            str = str.Replace("'", "''");
            str = str.Replace('"', ' ');
            str = str.Replace('à', 'a');
            str = str.Replace('°', 'o');
            str = str.Replace('’', ' ');
            return str;
        }
        /// <summary>
        /// Newlines become carriage returns, so "\r\n" turns into "\r\r". Quotes become spaces
        /// instead of being doubled.
        /// </summary>
        static public string StringActionSQL(string str)
        {
            str = str.Replace("\n", "\r");            

            str = str.Replace('\'', ' ');
            str = str.Replace('"', ' ');
            str = str.Replace('’', ' ');
            return str;
        }
        /// <summary>
        /// Bit 0 is the least significant: TestBit(6, 1) shifts 6 to 3, and 3 &amp; 1 is 1, so
        /// true. C# masks the shift count to its low five bits, so Num 32 acts like 0.
        /// </summary>
        static public bool TestBit(uint Val, int Num)
        {
            Val >>= Num;
            Val &= 1;
            return !(Val == 0);
        }

        /// <summary>
        /// SetBit(ref v, 0) with v = 4 gives 5; the same five-bit masking of Num applies.
        /// </summary>
        static public void SetBit(ref uint Val, int Num)
        {
            uint msk = 1;            
            msk <<= Num;
            Val = Val | msk;
        }
    }
    

    public class Mail
    {
        private string m_From = "";
        private string m_To = "" ;
        private string m_Text = "" ;
        private string m_Title = "" ;        
        /// <summary>
        /// Stays 0 until SetPort is called, and SendMail refuses to send with port 0.
        /// </summary>
        int m_Port ;
        
        /// <summary>
        /// Holds the message of the last failed send. It is never cleared, so it can be left over
        /// from an earlier call.
        /// </summary>
        public string m_ErrorMsg = "";

        /// <summary>
        /// Checks run in this order: 1 for no sender, 2 for no recipient, 3 for no text, 4 for port
        /// 0. The title may be empty. Returns 0 when every message is sent; a failed send also
        /// returns 1, the same code as a missing sender.
        /// </summary>
        public int SendMail()
        {
            int val = 0;
            if (m_From.Length == 0)
                return 1;
            if (m_To.Length == 0)
                return 2;
            if (m_Text.Length == 0)
                return 3;
            if (m_Port == 0)
                return 4;

            // The server is the one of the program's .config (system.net/mailSettings/smtp).
            System.Net.Mail.SmtpClient Client = 
                        new System.Net.Mail.SmtpClient();

            // The port set here overrides any port in the configuration.
            Client.Port = m_Port ;

            string sep = " ;";
            char[] fin = sep.ToCharArray();
            string[] result;
            // Recipients may be separated by spaces or semicolons, with at most 4 pieces, so a
            // fifth address stays joined to the fourth. Empty pieces are skipped. Each recipient
            // gets its own message, and sending stops at the first failure, so earlier recipients
            // will already have received theirs.
            result = m_To.Split(fin, 4, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < result.Length; i++)
            {
                try
                {
                    // The MailMessage constructor throws FormatException for a malformed address;
                    // it is caught like a send failure and stops the loop.
                    System.Net.Mail.MailMessage Message =
                        new System.Net.Mail.MailMessage(m_From, result[i], m_Title, m_Text);
                    Client.Send(Message);
                }
                catch (Exception e) {
                    m_ErrorMsg = e.Message ;
                   
                    val = 1;
                }
                if (val != 0)
                    break;                
            }
            return val;
        }
        public void SetText(string str)
        {
            m_Text = str;
        }
        public void SetTo(string str)
        {
            m_To = str;
        }
        public void SetTitle(string str)
        {
            m_Title = str;
        }        
        public void SetFrom(string str)
        {
            m_From = str;
        }
        public void SetPort(int num)
        {
            m_Port = num;
        }
    }    
}
