/*
 * Chooses between French and other-language text based on one static country code, where 0 means
 * French and any other value means the alternative. Msg builds a string from a French text plus
 * either a second literal or a numbered entry from FendatraText. MsgBox shows such a string in a
 * message box, and Popup shows it as a short tooltip near the mouse. SetLocal changes the choice
 * for every later call.
 */
using System.Windows.Forms;

namespace Fendatra
{
    public static class Local
    {
        static int m_Country = 0;

        /// <summary>
        /// A space is put in front of arg, so an empty arg (length 1 after that) adds nothing. For
        /// example, Msg("A", "B", "x") gives "A x" in French and "B x" otherwise.
        /// </summary>
        public static string Msg(string sf, string se, string arg)
        {
            arg = " " + arg;
            if (m_Country == 0)
            {
                if (arg.Length > 1)
                    return (sf + arg);
                else
                    return (sf);
            }
            else
            {
                if (arg.Length > 1)
                    return (se + arg);
                else
                    return (se);
            }
        }

        public static string Msg(string sf, string se)
        {
            return Msg(sf, se, "");
        }
        /// <summary>
        /// The French branch always adds a space, even for an empty arg; the numbered text is
        /// joined to arg with no space.
        /// </summary>
        public static string Msg(string sf, int Num, string arg)
        {
            if (m_Country == 0)
            {
                return (sf + " " + arg);
            }
            else
                return (Text(Num) + arg);
        }
        public static string Msg2(string sf, string se)
        {
            return Msg(sf, se, "");
        }

        public static string Msg(string sf, int Num)
        {
            return Msg(sf, Num, "");
        }

        public static void MsgBox(string sf, string se)
        {
            MessageBox.Show(Msg(sf, se));
        }

        public static void MsgBox(string sf, int Num)
        {
            MessageBox.Show(Msg(sf, Num));
        }

        /// <summary>
        /// The same text is used for both languages.
        /// </summary>
        public static void MsgBox(string sf)
        {
            MessageBox.Show(Msg(sf, sf));
        }


        public static void MsgBox(string sf, string se, string arg)
        {
            MessageBox.Show(Msg(sf, se, arg));
        }

        public static void MsgBox(string sf, int Num, string arg)
        {
            MessageBox.Show(Msg(sf, Num, arg));
        }



        public static void SetLocal(int country)
        {
            m_Country = country;
        }

        public static int GetLocal()
        {
            return m_Country;
        }

        public static bool Test(int val)
        {
            return (m_Country == val);
        }

        public static bool French()
        {
            return (m_Country == 0);
        }

        public static bool IsFrench()
        {
            return (m_Country == 0);
        }
        /// <summary>
        /// True for any code other than 0, not just one country.
        /// </summary>
        public static bool IsUS()
        {
            return (m_Country != 0);
        }


        public static string Text(int Num)
        {
            return (FendatraText.Get(Num));
        }

        public static string Text(string FrenchText, int Num)
        {
            if (French())
            {
                return (FrenchText);
            }
            else
                return (FendatraText.Get(Num));
        }

        public static string Text(string FrenchText, string LocalText)
        {
            if (French())
            {
                return (FrenchText);
            }
            else
                return (LocalText);
        }


        /// <summary>
        /// Places the tip 40 pixels above the cursor, measured from the form's outer location; it
        /// shows for 1000 ms, and a new ToolTip is made on each call.
        /// </summary>
        public static void Popup(Form Frm, string message)
        {

            int P1 = Cursor.Position.X - Frm.Location.X;
            int P2 = Cursor.Position.Y - 40 - Frm.Location.Y;

            new ToolTip().Show("\r\n        " + message + "        \r\n\t", Frm, P1, P2, 1000);

        }

        /// <summary>
        /// Uses the control's client origin in screen coordinates as the reference point, because a
        /// UserControl's Location is relative to its parent.
        /// </summary>
        public static void Popup(UserControl Frm, string message)
        {

            System.Drawing.Point Pos = Frm.PointToScreen(System.Drawing.Point.Empty);
            int P1 = Cursor.Position.X - Pos.X;
            int P2 = Cursor.Position.Y - 40 - Pos.Y;

            new ToolTip().Show("\r\n        " + message + "        \r\n\t", Frm, P1, P2, 1000);

        }

        /// <summary>
        /// arg is appended with no space between it and the message.
        /// </summary>
        public static void Popup(Form Frm, string msgf, string msge, string arg = "")
        {
            if (m_Country == 0)
                Popup(Frm, msgf + arg);
            else
                Popup(Frm, msge + arg);
        }

        public static void Popup(UserControl Frm, string msgf, string msge, string arg = "")
        {
            if (m_Country == 0)
                Popup(Frm, msgf + arg);
            else
                Popup(Frm, msge + arg);
        }


    }
}
