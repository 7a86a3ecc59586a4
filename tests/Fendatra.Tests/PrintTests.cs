/*
 * Prints through the file and line printers of Fendatra and TelneRo to a PDF printer that writes
 * into the PDF folder of the user profile. PrintedPages waits for the newest finished PDF and
 * counts its page objects. The line printer tests also check how the Y and X positions move, and
 * PreviewTop checks that a document draws the same again after a real print. Every page count is
 * checked both from the printer object and from the written PDF.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Fendatra;
using Xunit;

/// <summary>Line and file printing, to the PDF printer that setup makes the default one.</summary>
[Collection("Ui")]
public class PrintTests
{
    static readonly string PdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");

    /// <summary>The pages of the PDF that the printer writes after Start.</summary>
    static int PrintedPages(DateTime Start)
    {
        // Polls up to 150 times every 200 ms, about 30 s, for the printer to finish.
        for (int i = 0; i < 150; i++)
        {
            Thread.Sleep(200);
            // Files older than one second before Start are ignored, which allows for timestamp
            // rounding; the newest of the rest is taken.
            FileInfo F = Directory.Exists(PdfDir) ? new DirectoryInfo(PdfDir).GetFiles("*.pdf").Where(f => f.LastWriteTime >= Start.AddSeconds(-1)).OrderBy(f => f.LastWriteTime).LastOrDefault() : null;
            // A file changed within the last second may still be being written, so it is skipped
            // until it settles.
            if (F == null || DateTime.Now - F.LastWriteTime < TimeSpan.FromSeconds(1))
                continue;
            string Text = File.ReadAllText(F.FullName);
            // A PDF is complete once %%EOF is there. The pattern counts "/Type /Page" entries but
            // not "/Pages", because [^s] needs another character after "Page".
            if (Text.Contains("%%EOF"))
                return Regex.Matches(Text, @"/Type\s*/Page[^s]").Count;
        }
        // 0 means no complete PDF appeared within the wait, which fails the caller's assertion.
        return 0;
    }

    /// <summary>A file of Count lines; 59 fill a page of the PDF printer.</summary>
    static string TextFile(Ui U, int Count)
    {
        // Lines read "ligne 1" to "ligne N", written to a file named after the count.
        return U.File("lines" + Count + ".txt", Enumerable.Range(1, Count).Select(i => "ligne " + i).ToArray());
    }

    /// <summary>Prints 59 lines, which fill one page, then 60, which need two.</summary>
    static void PrintsWholePages(Ui U, Func<string, int> Print, Func<int> PageCount)
    {
        for (int Pages = 1; Pages <= 2; Pages++)
        {
            DateTime Start = DateTime.Now;
            // 58 + Pages gives 59 lines, then 60. Print must return 0, and m_PageCount and the PDF
            // must both show 1, then 2.
            Assert.Equal(0, Print(TextFile(U, 58 + Pages)));
            Assert.Equal(Pages, PageCount());
            Assert.Equal(Pages, PrintedPages(Start));
        }
    }

    [Fact]
    public void FilePrinterPrintsATextFilePageByPage()
    {
        using (Ui U = new Ui())
        {
            CFilePrinter P = new CFilePrinter();
            PrintsWholePages(U, P.Print, () => P.m_PageCount);
        }
    }

    [Fact]
    public void TelneRoFilePrinterPrintsATextFilePageByPage()
    {
        using (Ui U = new Ui())
        {
            TelneRo.CFilePrinter P = new TelneRo.CFilePrinter();
            PrintsWholePages(U, P.Print, () => P.m_PageCount);
            U.Answer("OK");
            // A missing file makes Print return 1 and show a message naming the file.
            Assert.Equal(1, P.Print(Path.Combine(U.Dir, "none.txt")));
            Assert.Contains("none.txt", U.Shown[0]);
        }
    }

    [Fact]
    public void FormattedLineBreaksLongLines()
    {
        // With width 3 the Fendatra version cuts after four characters and ends each piece with
        // CRLF; line breaks already in the text are kept.
        Assert.Equal("abcd\r\nefgh\r\n", CFilePrinter.FormattedLine("abcdefgh", 3));
        Assert.Equal("ab\r\ncd\r\n", CFilePrinter.FormattedLine("ab\r\ncd", 3));
        // The TelneRo version does not add CRLF after the last piece, and an empty line stays
        // empty.
        Assert.Equal("abcd\r\nefg", TelneRo.CFilePrinter.FormattedLine("abcdefg", 3));
        Assert.Equal("", TelneRo.CFilePrinter.FormattedLine("", 3));
    }

    [Fact]
    public void LinePrinter2LaysOutLinesTextAndImages()
    {
        using (Ui U = new Ui())
        {
            // Writes a 20×20 bitmap as Image.bmp in the working directory before the printer is
            // built.
            using (Bitmap B = new Bitmap(20, 20))
                B.Save("./Image.bmp");
            CLinePrinter2 P = new CLinePrinter2("essai");
            // Y starts at 40. The Huge title moves it to 80, Small text by 15 to 95, and Tiny text
            // by 10 to 105.
            Assert.Equal(40, P.GetY());
            P.SetSize(CPrintLine2.FontSize.Huge);
            P.AddLine("Titre", true);
            Assert.Equal(80, P.GetY());
            P.SetSize(CPrintLine2.FontSize.Small);
            P.AddLine("petit");
            Assert.Equal(95, P.GetY());
            P.SetSize(CPrintLine2.FontSize.Tiny);
            P.AddLine("minuscule");
            Assert.Equal(105, P.GetY());
            P.SetSize(CPrintLine2.FontSize.Normal);
            P.RepeatLine("-", 40);
            P.RepeatLineX(100, "=", 10, true);
            P.AddLineCR("fin", 0);
            // The three normal-size calls above together move Y by 60, from 105 to 165.
            Assert.Equal(165, P.GetY());
            P.GotoXY(300, 50);
            P.MoveX(10);
            P.AddText("à droite");
            P.AddTextXY(10, 500, "bas");
            P.AddImageXY(10, 600, null);
            // GotoXY sets X to 300 and MoveX adds 10. AddText, AddTextXY and AddImageXY leave X at
            // 310, although the last two are given X 10.
            Assert.Equal(310, P.GetX());
            DateTime Start = DateTime.Now;
            P.Print();
            Assert.Equal(1, PrintedPages(Start));
        }
    }

    /// <summary>The first line of the page with ink, in a print preview of Document.</summary>
    static int PreviewTop(PrintDocument Document)
    {
        // A preview controller renders the pages to images instead of sending them to the printer.
        PreviewPrintController Preview = new PreviewPrintController();
        Document.PrintController = Preview;
        Document.Print();
        // The standard controller is put back so the next Document.Print goes to the printer
        // again.
        Document.PrintController = new StandardPrintController();
        Bitmap Page = (Bitmap)Preview.GetPreviewPageInfo()[0].Image;
        // Scans rows from the top for the first pixel that is both drawn and dark (brightness
        // under 0.5); -1 if the page is blank.
        for (int y = 0; y < Page.Height; y++)
            for (int x = 0; x < Page.Width; x++)
                if (Page.GetPixel(x, y).A > 0 && Page.GetPixel(x, y).GetBrightness() < 0.5)
                    return y;
        return -1;
    }

    /// <summary>A preview, then a print, then a preview that draws the page as the first did.</summary>
    static void PreviewsThenPrintsOnePage(PrintDocument Document)
    {
        int Top = PreviewTop(Document);
        // The first ink must be within the top 100 pixels of the page.
        Assert.InRange(Top, 0, 100);
        DateTime Start = DateTime.Now;
        Document.Print();
        Assert.Equal(1, PrintedPages(Start));
        // The preview after a real print must start on the same row, so printing must leave the
        // document able to draw the page again from the top.
        Assert.Equal(Top, PreviewTop(Document));
    }

    [Fact]
    public void LinePrintersOfFendatraAndTelneRoPrintOnePage()
    {
        CLinePrinter P = new CLinePrinter("a", "b");
        P.SetSize(CLinePrinter.FontSize.Huge);
        P.AddLine("Titre", true);
        P.SetSize(CLinePrinter.FontSize.Normal);
        P.AddLine("ligne");
        PreviewsThenPrintsOnePage(P);

        TelneRo.CLinePrinter T = new TelneRo.CLinePrinter("a", "b");
        T.SetSize(TelneRo.CLinePrinter.FontSize.Huge);
        T.AddLine("Titre");
        T.AddLine("gras", true);
        PreviewsThenPrintsOnePage(T);
    }
}
