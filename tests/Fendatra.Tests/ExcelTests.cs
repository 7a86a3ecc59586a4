extern alias Lib;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Fendatra;
using Xunit;
using OleDbConnection = Lib::System.Data.OleDb.OleDbConnection;

/// <summary>Excel import and export, through the OLE DB stand-in on real .xls files.</summary>
[Collection("Ui")]
public class ExcelTests
{
    /// <summary>
    /// Three rows, eight columns. "Vis, acier" holds a comma and "L'étau" an apostrophe, to check
    /// how values are quoted in the INSERT statements.
    /// </summary>
    static DataTable Stock()
    {
        DataTable T = new DataTable();
        T.Columns.Add("reference");
        T.Columns.Add("description");
        T.Columns.Add("mini", typeof(int));
        T.Columns.Add("delai", typeof(int));
        T.Columns.Add("fournisseur");
        T.Columns.Add("emplacement");
        T.Columns.Add("prix", typeof(double));
        T.Columns.Add("quantite", typeof(int));
        T.Rows.Add("A1", "Vis, acier", 5, 3, "Dupont", "E1", 3.5, 10);
        T.Rows.Add("B2", "Ecrou", 1, 2, "Martin", "E2", 0.25, 200);
        T.Rows.Add("C3", "L'étau", 0, 7, "Dupont", "E3", 120.0, 1);
        return T;
    }

    /// <summary>
    /// Fails the test unless the import returned 0, then gives the table bound to Source.
    /// </summary>
    static DataTable Imported(int Result, BindingSource Source)
    {
        Assert.Equal(0, Result);
        return (DataTable)Source.DataSource;
    }

    [Fact]
    public void StockExportReadsBackThroughBothImports()
    {
        using (Ui U = new Ui())
        {
            string Xls = Path.Combine(U.Dir, "stock.xls");
            FendatraExcel X = new FendatraExcel();
            Assert.Equal(0, X.ExportStock(Xls, Stock()));
            // A second export to the same file must also succeed, so the existing t_stock sheet is
            // replaced rather than clashing.
            Assert.Equal(0, X.ExportStock(Xls, Stock()));
            BindingSource S1 = new BindingSource(), S2 = new BindingSource();
            foreach (DataTable T in new[] { Imported(X.Import(Xls, "[t_stock$]", S1), S1), Imported(new MyExcel().Import(Xls, "[t_stock$]", S2), S2) })
            {
                Assert.Equal(3, T.Rows.Count);
                Assert.Equal("reference", T.Columns[0].ColumnName);
                Assert.Equal("quantite", T.Columns[7].ColumnName);
                Assert.Equal(new object[] { "A1", "Vis, acier", 5.0, 3.0, "Dupont", "E1", 3.5, 10.0 }, T.Rows[0].ItemArray);
                Assert.Equal("L étau", T.Rows[2]["description"]);
                Assert.Equal(0.25, T.Rows[1]["prix"]);
            }
        }
    }

    [Fact]
    public void ImportOfAMissingSheetOrFileFails()
    {
        using (Ui U = new Ui())
        {
            string Xls = Path.Combine(U.Dir, "stock.xls");
            new FendatraExcel().ExportStock(Xls, Stock());
            // The file exists but has no feuil1 sheet, so GetSheet throws and the import returns
            // 1.
            Assert.Equal(1, new FendatraExcel().Import(Xls, "[feuil1$]", new BindingSource()));
            Assert.Equal(1, new MyExcel().Import(Path.Combine(U.Dir, "none.xls"), "[t_stock$]", new BindingSource()));
        }
    }

    [Fact]
    public void ExportTableAppendsOrResets()
    {
        using (Ui U = new Ui())
        {
            string Xls = Path.Combine(U.Dir, "t.xls");
            DataTable T = new DataTable();
            T.Columns.Add("nom");
            T.Columns.Add("n", typeof(int));
            T.Rows.Add("a", 1);
            FendatraExcel X = new FendatraExcel();
            // CREATE declares four columns and the table has two; d and e are left for the export
            // to fill.
            string Create = "CREATE TABLE t (nom char(10), n int, d char(20), e char(10))", Insert = "INSERT INTO t (nom, n, d, e) values (", Drop = "DROP TABLE t";
            Assert.Equal(0, X.ExportTable(Xls, Create, Insert, Drop, "sids", T, true));
            // false appends a row to the existing sheet. true, as below, drops the sheet and
            // creates it again, so the row count goes 1, 2, then 1.
            Assert.Equal(0, X.ExportTable(Xls, Create, Insert, Drop, "sids", T, false));
            BindingSource S = new BindingSource();
            DataTable R = Imported(new MyExcel().Import(Xls, "[t$]", S), S);
            Assert.Equal(2, R.Rows.Count);
            // The missing column d is filled with the text "01/01/2000" in the row added by the
            // append.
            Assert.Equal("01/01/2000", R.Rows[1]["d"]);
            Assert.Equal(0, X.ExportTable(Xls, Create, Insert, Drop, "sids", T, true));
            Assert.Equal(1, Imported(new MyExcel().Import(Xls, "[t$]", S), S).Rows.Count);
        }
    }

    [Fact]
    public void UpdateExcelChecksColumnsAndStatements()
    {
        using (Ui U = new Ui())
        {
            string Xls = Path.Combine(U.Dir, "u.xls");
            string Con = new MyExcel().ConnectExcel(Xls);
            DataTable T = new DataTable();
            T.Columns.Add("nom");
            T.Rows.Add("a");
            // Two message boxes are expected, one for each failing step below.
            U.Answer("OK", "OK");
            // The table lacks column n. UpdateExcel reports "Pas asssez de colonnes" and still
            // returns 0, leaving the sheet created but empty.
            Assert.Equal(0, new MyExcel().UpdateExcel(new OleDbConnection(Con), "DROP TABLE u", "CREATE TABLE u (nom char(10), n int)", "INSERT INTO u (nom, n) values (", "si", T));
            Assert.Contains("Pas asssez de colonnes", U.Shown[0]);
            BindingSource S = new BindingSource();
            Assert.Equal(0, Imported(new MyExcel().Import(Xls, "[u$]", S), S).Rows.Count);
            Assert.Equal(1, new FendatraExcel().UpdateExcel2(new OleDbConnection(Con), "DROP TABLE u", "CREATE TABLE u (nom char(10))", "INSERT INTO u (nom, x) values (", "s", T));
            Assert.Contains("INSERT INTO u (nom, x) values ('a');", U.Shown[1]);
            Assert.Equal(0, new FendatraExcel().UpdateExcel2(new OleDbConnection(Con), "DROP TABLE u", "CREATE TABLE u (nom char(10), n int)", "INSERT INTO u (nom, n) values (", "si", T));
            // With the table short of column n, n is filled with 0, which reads back as the double
            // 0.0.
            Assert.Equal(0.0, Imported(new MyExcel().Import(Xls, "[u$]", S), S).Rows[0]["n"]);
        }
    }

    [Fact]
    public void CommaSeparatorIsKeptInAQuotedValue()
    {
        CultureInfo Before = Thread.CurrentThread.CurrentCulture;
        using (Ui U = new Ui())
        {
            // fr-FR writes decimals with a comma, so 3.5 formats as "3,50". The culture is
            // restored in the finally block.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                string Xls = Path.Combine(U.Dir, "stock.xls");
                Assert.Equal(0, new FendatraExcel().ExportStock(Xls, Stock()));
                FendatraExcel X = new FendatraExcel();
                X.UseSeparatorComa();
                Assert.Equal(0, X.ExportStock(Xls, Stock()));
                BindingSource S = new BindingSource();
                // The price comes back as the text "003,50", so the comma export wrote it as a
                // string cell and the column is read as text.
                Assert.Equal("003,50", Imported(new MyExcel().Import(Xls, "[t_stock$]", S), S).Rows[0]["prix"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Before;
            }
        }
    }

    [Fact]
    public void BrowseImportReadsTheChosenFile()
    {
        using (Ui U = new Ui())
        {
            string Xls = Path.Combine(U.Dir, "f.xls");
            DataTable T = new DataTable();
            T.Columns.Add("nom");
            T.Rows.Add("a");
            // The test builds a sheet named feuil1 and expects BrowseImport to read it from the
            // chosen file.
            new FendatraExcel().ExportTable(Xls, "CREATE TABLE feuil1 (nom char(10))", "INSERT INTO feuil1 (nom) values (", "DROP TABLE feuil1", "s", T, true);
            FendatraExcel X = new FendatraExcel();
            BindingSource S = new BindingSource();
            U.Answer(Xls, "Cancel");
            Assert.Equal(0, X.BrowseImport(new OpenFileDialog(), S));
            Assert.Equal("a", ((DataTable)S.DataSource).Rows[0]["nom"]);
            // The second answer cancels the dialog: the result is 1, and ErrorMsg holds a French
            // message.
            Assert.Equal(1, X.BrowseImport(new OpenFileDialog(), S));
            Assert.StartsWith("Le fichier", X.ErrorMsg);
        }
    }
}
