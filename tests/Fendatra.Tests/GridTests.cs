/*
 * Exercises the grid helpers of DGV and the combo and list box helpers of Tools on real WinForms
 * controls. Each grid test builds the same three-row grid through Grid(), then checks selection
 * reads, text search, copying to another grid or a DataTable, CSV export, and clipboard copy and
 * paste. The last test saves and loads item lists in text files. The class is in the "Ui" xUnit
 * collection, so its tests never run in parallel with the other classes of that collection.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fendatra;
using Xunit;

/// <summary>Grid helpers, and combo and list boxes kept in files.</summary>
[Collection("Ui")]
public class GridTests
{
    /// <summary>
    /// Builds a grid of five columns and three rows on a shown form. Showing it can select a row,
    /// so ClearSelection comes last: the tests rely on starting with nothing selected.
    /// </summary>
    static DataGridView Grid()
    {
        // With AllowUserToAddRows off, Rows.Count is exactly the data rows, so the copies count 3
        // rows and 2 remain after one deletion.
        DataGridView G = new DataGridView { AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        // Header text is the column name plus "!", so assertions can tell which of the two a
        // helper used, as with "Prix!" and "Ref!;Nom!;...".
        foreach (string C in new[] { "Ref", "Nom", "Qte", "Prix", "Note" })
            G.Columns.Add(C, C + "!");
        G.Rows.Add("A1", "Vis", 10, 3.5, "n1");
        G.Rows.Add("B2", "Ecrou", 20, 0.25, "n2");
        // This row carries the edge cases: Qte is -1, read later as a uint, and Note is the int 7
        // rather than a string.
        G.Rows.Add("C3", "Clou", -1, 1.0, 7);
        Form F = new Form();
        F.Controls.Add(G);
        F.Show();
        G.ClearSelection();
        return G;
    }

    [Fact]
    public void GridSelectionColoursAndCopies()
    {
        using (Ui U = new Ui())
        {
            DataGridView G = Grid();
            // 300 does not fit a colour byte; the expected red of 44 is 300 - 256, so the value
            // wraps modulo 256.
            DGV.ChangeColor(G, 300, 0, 255);
            Assert.Equal(Color.FromArgb(44, 0, 255), G.AlternatingRowsDefaultCellStyle.BackColor);
            Assert.Null(DGV.DGV_GetSelectedRow(G));
            // With no row selected the value read is 0; once row 2 is selected its -1 read as uint
            // gives uint.MaxValue.
            Assert.Equal(0u, DGV.DGV_GetSelectedValue(G, 2));
            G.Rows[2].Selected = true;
            Assert.Equal(uint.MaxValue, DGV.DGV_GetSelectedValue(G, 2));
            Assert.Equal("C3", DGV.DGV_GetSelectedReference(G));
            Assert.Equal(1.0, DGV.DGV_GetSelectedObject(G, 3));
            // Searches column 1 for a substring and returns the row index: "crou" is in "Ecrou" at
            // row 1; a miss gives -1.
            Assert.Equal(1, DGV.DGV_FindText(G, "crou", 1));
            Assert.Equal(-1, DGV.DGV_FindText(G, "x", 1));
            // A null cell in the searched column must not stop the search, and the int 7 is found
            // by its text.
            G.Rows[0].Cells[4].Value = null;
            Assert.Equal(2, DGV.DGV_FindText(G, "7", 4));

            DataGridView Copy = new DataGridView { AllowUserToAddRows = false };
            // Copying into an empty grid creates the columns with their header text, keeps cell
            // values as they were (0.25 stays a double) and returns the 3 rows copied.
            Assert.Equal(3, DGV.DGV_CopyAll(G, Copy));
            Assert.Equal("Prix!", Copy.Columns[3].HeaderText);
            Assert.Equal(0.25, Copy.Rows[1].Cells[3].Value);
            DataTable T = new DataTable();
            // The DataTable overload names its columns by column Name ("Nom"), not by header text.
            DGV.DGV_CopyAll(G, T);
            Assert.Equal("Ecrou", T.Rows[1]["Nom"]);

            // One selected row is deleted; afterwards nothing is selected, so the reference read
            // is null.
            Assert.Equal(1, DGV.DGV_DeleteSelectedRows(G));
            Assert.Equal(2, G.Rows.Count);
            Assert.Null(DGV.DGV_GetSelectedReference(G));
        }
    }

    [Fact]
    public void GridExportsCsv()
    {
        using (Ui U = new Ui())
        {
            DataGridView G = Grid();
            string Csv = Path.Combine(U.Dir, "g.csv");
            // 0 means written. Rows go out without a header, fields end with ';', and doubles are
            // written with two integer digits and two decimals in the current culture: 3.5 becomes
            // "03" + separator + "50".
            Assert.Equal(0, DGV.DGV_CopyToCSV(Csv, G));
            string Sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            Assert.Equal(new[] { "A1;Vis;10;03" + Sep + "50;n1;", "B2;Ecrou;20;00" + Sep + "25;n2;", "C3;Clou;-1;01" + Sep + "00;7;" }, File.ReadAllLines(Csv));
            // With true, DGV_CopyToCSV2 adds a first line of header texts.
            Assert.Equal(0, DGV.DGV_CopyToCSV2(Csv, G, true));
            Assert.Equal("Ref!;Nom!;Qte!;Prix!;Note!;", File.ReadAllLines(Csv)[0]);
            // A folder that does not exist makes the export return 1.
            Assert.Equal(1, DGV.DGV_CopyToCSV(Path.Combine(U.Dir, "no", "g.csv"), G));
            G.Rows[1].Selected = true;
            // ExportCSV writes only the selected row, here B2, and formats its double with plain
            // ToString rather than the fixed two-digit format.
            DGV.ExportCSV(Csv, G, true);
            Assert.Equal(new[] { "Ref!;Nom!;Qte!;Prix!;Note!;", "B2;Ecrou;20;" + 0.25 + ";n2;" }, File.ReadAllLines(Csv));
            U.Answer("OK");
            // Without the flag, the confirmation expected in U.Shown counts the one exported line.
            DGV.ExportCSV(Csv, G);
            Assert.Equal("Enregistré 1 lignes dans le fichier " + Csv, U.Shown[0]);
        }
    }

    [Fact]
    public void GridClipboardCopyAndPaste()
    {
        using (Ui U = new Ui())
        {
            DataGridView G = Grid();
            DGV.DGV_CopyToClip("Notes", G);
            // The text expected is the title line, then n1 and n2; the int 7 of the last row is
            // not in it.
            Assert.Equal("Notes\nn1\nn2\n", Clipboard.GetText());
            G.Rows[0].Selected = true;
            Assert.Equal(1, DGV.DGV_Copy(G));
            DataGridView Dest = new DataGridView { AllowUserToAddRows = false };
            foreach (string C in new[] { "A", "B", "C", "D", "E" })
                Dest.Columns.Add(C, C);
            // The first field of each clipboard line (x, y) is dropped; the remaining fields fill
            // the columns from column 0.
            Clipboard.SetText("x\tA1\tVis\r\ny\tB2\tEcrou");
            Assert.Equal(2, DGV.DGV_PasteAll(Dest));
            Assert.Equal("A1", Dest.Rows[0].Cells[0].Value);
            Assert.Equal("Ecrou", Dest.Rows[1].Cells[1].Value);
            // After the paste the clipboard is expected to be empty.
            Assert.Equal("", Clipboard.GetText());
            Clipboard.SetText("x\tH1\r\ny\tC3");
            // PasteSel inserts at the current row 1: the first line gives a row with an empty
            // first cell, the second gives C3, and B2 moves to the end.
            Dest.CurrentCell = Dest[0, 1];
            Assert.Equal(2, DGV.DGV_PasteSel(Dest));
            Assert.Equal(new object[] { "A1", null, "C3", "B2" }, Dest.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
        }
    }

    [Fact]
    public void CombosAndListsKeptInFiles()
    {
        using (Ui U = new Ui())
        {
            string F = Path.Combine(U.Dir, "combo.txt");
            ComboBox C = new ComboBox();
            // "un" is there twice and "" once, so the saves below show how duplicates and blanks
            // are treated.
            C.Items.AddRange(new object[] { "un", "deux", "un", "" });
            C.Text = "trois";
            // UpdateCombo puts the typed text "trois" first and drops the second "un";
            // SaveComboBox then writes all 4 items, the empty one included.
            Tools.UpdateCombo(C);
            Assert.Equal(4, Tools.SaveComboBox(C, F));
            Assert.Equal(new[] { "trois", "un", "deux", "" }, File.ReadAllLines(F));
            // SaveComboBox2 leaves out the empty item, so 3 lines are written.
            Assert.Equal(3, Tools.SaveComboBox2(C, F));
            Assert.Equal(new[] { "trois", "un", "deux" }, File.ReadAllLines(F));
            File.WriteAllLines(F, new[] { "", "a", "bb", "c+é" });
            ComboBox L = new ComboBox();
            // LoadComboBox returns 0 and leaves out the empty line and "a"; Text becomes the first
            // item loaded, "bb".
            Assert.Equal(0, Tools.LoadComboBox(L, F, true));
            Assert.Equal(new object[] { "bb", "c+é" }, L.Items.Cast<object>());
            Assert.Equal("bb", L.Text);
            L = new ComboBox();
            // LoadComboBox5 loads all four lines, the empty one too, and sets Text to "a".
            Tools.LoadComboBox5(L, F, true);
            Assert.Equal(4, L.Items.Count);
            Assert.Equal("c+é", L.Items[3]);
            Assert.Equal("a", L.Text);
            // A missing file gives -1.
            Assert.Equal(-1, Tools.LoadComboBox2(new ComboBox(), Path.Combine(U.Dir, "none.txt"), true));
            Tools.LoadComboBox3(L = new ComboBox(), F, true);
            Assert.Equal("bb", L.Text);
            ListBox B = new ListBox();
            Tools.LoadListBox(B, F);
            Assert.Equal(4, B.Items.Count);
            Assert.Equal(3, Tools.AppendTextToList("x\ny\n", B));
            // The items are replaced and stop at the null entry, so only p and q are left.
            Tools.CopyListToCombo(new[] { "p", "q", null, "r" }, C);
            Assert.Equal(2, C.Items.Count);
            // The third argument caps the list of seven at 3 items.
            Tools.CopyListToCombo2(new[] { "1", "2", "3", "4", "5", "6", "7" }, C, 3);
            Assert.Equal(3, C.Items.Count);
            // SaveComboBox3 still returns the item count, 3, for a path inside a missing folder.
            Assert.Equal(3, Tools.SaveComboBox3(C, Path.Combine(U.Dir, "no", "c.txt")));
        }
    }
}
