/*
 * Covers CSession ini files, the FendatraConfig editor dialog, the one-value files of Persistant
 * and Persistant2, the CLog log with its backups, and the CConfBC label settings. The session
 * tests open a file, read values and comments, change and save it, and reopen it to see what came
 * back. The dialog tests edit the grid while the dialog is open and then read the file. CConfBC
 * and the Persistant classes are used through static members.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fendatra;
using FenviRia;
using PARAMS;
using Xunit;

/// <summary>Settings files, their editor, one-value files, the log and the label settings.</summary>
[Collection("Ui")]
public class SettingsTests
{
    [Fact]
    public void SessionReadsChangesAndSavesAnIniFile()
    {
        using (Ui U = new Ui())
        {
            // A value may carry a comment after '#': "Stock  # title" gives the value "Stock" and
            // the comment "title" when read with Open2.
            string Ini = U.File("app.ini", "[Divers]", "WindowText = Stock  # title", "count=12", "[Fond]", "red=10", "green=20");
            CSession S = new CSession();
            Assert.Equal(0, S.Open2(Ini));
            Assert.Equal("Stock", S.GetWindowText());
            Assert.Equal("title", S.GetAt(0).GetComment());
            // Section and key names match whatever their case: "divers"/"COUNT" finds count=12.
            Assert.Equal(12, S.GetIntValue("divers", "COUNT"));
            // A numeric value of 12 reads as true.
            Assert.True(S.GetBoolValue("Divers", "count"));
            // Fond has only red and green, so the colour has 10 and 20 from the file and 210 for
            // the missing blue.
            Assert.Equal(System.Drawing.Color.FromArgb(10, 20, 210), S.GetColor("Fond"));
            // Keys come back in upper case, and the array is filled out with nulls, so TakeWhile
            // stops at the first null.
            Assert.Equal(new[] { "RED", "GREEN" }, S.GetSectionKeys("fond").TakeWhile(k => k != null));
            S.Set("Divers", "count", 13);
            // A bool is saved as "1", as the read-back shows.
            S.Set("Neuf", "flag", true);
            S.Add("Neuf", "name", "x=y");
            Assert.Equal(0, S.Save());

            CSession Back = new CSession();
            Back.Open(Ini);
            // Open, unlike Open2, keeps the comment in the value, so the reread window text is
            // "Stock" and the comment joined by a tab, as Save wrote it. It also cuts "x=y" at the
            // second '=' and gives "x".
            Assert.Equal("13", Back.GetValue("DIVERS", "COUNT"));
            Assert.Equal("1", Back.GetValue("Neuf", "flag"));
            Assert.Equal("x", Back.GetValue("Neuf", "name"));
            Assert.Equal("Stock\t# title", Back.GetWindowText());
        }
    }

    [Fact]
    public void SessionOpenErrorsAndDefaults()
    {
        using (Ui U = new Ui())
        {
            CSession S = new CSession();
            // An empty path gives 1, a missing file 2 with ErrorMsg set, and every read then gets
            // null or the given default.
            Assert.Equal(1, S.Open(""));
            Assert.Equal(2, S.Open(Path.Combine(U.Dir, "none.ini")));
            Assert.NotEqual("", S.ErrorMsg);
            Assert.Null(S.GetValue("a", "b"));
            Assert.Equal("d", S.GetValue("a", "b", "d"));
            Assert.Equal(7, S.GetIntValue("a", "b", 7));
            Assert.Null(S.GetAt(0));
            S.Add("A", "N", "abc");
            // "abc" is not a number, so GetIntValue falls back to the default 7.
            Assert.Equal(7, S.GetIntValue("A", "N", 7));
            Assert.Null(S.GetAt(-1));
        }
    }

    [Fact]
    public void Open3ReadsWhatSaveWritesAndDateHasChangedWritesTheDay()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("u8.ini", "[A]", "Nom=Société+Cie # é");
            CSession S = new CSession();
            // Open3 reads the UTF-8 "Société+Cie" and strips the comment.
            Assert.Equal(0, S.Open3(Ini));
            Assert.Equal("Société+Cie", S.GetValue("A", "Nom"));
            // The first call reports a new day and writes today's date to Session/date; the second
            // call, on the same day, reports false.
            Assert.True(S.DateHasChanged());
            Assert.False(S.DateHasChanged());
            CSession Back = new CSession();
            Back.Open(Ini);
            Assert.Equal(DateTime.Now.ToShortDateString(), Back.GetValue("Session", "date"));
        }
    }

    static DataGridView Grid(Form F)
    {
        // Single throws unless the dialog holds exactly one grid.
        return Ui.Controls(F).OfType<DataGridView>().Single();
    }

    [Fact]
    public void ConfigDialogSavesTheEditedValue()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("app.ini", "[A]", "x=1 # premier", "y=2", "[B]", "z=3", "u=a=b # lien");
            FendatraConfig C = new FendatraConfig();
            Assert.Equal(0, C.Init(Ini));
            string[] Row = null;
            U.Answer(F =>
            {
                // Each grid row holds section, upper-case key, value and comment, so the first row
                // is A, X, 1, premier.
                Row = Grid(F).Rows[0].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
                // Row 1, column 2 is the value of y.
                Grid(F).Rows[1].Cells[2].Value = "22";
            }, "Enregistrer");
            C.ShowDialog();
            Assert.Equal(new[] { "A", "X", "1", "premier" }, Row);
            CSession S = new CSession();
            S.Open2(Ini);
            // After the dialog, y is 22 in the file, the comment of x is kept, and the value "a=b"
            // keeps its second '=' when read with Open2.
            Assert.Equal("22", S.GetValue("A", "y"));
            Assert.Equal("premier", S.GetAt(0).GetComment());
            Assert.Equal("3", S.GetValue("B", "z"));
            Assert.Equal("a=b", S.GetValue("B", "u"));
        }
    }

    [Fact]
    public void ConfigDialogCancelLeavesTheFile()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("app.ini", "[A]", "x=1", "y=2");
            string Before = File.ReadAllText(Ini);
            FendatraConfig C = new FendatraConfig();
            // A missing file makes Init return 1; the real file is loaded next.
            Assert.Equal(1, C.Init(Path.Combine(U.Dir, "none.ini")));
            C.Init(Ini);
            C.SetEnglish(true);
            string Header = null;
            U.Answer(F =>
            {
                Header = Grid(F).Columns[1].HeaderText;
                Grid(F).Rows[1].Cells[2].Value = "22";
            }, "Cancel");
            C.ShowDialog();
            // SetEnglish(true) gives the English column header.
            Assert.Equal("Parameter", Header);
            // After Cancel the file is unchanged byte for byte, although a cell was edited.
            Assert.Equal(Before, File.ReadAllText(Ini));
        }
    }

    [Fact]
    public void PersistantKeepsOneValueAFile()
    {
        using (Ui U = new Ui())
        {
            string F = Path.Combine(U.Dir, "count.txt");
            // With no file, Get gives null and GetInt 0; Increment then creates the file and
            // counts 1, then 2.
            Assert.Null(Persistant.Get(F));
            Assert.Equal(0, Persistant.GetInt(F));
            Assert.Equal(1, Persistant.Increment(F));
            Assert.Equal(2, Persistant.Increment(F));
            Assert.Equal("2", Persistant.Get(F));
            Assert.Equal(0, Persistant.SetBool(F, true));
            Assert.True(Persistant.GetBool(F));
            Persistant.Set(F, "abc");
            // Text that is not a number reads as -1 with GetInt and false with GetBool, and Add on
            // it returns 0.
            Assert.Equal(-1, Persistant.GetInt(F));
            Assert.False(Persistant.GetBool(F));
            Assert.Equal(0, Persistant.Add(F, 1));
            // Set into a missing folder returns 2.
            Assert.Equal(2, Persistant.Set(Path.Combine(U.Dir, "no", "x.txt"), "1"));
            // A bare file name lands in the working directory, which the last assertion expects to
            // be U.Dir; Add returns the new total, 10 + 5 = 15.
            Persistant.Set("stock.txt", "10");
            Assert.Equal(15, Persistant.Add("stock.txt", 5));
            Assert.Equal("15", File.ReadAllText(Path.Combine(U.Dir, "stock.txt")).Trim());

            // Persistant2 keeps its files under the static m_Directory. The P2 folder does not
            // exist yet, and Set still returns 0.
            Persistant2.m_Directory = Path.Combine(U.Dir, "P2");
            Assert.Equal(0, Persistant2.Set("n.txt", "8"));
            Assert.Equal(9, Persistant2.Add("n.txt", 1));
            Assert.Equal(9, Persistant2.GetInt("n.txt"));
            Persistant2.SetBool("b.txt", false);
            Assert.False(Persistant2.GetBool("b.txt"));
            Persistant2.Set("n.txt", "x");
            // On the text "x", Add returns 0 and leaves "x" in the file.
            Assert.Equal(0, Persistant2.Add("n.txt", 1));
            Assert.Equal("x", Persistant2.Get("n.txt"));
        }
    }

    [Fact]
    public void LogAppendsLinesAndBacksUp()
    {
        using (Ui U = new Ui())
        {
            // With no file name set, Trace creates a TEMP folder in the working directory, the
            // only folder expected in U.Dir.
            CLog.Trace("hello");
            Assert.Equal("TEMP", Path.GetFileName(Directory.GetDirectories(U.Dir).Single()));
            CLog.FileName = Path.Combine(U.Dir, "TEMP", "log.txt");
            CLog.MyLog("world", CLog.FileName);
            string[] Lines = File.ReadAllLines(CLog.FileName);
            Assert.Equal(2, Lines.Length);
            // Each line starts with the short date and a space and ends with ": " and the message.
            Assert.StartsWith(DateTime.Now.ToShortDateString() + " ", Lines[0]);
            Assert.EndsWith(": hello", Lines[0]);
            Assert.EndsWith(": world", Lines[1]);
            int Count = 2000, Num = 1;
            // A count of 2000 does not move the log; 2001 does: Count goes back to 0 and the two
            // lines move to log2.txt.
            CLog.MyBackup(CLog.FileName, ref Count, ref Num);
            Assert.True(File.Exists(CLog.FileName));
            Count = 2001;
            CLog.MyBackup(CLog.FileName, ref Count, ref Num);
            Assert.Equal(0, Count);
            Assert.False(File.Exists(CLog.FileName));
            Assert.Equal(2, File.ReadAllLines(Path.Combine(U.Dir, "TEMP", "log2.txt")).Length);
            // After 1100 more lines, log_Old.txt holds 502 lines and the current log holds fewer.
            for (int i = 0; i < 1100; i++)
                CLog.MyLog("x", CLog.FileName);
            Assert.Equal(502, File.ReadAllLines(Path.Combine(U.Dir, "TEMP", "log_Old.txt")).Length);
            Assert.True(File.ReadAllLines(CLog.FileName).Length < 502);
        }
    }

    [Fact]
    public void LabelSettingsOpenChangeAndSave()
    {
        using (Ui U = new Ui())
        {
            // X2, F1, the area and the family flag are given no value in this file, so the
            // expected values are the defaults that Open sets.
            string Ini = U.File("label.ini", "[Etiquette]", "OffsetX=5", "X1=10", "F2=12", "[OPTION]", "Serie=3", "SHOES=1");
            Assert.Equal(2, CConfBC.Open(Path.Combine(U.Dir, "none.ini")));
            Assert.Equal(0, CConfBC.Open(Ini));
            // OffsetX is added to the X positions: X1 is 10 + 5 = 15, and X2, with no value, is 0
            // + 5.
            Assert.Equal(15, CConfBC.X1);
            Assert.Equal(5, CConfBC.X2);
            Assert.Equal("12", CConfBC.F2);
            Assert.Equal("7", CConfBC.F1);
            Assert.Equal(1000, CConfBC.m_AreaX);
            Assert.Equal(1, CConfBC.m_Serie);
            Assert.True(CConfBC.m_UseFamily);
            // Values set are written by Save and read by the next Open, where X1 becomes 20 + 5 =
            // 25.
            CConfBC.SetValue("Etiquette", "X1", 20);
            CConfBC.SetValue("Etiquette", "Imprimante", "PDF");
            CConfBC.SetValue("OPTION", "NUMERO_SERIE", true);
            CConfBC.Save();
            Assert.Equal(0, CConfBC.Open(Ini));
            Assert.Equal(25, CConfBC.X1);
            Assert.Equal("PDF", CConfBC.m_Printer);
            Assert.True(CConfBC.m_UseSerialNumbers);
        }
    }
}
