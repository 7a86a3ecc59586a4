using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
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
            Assert.Null(M.Receive());
            Assert.Null(M.ReceiveAll());
            Assert.Equal(1, M.Send("premier"));
            Assert.Equal(2, M.Send("second"));
            Assert.Equal(new[] { "Message_0000.txt", "Message_0001.txt" }, Directory.GetFiles(Box).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("premier\n", M.Receive());
            Assert.Equal("second\n", M.Receive());
            Assert.Null(M.Receive());
            Assert.True(File.Exists(Path.Combine(Box, "Message_0001.old")));
            M.Send("c");
            M.Send("d");
            Assert.Equal(new[] { "c\n", "d\n" }, M.ReceiveAll());
            Assert.Equal("4", Persistant.Get("MessageReceived.txt"));
        }
    }

    public static string Script(string Dir, string Name, string Body)
    {
        string Path = System.IO.Path.Combine(Dir, Name);
        File.WriteAllText(Path, "#!/bin/sh\n" + Body + "\n");
        Process.Start("chmod", "+x " + Path).WaitForExit();
        return Path;
    }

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
            string Ini = U.File("start.ini", "[Stock]", "Text=Stock", "Directory=" + Work, "Command=./run.sh", "red=10", "[Option]", "auto=1");
            Assert.Equal(0, CStarter.Open(Ini));
            CStarter S = CStarter.GetParam("Stock");
            Assert.Equal("Stock\n" + Work + "\n./run.sh", S.ToMyString());
            Assert.Equal(Color.FromArgb(10, 220, 220), S.GetColor());
            Assert.True(CStarter.GetBoolValue("Option", "auto"));
            S.SetPosition(100, 30);
            Assert.True(S.IsSelected(130));
            Assert.False(S.IsSelected(131));
            Assert.False(S.IsSelected(99));
            Assert.Equal(0, S.Launch());
            Assert.Equal(Work, WaitFor(Path.Combine(Work, "started.txt")));
            File.Delete(Path.Combine(Work, "started.txt"));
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
            Assert.Equal(3, S.Launch());
            S.Directory = U.Dir;
            Assert.Equal(1, S.Launch());
            Assert.StartsWith("Impossible d'utiliser le répertoire", U.Shown[0]);
            Assert.StartsWith("Impossible de lancer", U.Shown[1]);
        }
    }
}
