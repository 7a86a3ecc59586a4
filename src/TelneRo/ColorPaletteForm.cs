/*
 * Lets the user pick a background colour and a button colour, previews them on this form, and on
 * validation writes the chosen ones as hex strings to the APPARENCE section of the executable's
 * .ini file. Set must be called before validation, since it supplies the file name and the parent
 * form used after saving. Quit closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fendatra;

namespace TelneRo
{
    public partial class ColorPaletteForm : Form
    {
        private Color m_ColorBackGround;
        private Color m_ColorButton;
        public Form m_Form; //Form parent à fermer si validation
        public String m_taskname;
        /// <summary>
        /// Static, so the last Set call on any instance sets it for all of them.
        /// </summary>
        public static String NameExec;
        public string m_FileName;
        private string m_ColorBackGroundHex = "";
        private string m_ColorButtonHex = "";
        private CSession Session = new CSession();

        public ColorPaletteForm()
        {
            InitializeComponent();
        }

        public void SetText(string tx1,string tx2,string tx3,string tx4)
        {
            buttonColorBackground.Text = tx1;
            buttonColorButton.Text = tx2;
            buttonValidation.Text = tx3;
            buttonQuit.Text = tx4;
        }

        /// <summary>
        /// Flat style with no border lets the back colour fill the whole button.
        /// </summary>
        public void FlatButton(Button btn,Color c2)
        {
            btn.BackColor = c2;
            btn.FlatStyle = FlatStyle.Flat;
            btn.FlatAppearance.BorderSize = 0;
        }

        public void SetColor(Color c1, Color c2)
        {
            BackColor = c1;
            FlatButton(buttonColorButton, c2);
            FlatButton(buttonValidation, c2);
            FlatButton(buttonColorBackground, c2);
            FlatButton(buttonQuit, c2);
            
        }

        public void Set(Form Parent, String ExecName)
        {
            m_Form = Parent;
            m_taskname = ExecName;
            NameExec = ExecName;
            m_FileName = NameExec + ".ini";
        }
        
        /// <summary>
        /// Gives six uppercase hex digits in red, green, blue order and drops alpha: red 255, green
        /// 128, blue 0 gives FF8000.
        /// </summary>
        static string HexConverter(Color c)
        {
            string rtn = string.Empty;
            try
            {
                rtn = c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
            }
            catch(Exception)
            {
                
            }
            return rtn;
        }
        /// <summary>
        /// Opens, sets and saves in one step, so each colour goes to the file in its own open and
        /// save.
        /// </summary>
        private void InsertColorData(string FileName, string section, string param,string val)
        {
            Session.Open3(FileName);
            Session.Set(section,param,val);
            Session.Save(FileName);
        }
        /// <summary>
        /// Only the back colour changes here; the flat style is set only by SetColor.
        /// </summary>
        private void ChangeColorButton(Color C)
        {
            buttonQuit.BackColor = C;
            buttonColorBackground.BackColor = C;
            buttonColorButton.BackColor = C;
            buttonValidation.BackColor = C;
        }

        private void buttonColorBackground_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                this.m_ColorBackGround = colorDialog1.Color;
                m_ColorBackGroundHex = HexConverter(m_ColorBackGround);
                this.BackColor = m_ColorBackGround;
            }
        }

        private void buttonColorButton_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                m_ColorButton = colorDialog1.Color;
                m_ColorButtonHex = HexConverter(m_ColorButton);
                this.ChangeColorButton(m_ColorButton);
            }
        }
        
        private void buttonValidation_Click(object sender, EventArgs e)
        {
            // Each hex string stays empty until its colour is picked, so only the colours chosen
            // on this form are written.
            if (Tools.IsValidString(m_ColorBackGroundHex))
            {
                InsertColorData(m_FileName, "APPARENCE", "COULEUR", m_ColorBackGroundHex);
            }
            if(Tools.IsValidString(m_ColorButtonHex))
            {
                InsertColorData(m_FileName, "APPARENCE", "BOUTON", m_ColorButtonHex);
            }

            this.Close();
            // This form is closed first, then the parent form and task name are handed to
            // FendatraProcess.Suicide.
            FendatraProcess.Suicide(m_Form, m_taskname);
        }
        
        private void buttonQuit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        
    }
}
