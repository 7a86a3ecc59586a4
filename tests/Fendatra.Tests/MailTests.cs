/*
 * Sends mail through Mail to an aiosmtpd server that the test starts with python3 on 127.0.0.1.
 * The server stores each message it receives as a file under the test folder. The test then checks
 * the files and the return codes of SendMail. The second test needs no server: it checks the codes
 * for missing fields, port 0 and a port where nothing listens.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Fendatra;
using Xunit;

/// <summary>Mail, through an SMTP server on this machine that the test starts.</summary>
[Collection("Ui")]
public class MailTests
{
    /// <summary>
    /// Must match the port given to the server command and passed to each Mail.
    /// </summary>
    const int Port = 8025;

    static Mail Message(string From, string To, string Text, int Port)
    {
        Mail M = new Mail();
        M.SetFrom(From);
        M.SetTo(To);
        M.SetTitle("Commande");
        M.SetText(Text);
        M.SetPort(Port);
        return M;
    }

    [Fact]
    public void MailReachesEachRecipient()
    {
        using (Ui U = new Ui())
        {
            string Box = Path.Combine(U.Dir, "mail");
            Process Server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l 127.0.0.1:" + Port + " -c aiosmtpd.handlers.Mailbox " + Box) { UseShellExecute = false });
            try
            {
                // Waits until the server accepts a connection: at most 50 tries of 200 ms, about
                // 10 s.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", Port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(200); }
                }
                // An empty sender gives 1 and sends nothing; only the two messages of the next
                // send are found.
                Assert.Equal(1, Message("", "a@x.test b@x.test", "Bonjour", Port).SendMail());
                // Recipients separated by "; " each get their own message with their own To
                // header, so two files are expected.
                Assert.Equal(0, Message("f@x.test", "a@x.test; b@x.test", "Bonjour", Port).SendMail());
                string[] Mails = Directory.GetFiles(Path.Combine(Box, "new")).Select(File.ReadAllText).ToArray();
                Assert.Equal(2, Mails.Length);
                Assert.All(Mails, m => Assert.Contains("Subject: Commande", m));
                Assert.All(Mails, m => Assert.Contains("Bonjour", m));
                Assert.Single(Mails, m => m.Contains("To: a@x.test"));
                Assert.Single(Mails, m => m.Contains("To: b@x.test"));
            }
            finally
            {
                // Kill sits in finally so the server never outlives a failed assertion and keeps
                // the port.
                Server.Kill();
            }
        }
    }

    [Fact]
    public void MailReportsWhatIsMissingOrFails()
    {
        // Codes: 2 when there is no recipient, 3 when there is no text, 4 for port 0.
        Assert.Equal(2, Message("f@x.test", "", "Bonjour", Port).SendMail());
        Assert.Equal(3, Message("f@x.test", "a@x.test", "", Port).SendMail());
        Assert.Equal(4, Message("f@x.test", "a@x.test", "Bonjour", 0).SendMail());
        // Nothing listens on port 1, so sending fails with 1 and an error message is kept in
        // m_ErrorMsg.
        Mail M = Message("f@x.test", "a@x.test", "Bonjour", 1);
        Assert.Equal(1, M.SendMail());
        Assert.NotEqual("", M.m_ErrorMsg);
    }
}
