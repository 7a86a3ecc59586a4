/*
 * Checks the value, text and SQL helpers of SafeCopy, SafeRead, Tools, ToolsBarcode and
 * FendatraDate, and the connection strings built from an ini file. Most assertions are worked
 * input and output pairs, so the expected strings state the rules: how each helper rounds, which
 * characters it escapes or replaces, and what it returns on bad input. Tests that use files,
 * messages or the current culture run inside a Ui block.
 */
using System;
using System.Globalization;
using System.IO;
using Fendatra;
using FenviRia;
using Xunit;

/// <summary>Value, text and SQL helpers, dates and barcodes.</summary>
[Collection("Ui")]
public class ToolsTests
{
    [Fact]
    public void SafeCopyAndSafeReadConvertCellValues()
    {
        DateTime D = DateTime.MinValue;
        // Dates are read day first, and null leaves the variable unchanged.
        SafeCopy.DateTime(ref D, "25/12/2024");
        Assert.Equal(new DateTime(2024, 12, 25), D);
        SafeCopy.DateTime(ref D, null);
        Assert.Equal(new DateTime(2024, 12, 25), D);
        string S = "x";
        // String turns an apostrophe into a space; String2 keeps it.
        SafeCopy.String(ref S, "l'eau");
        Assert.Equal("l eau", S);
        SafeCopy.String2(ref S, "l'eau");
        Assert.Equal("l'eau", S);
        int I = 5;
        // 2.6 rounds to 3; text that is not a number gives 0.
        SafeCopy.Int(ref I, 2.6);
        Assert.Equal(3, I);
        SafeCopy.Int(ref I, "abc");
        Assert.Equal(0, I);
        uint N = 1;
        SafeCopy.Uint(ref N, 7u);
        Assert.Equal(7u, N);
        double Dbl = 0;
        SafeCopy.Double(ref Dbl, 1.5);
        Assert.Equal(1.5, Dbl);

        Assert.Equal(DateTime.MinValue, SafeRead.DateTime(DBNull.Value));
        Assert.Equal("l eau", SafeRead.String("l'eau"));
        Assert.Equal("l'eau", SafeRead.String2("l'eau"));
        // A value that is not a string gives "".
        Assert.Equal("", SafeRead.StringSQL(3));
        Assert.Equal(0, SafeRead.Int("abc"));
        Assert.Equal(12, SafeRead.Int("12"));
        Assert.Equal(4.0, SafeRead.Double2(4));
        Assert.Equal(2.5m, SafeRead.Decimal(2.5));
        // Unlike Int, Double throws on text that is not a number.
        Assert.Throws<FormatException>(() => SafeRead.Double("abc"));
    }

    [Fact]
    public void NumberConversionsFollowTheirRules()
    {
        // A comma and a point are both read as the decimal separator; an empty string gives 0.
        Assert.Equal(3.75, Tools.ConvToDouble("3,75"));
        Assert.Equal(3.75, Tools.ConvToDouble("3.75"));
        Assert.Equal(0.0, Tools.ConvToDouble(""));
        Assert.Equal(2.7, Tools.ConvToDouble((object)2.7));
        Assert.Equal(2.7, Tools.ConvToDouble((object)2.7m));
        Assert.Equal(2.7, Tools.ConvToDouble((object)"2.7"));
        // A uint above int.MaxValue keeps its full value.
        Assert.Equal(3000000000.0, Tools.ConvToDouble((object)3000000000u));
        Assert.Equal(2.5m, Tools.ConvToDecimal3("2,5"));
        Assert.Equal(0m, Tools.ConvToDecimal2("abc"));
        Assert.Equal(2.7m, Tools.ConvToDecimal(2.7m));
        Assert.Equal(12, Tools.ConvToInt((object)"12"));
        Assert.Equal(0, Tools.ConvToInt((object)""));
        Assert.Equal(0, Tools.ConvToInt("x"));
        Assert.Equal(-2, Tools.ConvToInt((object)-2.0));
        // 2.7 rounds to 3, and -2.0 stays -2.
        Assert.Equal(3, Tools.ConvToInt((object)2.7));
        Assert.True(Tools.IsDecimal("12"));
        Assert.False(Tools.IsDecimal("1x"));
        // Miliemes holds for three digits after the comma, not for two.
        Assert.True(Tools.Miliemes("1,234"));
        Assert.False(Tools.Miliemes("1,23"));
        // "12.500 m3" gives 12500: the number before the space, without its point. With no space,
        // an IndexOutOfRangeException is thrown.
        Assert.Equal(12500, Tools.ConvM3ToInt("12.500 m3"));
        Assert.Throws<IndexOutOfRangeException>(() => Tools.ConvM3ToInt("12"));
        // 5 is 101 in binary: bit 2 is set and bit 1 is not, and setting bit 1 gives 111, which is
        // 7.
        Assert.True(Tools.TestBit(5, 2));
        Assert.False(Tools.TestBit(5, 1));
        uint V = 5;
        Tools.SetBit(ref V, 1);
        Assert.Equal(7u, V);
        // Bytes are written as upper-case hex without padding, each followed by a space. A count
        // of 2 stops after two bytes, and a count of 3 on one byte gives just that byte.
        Assert.Equal("A FF 0 ", Tools.Buf2String(new byte[] { 10, 255, 0 }));
        Assert.Equal("1 2 ", Tools.Buf2String(new byte[] { 1, 2, 3, 4 }, 2));
        Assert.Equal("1 ", Tools.Buf2String(new byte[] { 1 }, 3));
    }

    [Fact]
    public void TextHelpersCutPadAndClean()
    {
        // NormalizeString pads on the left to the length, or cuts the text down to it.
        Assert.Equal("  ab", Tools.NormalizeString("ab", 4));
        Assert.Equal("abc", Tools.NormalizeString("abcdef", 3));
        Assert.Equal("abc", Tools.CutString("abcdef", 3));
        Assert.Null(Tools.CutString(null, 3));
        Assert.Equal("Mcdonald", Tools.FirstLetterUpper("mcDONALD"));
        Assert.Equal("", Tools.FirstLetterUpper(""));
        Assert.Equal("cba", Tools.Reverse("abc"));
        // Accented letters become named entities, and the typographic apostrophe becomes &#39;.
        Assert.Equal("&eacute;t&eacute; &agrave; l&#39;&ecirc;tre", Tools.ConvertToCleanHTML("été à l’être"));
        Assert.False(Tools.IsValidString(""));
        Assert.True(Tools.IsValidString("a"));
        Assert.False(Tools.IsValidString2(3));
        Assert.False(Tools.IsVeryValidString("  "));
        Assert.StartsWith("v ", Tools.GetVersion());
        // Code 39 text is put in upper case; '_' is not allowed, so null is returned.
        Assert.Equal("ABC-12 $", ToolsBarcode.FilterCode39("abc-12 $"));
        Assert.Null(ToolsBarcode.FilterCode39("a_b"));
        CLabel4 L = new CLabel4("1", "2", "3", "4");
        Assert.Null(L.line5);
    }

    [Fact]
    public void FileChecksAndDates()
    {
        using (Ui U = new Ui())
        {
            Assert.True(new Tools().IsDecompressed());
            Assert.True(Tools.FileExist("test.txt"));
            U.Answer("OK");
            // With true, a missing file also shows a message; without it, nothing is shown.
            Assert.False(Tools.FileExist("none.txt", true));
            Assert.Equal("Le fichier n'existe pas none.txt", U.Shown[0]);
            Assert.False(Tools.FileExist("none.txt"));
            CultureInfo Before = CultureInfo.CurrentCulture;
            // The culture is switched to fr-FR so the day and month names are French, then
            // restored before any assertion.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            string Week = FendatraDate.GetFirstDayOfWeek(new DateTime(2024, 12, 22));
            System.Threading.Thread.CurrentThread.CurrentCulture = Before;
            // For a Sunday, the text names the Monday and Saturday of the week before it.
            Assert.Equal(" Du lundi 16 décembre au samedi 21 décembre", Week);
            // A year added to a leap day gives the last day of February; text that is not a date
            // gives today plus one year.
            Assert.Equal(new DateTime(2025, 2, 28), FendatraDate.AddOneYearToStringDate("29/02/2024"));
            Assert.Equal(DateTime.Now.AddYears(1).Date, FendatraDate.AddOneYearToStringDate("x").Date);
        }
    }

    [Fact]
    public void SqlTextKeepsLiteralsClosed()
    {
        using (Ui U = new Ui())
        {
            // The apostrophe is doubled, à becomes a, ° becomes o, and the double quote becomes a
            // space.
            Assert.Equal("O''Neil a 3o  x", Tools.StringSQL2("O'Neil à 3° \"x"));
            // FilterSQL keeps a single apostrophe and turns the typographic one into a space.
            Assert.Equal("O'Neil a 3o  x", Tools.FilterSQL("O'Neil à 3° ’x"));
            // The apostrophe becomes a space, and CRLF becomes two CRs.
            Assert.Equal("a b\r\rc", Tools.StringActionSQL("a'b\r\nc"));
            Assert.Equal("2024-01-02", Tools.DateSharpToSQL(new DateTime(2024, 1, 2, 10, 11, 12)));
            // DateSharpToSQL2 keeps minutes but sets seconds to 00.
            Assert.Equal("2024-01-02 10:11:00", Tools.DateSharpToSQL2(new DateTime(2024, 1, 2, 10, 11, 12)));
            // 12.345 gives "12.34" with the default two places and a point, and 1.2345 with 3
            // places gives "1.234".
            Assert.Equal("12.34", Tools.DecimalToSQL(12.345m));
            Assert.Equal("1.234", Tools.DecimalToSQL(1.2345m, 3));
            Assert.Equal(new DateTime(2024, 3, 5), Tools.DateSQLToSharp("2024-03-05 00:00:00"));
            U.Answer("OK");
            // A date not in year-month-day order shows a message and gives today.
            Assert.Equal(DateTime.Now.Date, Tools.DateSQLToSharp("05/03/2024").Date);
            Assert.Equal("Erreur dans le format de date 05/03/2024", U.Shown[0]);
            Assert.Equal("O''Neil a", Tools.StringSQL("O'Neil à"));
            // After DisableFiltreSQL, StringSQL returns the text unchanged, typographic apostrophe
            // included.
            Tools.DisableFiltreSQL();
            Assert.Equal("O'Neil à  x", Tools.StringSQL("O'Neil à ’x"));
        }
    }

    [Fact]
    public void ConnectionStringsComeFromTheIniFileOnceEach()
    {
        using (Ui U = new Ui())
        {
            string Ini = U.File("db.ini", "[Connection]", "remote=1", "Source=serveur.mdb", "Adresse=127.0.0.1", "Login=u", "MotdePasse=p");
            Assert.Equal("database=db;data source= 127.0.0.1 ;user id= u ; password = p ;", Tools.MakeSqlConnectionString("db", "127.0.0.1", "u", "p"));
            // With remote=1, the Jet string uses Source from the ini, not the local file name
            // given.
            string First = Tools.GetConnexionString(Ini, "local.mdb");
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=serveur.mdb;", First);
            // A missing ini and another file name give the first result again, so the string is
            // read only once.
            Assert.Equal(First, Tools.GetConnexionString(Path.Combine(U.Dir, "none.ini"), "autre.mdb"));
            // The MySQL string uses Source as the database name, plus Adresse, Login and
            // MotdePasse.
            Assert.Equal("database=serveur.mdb;data source= 127.0.0.1 ;user id= u ; password = p ;", Tools.MySqlConnexionString(Ini));
        }
    }
}
