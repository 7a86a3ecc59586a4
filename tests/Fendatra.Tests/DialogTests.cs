/*
 * Drives the selection form, colour palette, file dialogs, language-dependent messages, tooltips
 * and yes/no questions, and checks what each returns. Each test runs inside a Ui block. Its Answer
 * calls are queued before the call that opens the dialogs, because ShowDialog and the message
 * boxes block until they are answered. Shown collects the message texts in the order they
 * appeared. The "Ui" collection keeps these tests from running in parallel, since they show forms
 * and share one current folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fendatra;
using TelneRo;
using Xunit;

/// <summary>Selection and colour dialogs, file dialogs, language and messages.</summary>
[Collection("Ui")]
public class DialogTests
{
    /// <summary>
    /// Single throws when no radio button, or more than one, carries Text, so a missing or doubled
    /// choice fails the test here.
    /// </summary>
    static RadioButton Radio(Form F, string Text)
    {
        return Ui.Controls(F).OfType<RadioButton>().Single(r => r.Text == Text);
    }

    [Fact]
    public void SelectFormFromAFileGivesTheChosenLine()
    {
        using (Ui U = new Ui())
        {
            FendatraSelectForm S = new FendatraSelectForm();
            // Each line of the file becomes one choice. Ticking "deux" gives the zero-based index
            // 1 and the line's text.
            S.Set(U.File("choices.txt", "un", "deux", "trois"));
            U.Answer(F => Radio(F, "deux").Checked = true, "Ok");
            Assert.Equal(DialogResult.OK, S.ShowDialog());
            Assert.Equal(1, S.GetResult());
            Assert.Equal("deux", S.GetString());
        }
    }

    [Fact]
    public void SelectFormCancelAndMissingFile()
    {
        using (Ui U = new Ui())
        {
            FendatraSelectForm S = new FendatraSelectForm();
            // Before any Set, GetString gives an empty string rather than null.
            Assert.Equal("", S.GetString());
            // The choices stop at the null entry: the test expects only "a" and "b", so "c" is
            // never shown.
            S.Set(new[] { "a", "b", null, "c" });
            string[] Texts = null;
            // Answers the message box that Set raises for the missing file. That box opens during
            // Set, before ShowDialog.
            U.Answer("OK");
            // A missing file leaves the choices from the earlier Set in place, as the Texts check
            // below shows.
            S.Set(Path.Combine(U.Dir, "none.txt"));
            U.Answer(F => { Texts = Ui.Controls(F).OfType<RadioButton>().Select(r => r.Text).ToArray(); Radio(F, "b").Checked = true; }, "Cancel");
            Assert.Equal(DialogResult.Cancel, S.ShowDialog());
            Assert.StartsWith("Cannot find", U.Shown[0]);
            Assert.Equal(new[] { "a", "b" }, Texts);
            // Cancel gives -1 and the error text "Error 2 Select Form" in place of a choice.
            Assert.Equal(-1, S.GetResult());
            Assert.Equal("Error 2 Select Form", S.GetString());
        }
    }

    /// <summary>
    /// Reads the captions of the radio buttons while the form is open, then presses Button. Texts
    /// is filled inside the callback, so it is only set once ShowDialog has returned.
    /// </summary>
    static string[] Choices(FendatraSelectForm S, Ui U, string Button = "Ok")
    {
        string[] Texts = null;
        U.Answer(F => Texts = Ui.Controls(F).OfType<RadioButton>().Select(r => r.Text).ToArray(), Button);
        S.ShowDialog();
        return Texts;
    }

    [Fact]
    public void SelectFormSettersColoursAndPreselection()
    {
        using (Ui U = new Ui())
        {
            FendatraSelectForm S = new FendatraSelectForm();
            S.Set(new List<string> { "x", "y" });
            Assert.Equal(new[] { "x", "y" }, Choices(S, U));
            S = new FendatraSelectForm();
            S.SetLst(new List<string> { "p", "q", "r" });
            Assert.Equal(new[] { "p", "q", "r" }, Choices(S, U));
            S = new FendatraSelectForm();
            S.Add("m");
            S.Add("n");
            Assert.Equal(new[] { "m", "n" }, Choices(S, U));

            S = new FendatraSelectForm();
            // The first argument becomes the window title and the rest become the choices, as the
            // S.Text check shows.
            S.SetAllTexts("Durée", "6 mois", "1 an", "2 ans");
            S.InitColor("mois", Color.Red);
            S.InitColor3("ans");
            S.InitColor4("1 ");
            S.InitColor6("1 ");
            S.SetBoolLicence(true);
            Color[] Colours = null;
            // BackColor is read in the answer callback, while the form is shown, so it reflects
            // what the form painted at that time.
            U.Answer(F => Colours = Ui.Controls(F).OfType<RadioButton>().Select(r => r.BackColor).ToArray(), "Ok");
            S.ShowDialog();
            Assert.Equal("Durée", S.Text);
            Assert.Equal(Color.Red, Colours[0]);
            Assert.Equal(Color.Red, Colours[1]);
            Assert.Equal(Color.LightSkyBlue, Colours[2]);
            // No radio button is ticked in the answer, yet "1 an" is expected, so the form opens
            // with that choice already selected.
            Assert.Equal("1 an", S.GetString());
        }
    }

    /// <summary>
    /// Finds the Index-th control whose type is named SmallColorControl and raises its protected
    /// OnClick through reflection, since WinForms does not expose it. It then parses the text boxes
    /// after the first three as red, green and blue, giving the colour the picker now shows.
    /// </summary>
    static void PickColour(Form F, int Index, out Color Picked)
    {
        Control C = Ui.Controls(F).Where(k => k.GetType().Name == "SmallColorControl").ElementAt(Index);
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C, new object[] { EventArgs.Empty });
        int[] Rgb = Ui.Controls(F).OfType<TextBox>().Skip(3).Select(t => int.Parse(t.Text)).ToArray();
        Picked = Color.FromArgb(Rgb[0], Rgb[1], Rgb[2]);
    }

    /// <summary>
    /// Two upper-case hex digits per channel, without alpha. For example, R=255, G=128, B=0 gives
    /// "FF8000", the form the INI values are compared in.
    /// </summary>
    static string Hex(Color C)
    {
        return C.R.ToString("X2") + C.G.ToString("X2") + C.B.ToString("X2");
    }

    [Fact]
    public void ColourPaletteSavesColoursAndEndsTheTask()
    {
        using (Ui U = new Ui())
        {
            string Task = Path.Combine(U.Dir, "paletteapp");
            // A copy of sleep under the name paletteapp gives Process.GetProcessesByName a process
            // to find. Running it with "60" keeps that process alive throughout the dialog.
            File.Copy("/bin/sleep", Task);
            Process.Start("chmod", "+x " + Task).WaitForExit();
            Process Running = Process.Start(Task, "60");
            Form Parent = new Form();
            Parent.Show();
            ColorPaletteForm P = new ColorPaletteForm();
            P.Set(Parent, "paletteapp");
            Color Back = Color.Empty, Buttons = Color.Empty;
            // The answers follow the order of the dialogs. The background button opens a picker,
            // answered by picking colour 2 and OK. The buttons button does the same with colour
            // 20. Enregistrer then saves.
            U.Answer("Arrière Plan");
            U.Answer(F => PickColour(F, 2, out Back), "OK");
            U.Answer("Boutons");
            U.Answer(F => PickColour(F, 20, out Buttons), "OK");
            U.Answer("Enregistrer");
            P.ShowDialog();
            CSession S = new CSession();
            Assert.Equal(0, S.Open(Path.Combine(U.Dir, "paletteapp.ini")));
            Assert.Equal(Hex(Back), S.GetValue("APPARENCE", "COULEUR"));
            Assert.Equal(Hex(Buttons), S.GetValue("APPARENCE", "BOUTON"));
            // The two colours must differ so that the test tells apart which key got which colour.
            Assert.NotEqual(Hex(Back), Hex(Buttons));
            // Saving is expected to close the parent form and end the paletteapp process; the
            // 5-second wait proves the kill rather than the 60-second sleep.
            Assert.True(Parent.IsDisposed);
            Assert.True(Running.WaitForExit(5000));
        }
    }

    [Fact]
    public void ColourPaletteAbandonWritesNothing()
    {
        using (Ui U = new Ui())
        {
            ColorPaletteForm P = new ColorPaletteForm();
            P.Set(null, "nosuchtask");
            U.Answer("Arrière Plan");
            U.Answer(F => { Color C; PickColour(F, 2, out C); }, "OK");
            // Abandonner after a pick must leave no INI file for the task.
            U.Answer("Abandonner");
            P.ShowDialog();
            Assert.False(File.Exists(Path.Combine(U.Dir, "nosuchtask.ini")));
        }
    }

    [Fact]
    public void FileDialogsAreSetUpForTheirFiles()
    {
        using (Ui U = new Ui())
        {
            string Xls = U.File("a.xls", "x");
            OpenFileDialog Open = new OpenFileDialog();
            // A path given as the answer picks that file, which yields 0. Cancel yields 1. The xls
            // filter is checked after the dialog has run.
            U.Answer(Xls);
            Assert.Equal(0, Browse.ExcelRead(Open, U.Dir));
            Assert.Equal("fichier xls (*.xls)|*.xls", Open.Filter);
            U.Answer("Cancel");
            Assert.Equal(1, Browse.ExcelRead(Open, U.Dir));
            U.Answer("Cancel");
            Assert.Equal(1, Browse.CSVRead(new OpenFileDialog(), U.Dir));
            // Each write dialog replaces the extension of FileName with its own: data.txt becomes
            // data.xls, then data.csv, then data.html. The same dialog is reused, so each step
            // starts from the previous name.
            SaveFileDialog Save = new SaveFileDialog { FileName = "data.txt" };
            U.Answer("Cancel");
            Assert.Equal(1, Browse.ExcelWrite(Save, U.Dir));
            Assert.Equal("data.xls", Save.FileName);
            // One Cancel for the CSV dialog and one for the HTML dialog, both queued ahead.
            U.Answer("Cancel", "Cancel");
            Assert.Equal(1, Browse.CSVWrite(Save, U.Dir));
            Assert.Equal("data.csv", Save.FileName);
            Assert.Equal(1, Browse.HTMLWrite(Save, U.Dir));
            Assert.Equal("data.html", Save.FileName);

            // This local Path hides System.IO.Path, which is why the next line names the class in
            // full.
            string Path = U.Dir;
            string Csv = System.IO.Path.Combine(U.Dir, "out.csv");
            U.Answer(Csv);
            Assert.Equal(0, new FendatraExcel().BrowseCSV(new SaveFileDialog(), ref Path));
            Assert.Equal(Csv, Path);
            U.Answer("Cancel");
            // A cancelled Browse clears the ref path to an empty string.
            Assert.Equal(1, new FendatraExcel().Browse(new SaveFileDialog(), ref Path));
            Assert.Equal("", Path);
            Path = U.Dir;
            // The same Open dialog is answered twice: the file first, giving 0 and its path, then
            // Cancel, giving 1.
            U.Answer(Xls, "Cancel");
            Assert.Equal(0, new FendatraExcel().Browse(Open, ref Path));
            Assert.Equal(Xls, Path);
            Assert.Equal(1, new FendatraExcel().Browse(Open, ref Path));
        }
    }

    [Fact]
    public void MessagesFollowTheLanguage()
    {
        using (Ui U = new Ui())
        {
            // Key 12 in section [TEXT] supplies the English text for number 12. FendatraText reads
            // it from .\FendatraText.ini, so the file is written in the test folder.
            U.File("FendatraText.ini", "[TEXT]", "12=Cannot open");
            // In French the extra argument follows after a space ("Erreur 42"). An empty extra
            // argument adds nothing.
            Assert.Equal("Erreur 42", Local.Msg("Erreur", "Error", "42"));
            Assert.Equal("Erreur", Local.Msg("Erreur", "Error", ""));
            // The numbered form in French keeps a trailing space: "Ouvrir" becomes "Ouvrir ".
            Assert.Equal("Ouvrir ", Local.Msg("Ouvrir", 12));
            Assert.True(Local.IsFrench());
            Local.SetLocal(1);
            try
            {
                Assert.Equal("Error 42", Local.Msg("Erreur", "Error", "42"));
                // In English the text comes from the file, and the extra argument " x" is added as
                // given.
                Assert.Equal("Cannot open x", Local.Msg("Ouvrir", 12, " x"));
                Assert.Equal("Cannot open", Local.Text("Ouvrir", 12));
                // Number 13 has no key in the file, so FendatraText.Get gives null.
                Assert.Null(Local.Text(13));
                Assert.True(Local.IsUS());
                U.Answer("OK", "Yes");
                Local.MsgBox("Erreur", "Error");
                Assert.True(Tools.MyQuestion((Form)null, "Oui ?", "Yes?"));
                Assert.Equal(new[] { "Error", "Yes?" }, U.Shown);
            }
            finally
            {
                // Restores French so that later tests, which expect French messages, are
                // unaffected.
                Local.SetLocal(0);
            }
            Assert.Equal("Ouvrir", Local.Text("Ouvrir", "Open"));
        }
    }

    /// <summary>Where the tip whose text holds Text stands on the screen.</summary>
    static Point TipLocation(string Text)
    {
        // Tooltip windows are not reachable through public controls. This reads the internal
        // static "windows" table of Mono's Hwnd type, turns each handle back into a Control, and
        // takes the ToolTipWindow whose text contains Text. First throws if there is none.
        Type Hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
        IEnumerable<object> Windows = ((System.Collections.Hashtable)Hwnd.GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Values.Cast<object>();
        return Windows.Select(h => Control.FromHandle((IntPtr)Hwnd.GetProperty("Handle").GetValue(h, null)))
            .First(c => c != null && c.GetType().Name == "ToolTipWindow" && c.Text.Contains(Text)).Location;
    }

    [Fact]
    public void PopupShowsTheTipAboveThePointer()
    {
        using (Ui U = new Ui())
        {
            Form F = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 80), Size = new Size(600, 500) };
            UserControl C = new UserControl { Location = new Point(200, 150), Size = new Size(200, 200) };
            F.Controls.Add(C);
            F.Show();
            // The pointer is at (400, 330), and both tips are expected at (400, 290): 40 pixels
            // above it, whether the owner is the form or a control inside it.
            Cursor.Position = new Point(400, 330);
            // The suffix " !" is joined directly to the French text, giving "Enregistré !".
            Local.Popup(F, "Enregistré", "Saved", " !");
            Local.Popup(C, "Copié", "Copied");
            Assert.Equal(new Point(400, 290), TipLocation("Enregistré !"));
            Assert.Equal(new Point(400, 290), TipLocation("Copié"));
            F.Close();
        }
    }

    [Fact]
    public void QuestionsAnswerYesOrNo()
    {
        using (Ui U = new Ui())
        {
            string[] Default = new string[2];
            // The control that has focus when each box opens is its default button. Passing false
            // as the third argument makes No the default; without it the default is Yes.
            U.Answer(F => Default[0] = F.ActiveControl.Text, "No");
            U.Answer(F => Default[1] = F.ActiveControl.Text, "Yes");
            Assert.False(Tools.MyQuestion(null, "Supprimer ?", false));
            Assert.True(Tools.MyQuestion((Form)null, "Continuer ?"));
            Assert.Equal(new[] { "No", "Yes" }, Default);
            UserControl C = new UserControl();
            U.Answer("No", "Yes");
            Assert.False(Tools.MyQuestion(C, "Oui ?", "Yes?"));
            Assert.True(Tools.MyQuestion2(C, "Oui ?", "Yes?"));
            // Only the French questions are recorded, since the language is French here.
            Assert.Equal(new[] { "Supprimer ?", "Continuer ?", "Oui ?", "Oui ?" }, U.Shown);
        }
    }
}
