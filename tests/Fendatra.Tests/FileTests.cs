/*
 * Exercises CMessage's numbered message files, CStarter launch buttons read from an INI file,
 * Tools.Launcher, and CPhotoAlbum2's photos and documents. Launches go through /bin/sh scripts
 * that write a result file, which WaitFor polls because the processes run on their own. Relative
 * paths such as ./PHOTO depend on the current folder that Ui sets, which is one reason these tests
 * share the non-parallel "Ui" collection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fendatra;
using TelneRo;
using Xunit;

/// <summary>Folder messages, launch buttons, programs and the photo album.</summary>
[Collection("Ui")]
public class FileTests
{
    [Fact]
    public void MessagesAreNumberedAndReadBackInOrder()
    {
        using (Ui U = new Ui())
        {
            string Box = Path.Combine(U.Dir, "BOX");
            CMessage M = new CMessage();
            M.SetSendPath(Box);
            M.SetReceivePath(Box);
            // With no messages yet, Receive and ReceiveAll both give null rather than an empty
            // result.
            Assert.Null(M.Receive());
            Assert.Null(M.ReceiveAll());
            // Send returns a count starting at 1, while file names start at 0000, so message n is
            // stored as Message_ n−1 padded to four digits.
            Assert.Equal(1, M.Send("premier"));
            Assert.Equal(2, M.Send("second"));
            Assert.Equal(new[] { "Message_0000.txt", "Message_0001.txt" }, Directory.GetFiles(Box).Select(Path.GetFileName).OrderBy(n => n));
            // Each message reads back with a trailing newline. A message that has been read is
            // renamed to .old, so the next Receive moves on to the following one.
            Assert.Equal("premier\n", M.Receive());
            Assert.Equal("second\n", M.Receive());
            Assert.Null(M.Receive());
            Assert.True(File.Exists(Path.Combine(Box, "Message_0001.old")));
            M.Send("c");
            M.Send("d");
            Assert.Equal(new[] { "c\n", "d\n" }, M.ReceiveAll());
            // Four messages have been received in all, and the running count is stored as "4".
            Assert.Equal("4", Persistant.Get("MessageReceived.txt"));
        }
    }

    /// <summary>
    /// Writes a /bin/sh script and waits for chmod to finish, so that the file is executable before
    /// anything runs it.
    /// </summary>
    public static string Script(string Dir, string Name, string Body)
    {
        string Path = System.IO.Path.Combine(Dir, Name);
        File.WriteAllText(Path, "#!/bin/sh\n" + Body + "\n");
        Process.Start("chmod", "+x " + Path).WaitForExit();
        return Path;
    }

    /// <summary>
    /// Polls up to 50 times 100 ms, about 5 seconds, for the file to appear. It then waits 100 ms
    /// more so the writer can finish. Trim drops echo's newline. If the file never appears,
    /// ReadAllText throws FileNotFoundException.
    /// </summary>
    public static string WaitFor(string Path)
    {
        for (int i = 0; i < 50 && !File.Exists(Path); i++)
            Thread.Sleep(100);
        Thread.Sleep(100);
        return File.ReadAllText(Path).Trim();
    }

    [Fact]
    public void LaunchButtonRunsItsCommandInItsFolder()
    {
        using (Ui U = new Ui())
        {
            string Work = Directory.CreateDirectory(Path.Combine(U.Dir, "work")).FullName;
            Script(Work, "run.sh", "echo \"$(pwd) $1\" > started.txt");
            // Only red is given, and the expected colour (10, 220, 220) shows that green and blue
            // default to 220.
            string Ini = U.File("start.ini", "[Stock]", "Text=Stock", "Directory=" + Work, "Command=./run.sh", "red=10", "[Option]", "auto=1");
            Assert.Equal(0, CStarter.Open(Ini));
            CStarter S = CStarter.GetParam("Stock");
            Assert.Equal("Stock\n" + Work + "\n./run.sh", S.ToMyString());
            Assert.Equal(Color.FromArgb(10, 220, 220), S.GetColor());
            Assert.True(CStarter.GetBoolValue("Option", "auto"));
            // After SetPosition(100, 30), IsSelected is true for 100 through 130 and false for 99
            // and 131.
            S.SetPosition(100, 30);
            Assert.True(S.IsSelected(130));
            Assert.False(S.IsSelected(131));
            Assert.False(S.IsSelected(99));
            Assert.Equal(0, S.Launch());
            // The script prints its working folder, which proves Launch runs the command in
            // Directory.
            Assert.Equal(Work, WaitFor(Path.Combine(Work, "started.txt")));
            File.Delete(Path.Combine(Work, "started.txt"));
            // The argument reaches the script as $1.
            Assert.Equal(0, S.Launch("arg"));
            Assert.Equal(Work + " arg", WaitFor(Path.Combine(Work, "started.txt")));
        }
    }

    [Fact]
    public void LaunchButtonReportsAMissingFolderOrCommand()
    {
        using (Ui U = new Ui())
        {
            CStarter S = new CStarter { Directory = Path.Combine(U.Dir, "none"), Command = "./run.sh" };
            U.Answer("OK", "OK");
            // A missing folder gives 3, and a missing command in an existing folder gives 1. Each
            // case shows one French message.
            Assert.Equal(3, S.Launch());
            S.Directory = U.Dir;
            Assert.Equal(1, S.Launch());
            Assert.StartsWith("Impossible d'utiliser le répertoire", U.Shown[0]);
            Assert.StartsWith("Impossible de lancer", U.Shown[1]);
        }
    }

    [Fact]
    public void LauncherStartsAProgramOrReportsIt()
    {
        using (Ui U = new Ui())
        {
            string Prog = Script(U.Dir, "prog.sh", "echo \"ran $1\" > " + Path.Combine(U.Dir, "out.txt"));
            Assert.Equal(0, Tools.Launcher(Prog));
            Assert.Equal("ran", WaitFor(Path.Combine(U.Dir, "out.txt")));
            File.Delete(Path.Combine(U.Dir, "out.txt"));
            Assert.Equal(0, Tools.Launcher(Prog, "vite"));
            Assert.Equal("ran vite", WaitFor(Path.Combine(U.Dir, "out.txt")));
            string None = Path.Combine(U.Dir, "none.sh");
            // With false, a failed launch returns 1 and shows no message.
            Assert.Equal(1, Tools.Launcher(None, false));
            Assert.Empty(U.Shown);
            // Three answers for the two failing calls below: one of them shows two messages.
            U.Answer("OK", "OK", "OK");
            Assert.Equal(1, Tools.Launcher(None));
            Assert.Equal(1, Tools.Launcher(None, "x"));
            // The message for a launch without an argument has two spaces before the path, the
            // empty argument standing between them.
            Assert.Equal("Impossible de lancer  " + None, U.Shown[0]);
            Assert.Equal("Impossible de lancer " + None, U.Shown[2]);
            // Neither process exists, so the result is 1.
            Assert.Equal(1, Tools.SendSignalToProcess("no-such-process-1", "no-such-process-2", 0));
        }
    }

    /// <summary>
    /// Saves a blank bitmap of the given size as JPEG and releases it before the path is returned.
    /// </summary>
    static string Picture(string Path, int Width, int Height)
    {
        using (Bitmap B = new Bitmap(Width, Height))
            B.Save(Path, System.Drawing.Imaging.ImageFormat.Jpeg);
        return Path;
    }

    [Fact]
    public void PhotoAlbumFindsAndLoadsAPhoto()
    {
        using (Ui U = new Ui())
        {
            Directory.CreateDirectory("PHOTO");
            // Photo 42 is looked up as ./PHOTO/00042.jpg, the number padded to five digits.
            Picture("./PHOTO/00042.jpg", 40, 30);
            PictureBox Box = new PictureBox { Visible = false };
            CPhotoAlbum2.SafePhotoLoad(CPhotoAlbum2.GetPhotoFile(42), Box);
            Assert.True(Box.Visible);
            Assert.Equal(new Size(40, 30), Box.Image.Size);
            Assert.Null(CPhotoAlbum2.GetPhotoFile(43));
            Assert.Equal(1, CPhotoAlbum2.ShowPhoto(43));
            // A null photo file hides the box instead of loading anything.
            CPhotoAlbum2.SafePhotoLoad(CPhotoAlbum2.GetPhotoFile(43), Box);
            Assert.False(Box.Visible);

            File.WriteAllText("./PHOTO/R1.pdf", "%PDF");
            // ./PDF.png is the picture shown for a document; it is loaded only when ./PHOTO/R1.pdf
            // exists.
            Picture("./PDF.png", 16, 16);
            PictureBox Pdf = new PictureBox();
            CPhotoAlbum2.SafePdfLoad("R2", Pdf);
            Assert.Null(Pdf.Image);
            CPhotoAlbum2.SafePdfLoad("R1", Pdf);
            Assert.Equal(new Size(16, 16), Pdf.Image.Size);
            Assert.Equal("./PHOTO/R1.pdf", CPhotoAlbum2.GetPdfFile("R1"));
        }
    }

    [Fact]
    public void CreatePhotoMakesAThumbnailOfTheChosenImage()
    {
        using (Ui U = new Ui())
        {
            string Source = Picture(Path.Combine(U.Dir, "big.jpg"), 800, 600);
            // The answers are: OK to the notice that ./PHOTO/ was created, the source image, then
            // OK.
            U.Answer("OK", Source, "OK");
            Assert.Equal(0, CPhotoAlbum2.CreatePhoto(null, 42));
            Assert.Equal("Le répertoire ./PHOTO/ a été crée", U.Shown[0]);
            using (Image I = Image.FromFile("./PHOTO/00042.jpg"))
                Assert.Equal(new Size(400, 400), I.Size);
            // With the photo already there, answering No keeps it and still gives 0. Yes followed
            // by a cancelled file dialog gives 3 and leaves the old file in place.
            U.Answer("No");
            Assert.Equal(0, CPhotoAlbum2.CreatePhoto(null, 42));
            U.Answer("Yes", "Cancel");
            Assert.Equal(3, CPhotoAlbum2.CreatePhoto(null, 42));
            Assert.True(File.Exists("./PHOTO/00042.jpg"));
        }
    }

    [Fact]
    public void DocumentsAreCopiedIntoTheAlbum()
    {
        using (Ui U = new Ui())
        {
            Directory.CreateDirectory("PHOTO");
            string Doc = U.File("doc.pdf", "premier");
            string Waiting = U.File("EN_ATTENTE.pdf", "attente");
            U.Answer(Doc, "OK");
            Assert.Equal(0, CPhotoAlbum2.CreateDocument(null, "notice.pdf"));
            Assert.Equal("premier", File.ReadAllText("./PHOTO/notice.pdf").Trim());
            // CreatePdf is first answered Yes to a question, then given the waiting file, which
            // then replaces notice.pdf.
            U.Answer("Yes", Waiting, "OK");
            Assert.Equal(0, CPhotoAlbum2.CreatePdf(null, "notice"));
            Assert.Equal("attente", File.ReadAllText("./PHOTO/notice.pdf").Trim());
            U.Answer(Waiting);
            Assert.False(CPhotoAlbum2.DocumentCreate(null, "R7"));
            Assert.Equal("attente", File.ReadAllText(CPhotoAlbum2.GetPDF("R7")).Trim());
            U.Answer("Yes", Doc);
            Assert.True(CPhotoAlbum2.DocumentCreate(null, "R7"));
            // GetLastPdfName gives the path of the source file that was chosen.
            Assert.Equal(Doc, CPhotoAlbum2.GetLastPdfName());
            // A cancelled choice gives error 3 in the message, and the document linked before
            // stays unchanged.
            U.Answer("Yes", "Cancel", "OK");
            Assert.False(CPhotoAlbum2.DocumentCreate(null, "R7"));
            Assert.Equal("Impossible de lier le document, erreur : 3", U.Shown[U.Shown.Count - 1]);
            Assert.Equal("premier", File.ReadAllText(CPhotoAlbum2.GetPDF("R7")).Trim());
        }
    }

    [Fact]
    public void WebPhotoNavigatesOnlyInMode2()
    {
        using (Ui U = new Ui())
        {
            WebBrowser W = new WebBrowser { Size = new Size(10, 10) };
            // Outside mode 2 the browser stays visible and keeps its size.
            CPhotoAlbum2.WebPhotoLoad("www.example.test/p.jpg", W);
            Assert.True(W.Visible);
            Assert.Equal(new Size(10, 10), W.Size);
            CPhotoAlbum2.SetMode(2);
            CPhotoAlbum2.WebPhotoLoad("www.example.test/p.jpg", W);
            // The mode is reset before the assertions so that a failure cannot leave mode 2 for
            // later tests. The 300 by 300 size was set by the call made in mode 2.
            CPhotoAlbum2.SetMode(0);
            Assert.Equal(new Size(300, 300), W.Size);
            // An empty address hides the browser.
            CPhotoAlbum2.WebPhotoLoad("", W);
            Assert.False(W.Visible);
        }
    }
}
