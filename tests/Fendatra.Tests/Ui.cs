using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// Test helpers: a fresh current folder for each test, and the answers a user gives to the
/// modal boxes and dialogs that the code under test opens.
/// </summary>
public class Ui : IDisposable
{
    public static readonly string Home = Directory.GetCurrentDirectory();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "fendatra-" + Guid.NewGuid().ToString("N"));
    /// <summary>The text of each box answered, in order.</summary>
    public readonly List<string> Shown = new List<string>();
    private readonly Timer m_Timer = new Timer { Interval = 100 };
    private readonly Queue<Tuple<Action<Form>, string>> m_Answers = new Queue<Tuple<Action<Form>, string>>();
    private readonly HashSet<Form> m_Busy = new HashSet<Form>();
    private DateTime m_Waiting = DateTime.MaxValue;

    public Ui()
    {
        Directory.CreateDirectory(Dir);
        Directory.SetCurrentDirectory(Dir);
        m_Timer.Tick += Tick;
        m_Timer.Start();
    }

    public string File(string Name, params string[] Lines)
    {
        string Path = System.IO.Path.Combine(Dir, Name);
        System.IO.File.WriteAllLines(Path, Lines);
        return Path;
    }

    /// <summary>
    /// Each answer is a button's text ("OK", "Yes", "Cancel", "Enregistrer"), or a file's path,
    /// which is typed into a file dialog before its Open or Save button is pressed.
    /// </summary>
    public void Answer(params string[] Answers)
    {
        foreach (string A in Answers)
            Answer((Action<Form>)null, A);
    }

    /// <summary>Does Act on the next box, as its user would, then presses Button.</summary>
    public void Answer(Action<Form> Act, string Button)
    {
        m_Answers.Enqueue(Tuple.Create(Act, Button));
    }

    private void Tick(object sender, EventArgs e)
    {
        Form F = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !m_Busy.Contains(f));
        if (F == null)
            m_Waiting = DateTime.MaxValue;
        else if (m_Answers.Count > 0)
            Answer(F);
        else if (m_Waiting == DateTime.MaxValue)
            m_Waiting = DateTime.Now;
        else if (DateTime.Now - m_Waiting > TimeSpan.FromSeconds(5))
        {
            // A box no answer was given for: closed, so that the test fails instead of waiting.
            Shown.Add("unexpected: " + F.Text);
            F.DialogResult = DialogResult.Abort;
        }
    }

    private void Answer(Form F)
    {
        var Field = F.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Shown.Add(Field != null ? (string)Field.GetValue(F) : F.Text);
        var Next = m_Answers.Dequeue();
        if (Next.Item1 != null)
            Next.Item1(F);
        string A = Next.Item2;
        List<Control> All = Controls(F).ToList();
        if (A.Contains("/"))
        {
            All.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = A;
            A = All.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").Text;
        }
        Button B = All.OfType<Button>().FirstOrDefault(b => b.Text == A);
        if (B == null)
            throw new InvalidOperationException("No button " + A + " in " + string.Join(",", All.Select(c => c.Text)));
        // Pressed from the form's own loop, so that a box it opens gets its answer in turn.
        m_Busy.Add(F);
        F.BeginInvoke(new Action(() =>
        {
            try { B.PerformClick(); }
            finally { m_Busy.Remove(F); }
        }));
    }

    public static IEnumerable<Control> Controls(Control C)
    {
        foreach (Control K in C.Controls)
        {
            yield return K;
            foreach (Control G in Controls(K))
                yield return G;
        }
    }

    public void Dispose()
    {
        m_Timer.Stop();
        Directory.SetCurrentDirectory(Home);
        try { Directory.Delete(Dir, true); } catch { }
    }
}

