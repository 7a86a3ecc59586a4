/*
 * A modal pick-one dialog that turns a list of strings into a column of radio buttons and reports
 * which one was chosen. Callers fill the list with a Set overload, Add or SetAllTexts, optionally
 * register colour rules and preset flags, and then show the form. The Load handler builds the
 * buttons, colours each one by the registered rules and checks any preset choice. OK stores the
 * index of the checked button, which GetResult and GetString read after the dialog closes.
 * Everything must be configured before Load runs, since nothing rebuilds the buttons afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TelneRo;

namespace Fendatra
{
    public class FendatraSelectForm : Form
    {
        /// <summary>
        /// The button currently being built in the Load loop; the SetColor methods paint this one,
        /// so they only have an effect while Load runs.
        /// </summary>
        RadioButton radBut = null;
        Button buttonOK;
        /// <summary>
        /// The texts to show. Load stops at the first null entry, which is how the partly filled
        /// arrays built below mark their end.
        /// </summary>
        string[] m_tab = null;
        List<Control> m_list = new List<Control>();
        /// <summary>
        /// Stays -1 until OK is pressed with a button checked. It indexes both m_list and m_tab,
        /// which line up because buttons are made in array order.
        /// </summary>
        int m_result = -1;
        int m_index = 0;
        private bool m_SelectColor = false;
        private bool m_SelectColor2 = false;
        private bool m_SelectColor3 = false;
        private bool m_SelectColor4 = false;
        private bool m_SelectColor5 = false;
        private bool m_SelectColor6 = false;

        /// <summary>
        /// Rules 1 and 2 each match one substring and take their colour from InitColor and
        /// InitColor2; rules 3 to 6 hold lists of substrings with the fixed colours set here.
        /// </summary>
        private Color m_Color = Color.Transparent;
        private Color m_Color2 = Color.Transparent;
        private Color m_Color3 = Color.LightSkyBlue;
        private Color m_Color4 = Color.Yellow;
        private Color m_Color5 = Color.LightPink;
        private Color m_Color6 = Color.Red;

        private string m_Contains = "";
        private string m_Contains2 = "";
        private List<string> m_Lst3 = new List<string>();
        private List<string> m_Lst4 = new List<string>();
        private List<string> m_Lst5 = new List<string>();
        private List<string> m_Lst6 = new List<string>();

        private bool m_boolLicence = false;
        private bool m_boolThermopal = false;
        private bool m_boolArchive = false;

        public FendatraSelectForm()
        {
            InitializeComponent();
        }

        public void Set(string[] tab)
        {
            m_tab = tab;
        }

        /// <summary>
        /// On first use, creates a 20-slot array; unused slots stay null and end the Load loop.
        /// </summary>
        public void Add(string tx)
        {
            if (m_tab == null) m_tab = new string[20];
            m_tab[m_index++] = tx;
        }

        public void SetText(string tx)
        {
            this.Text = tx;
        }

        /// <summary>
        /// One extra slot is left so that a null always follows the last text; with an empty list
        /// the array is a single null and no buttons are made.
        /// </summary>
        public void Set(List<string> lst)
        {
            m_tab = new string[lst.Count + 1];
            int i = 0;
            foreach (string chaine in lst)
            {
                m_tab[i++] = chaine;
                m_tab[i] = null;
            }
        }

        /// <summary>
        /// Reads the lines through FendatraFile.FileToList. An empty result is reported but still
        /// leads to a dialog with no choices; a null result is reported and leaves m_tab as it was.
        /// </summary>
        public void Set(string Filename)
        {
            List<string> lst = FendatraFile.FileToList(Filename);
            if ((lst == null) || (lst.Count == 0))
                Local.MsgBox("Cannot find" + Filename);
            if (lst == null)
                return;
            m_tab = new string[lst.Count + 1];
            int i = 0;
            foreach (string chaine in lst)
            {
                m_tab[i++] = chaine;
                m_tab[i] = null;
            }
        }




        /// <summary>
        /// Makes an exact-size copy with no trailing null; Load simply ends at the end of the
        /// array.
        /// </summary>
        public void SetLst(List<string> lst)
        {
            m_tab = new string[lst.Count];
            int i = 0;
            foreach (string chaine in lst)
                m_tab[i++] = chaine;
        }

        /// <summary>
        /// The first argument is the window title and the rest are the choices, so
        /// SetAllTexts("Format", "A", "B") shows two buttons; at least one argument is required.
        /// </summary>
        public void SetAllTexts(params string[] list)
        {


            m_tab = new string[list.Length - 1];                   // On prend la longeur , moins un à cause du titre de la fenetre

            this.Text = list[0];

            for (int i = 0; i < (list.Length-1) ; i++)
            {
                m_tab[i] = list[i + 1];
            }

            
        }
        public void SetColors(Color C1)
        {
            BackColor = C1;
        }

        public void SetColors(Control Ctl)
        {
            BackColor = Ctl.BackColor;
        }

        public int GetResult()
        {
            return (m_result);

        }

        /// <summary>
        /// Gives the current button m_Color when its text contains the substring registered by
        /// InitColor.
        /// </summary>
        public void SetColor(string chaine)
        {
            if (chaine.Contains(m_Contains))
                radBut.BackColor = m_Color;
        }

        public void InitColor(string contains, Color c)
        {
            m_SelectColor = true;
            m_Contains = contains;
            m_Color = c;
        }

        public void SetColor2(string chaine)
        {
            if (chaine.Contains(m_Contains2))
                radBut.BackColor = m_Color2;
        }

        public void InitColor2(string contains, Color c)
        {
            m_SelectColor2 = true;
            m_Contains2 = contains;
            m_Color2 = c;
        }

        public void SetColor3(string chaine)
        {
            if(m_Lst3.Count != 0)
            {
                foreach (string item in m_Lst3)
                    if (chaine.Contains(item))
                        radBut.BackColor = m_Color3;
            }       
        }

        /// <summary>
        /// Each call adds one more substring to rule 3, and every match is painted LightSkyBlue.
        /// </summary>
        public void InitColor3(string contains)
        {
            m_SelectColor3 = true;
            m_Lst3.Add(contains);
        }

        /// <summary>
        /// SetColor4, 5 and 6 each test their own list. An item that matches several takes the
        /// colour of the last one in Load order: 4, then 5, then 6.
        /// </summary>
        public void SetColor4(string chaine)
        {
            if (m_Lst4.Count != 0)
            {
                foreach(string item in m_Lst4)
                    if (chaine.Contains(item))
                        radBut.BackColor = m_Color4;
            }
        }

        public void InitColor4(string contains)
        {
            m_SelectColor4 = true;
            m_Lst4.Add(contains);
        }

        public void SetColor5(string chaine)
        {
            if (m_Lst5.Count != 0)
            {
                foreach (string item in m_Lst5)
                    if (chaine.Contains(item))
                        radBut.BackColor = m_Color5;
            }
        }

        public void InitColor5(string contains)
        {
            m_SelectColor5 = true;
            m_Lst5.Add(contains);
        }

        public void SetColor6(string chaine)
        {
            if (m_Lst6.Count != 0)
            {
                foreach (string item in m_Lst6)
                    if (chaine.Contains(item))
                        radBut.BackColor = m_Color6;
            }
        }

        public void InitColor6(string contains)
        {
            m_SelectColor6 = true;
            m_Lst6.Add(contains);
        }

        /// <summary>
        /// Returns empty when no texts were set. Otherwise it returns the text at the chosen index,
        /// or an error string when nothing was chosen (-1) or the index is past the end.
        /// </summary>
        public string GetString()
        {
            if (m_tab != null)
            {
                if (m_result >= m_tab.Length)
                    return ("Error 1 Select Form");
                else
                    if (m_result<0)
                    return ("Error 2 Select Form");
                else
                    return (m_tab[m_result]);
            }
            else
                return ("");
        }



        private void buttonSave_Click(object sender, EventArgs e)
        {
            int i = 0;
            foreach (RadioButton b in m_list)
            {
                if (b.Checked) m_result = i;
                i++;
            }

        }

        /// <summary>
        /// If several buttons read as checked, the last one wins; with none checked, m_result keeps
        /// its earlier value.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            int i = 0;
            foreach (RadioButton b in m_list)
            {
                if (b.Checked) m_result = i;
                i++;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        public void SetBoolLicence(bool b)
        {
            m_boolLicence = b;
        }

        public void SetBoolThermopal(bool b)
        {
            m_boolThermopal = b;
        }

        public void SetBoolArchive(bool b)
        {
            m_boolArchive = b;
        }

        /// <summary>
        /// Buttons are stacked 20 pixels apart, starting 20 pixels from the top. The colour rules
        /// run in order 1 to 6 on each button, so a later matching rule overrides an earlier one.
        /// Each button's Name gets its 1-based position appended.
        /// </summary>
        private void FendatraSelectForm_Load(object sender, EventArgs e)
        {
            int vertical = 20;
            int j = 1;
            if (m_tab != null)
            {
                foreach (string item in m_tab)
                {
                    if (item == null)
                    {
                        break;
                    }
                    radBut = new RadioButton();
                    radBut.Left = 20;
                    radBut.Top = vertical;
                    radBut.Text = item;
                    radBut.Width = 200;
                    this.Controls.Add(radBut);
                    m_list.Add(radBut);
                    vertical += 20;
                    if (m_SelectColor)
                        SetColor(item);
                    if (m_SelectColor2)
                        SetColor2(item);
                    if (m_SelectColor3)
                        SetColor3(item);
                    if (m_SelectColor4)
                        SetColor4(item);
                    if (m_SelectColor5)
                        SetColor5(item);
                    if (m_SelectColor6)
                        SetColor6(item);

                    radBut.Name += (j.ToString());
                    j++;
                }
            }
            CheckConditionRadioCustom();
        }

        /// <summary>
        /// Runs after every button exists so that the preset texts can be found. If several flags
        /// are set, the later call wins, because checking a radio button unchecks its siblings in
        /// the same container.
        /// </summary>
        private void CheckConditionRadioCustom()
        {
            if (m_boolLicence) SetSelectedRadio("1 an");
            if (m_boolThermopal) SetSelectedRadio("Fiche palette");
            if (m_boolArchive) SetSelectedRadio("Excel (.csv)");
        }

        /// <summary>
        /// Checks each radio button on the form whose text equals radioName exactly; the as-cast
        /// gives null for other controls, so the comparison skips them.
        /// </summary>
        private void SetSelectedRadio(string radioName)
        {
            foreach(Control radio in this.Controls)
            {
                RadioButton r = radio as RadioButton;
                if (radio == r)
                {
                    if (r.Text == radioName)
                        r.Checked = true;
                }
            }
        }

        /// <summary>
        /// Leaves m_result unchanged, so GetResult returns whatever it held before the dialog was
        /// shown.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public void Select4(bool val)
        {
        }

        public void Select5(bool val)
        {

        }

        Button buttonCancel;
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        System.ComponentModel.IContainer components = null;
        #region private void InitializeComponent()

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(632, 300);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(198, 72);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "Ok";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(632, 173);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(198, 69);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FendatraSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(899, 402);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FendatraSelectForm";
            this.Text = "Selection";
            this.Load += new System.EventHandler(this.FendatraSelectForm_Load);
            this.ResumeLayout(false);

        }



        #endregion

        #endregion
    }
}
