/*
 * Describes one launcher button read from a settings section: its label, working directory,
 * command and background colour, plus the vertical band it covers once drawn. The static helpers
 * share a single CSession that Open points at a file, and GetParam and GetBoolValue read through
 * that same session. Launch switches the process working directory and runs the command through
 * Tools.Launcher.
 */
using System.Windows.Forms;
using TelneRo;
using System.Drawing;

namespace Fendatra
{
    public class CStarter
    {
        public string ButtonText = "button";
        public string Directory = @"c:\";
        public string Command = "";
        public int ColorRed = 220;
        public int ColorGreen = 220;
        public int ColorBlue = 220;
        public int Ymin = 0;
        public int Ymax = 0;

        public string ToMyString()
        {
            return ButtonText + "\n" + Directory + "\n" + Command;
        }

        /// <summary>
        /// Stores an inclusive band: Y1 = 100 and H = 20 give 100..120, so IsSelected accepts both
        /// edges, and a point on a shared edge matches two adjacent starters.
        /// </summary>
        public void SetPosition(int Y1, int H)
        {
            Ymin = Y1;
            Ymax = Y1 + H;
        }

        public bool IsSelected(int Y)
        {
            if (Y < Ymin)
                return (false);
            if (Y > Ymax)
                return (false);
            return (true);

        }

        static CSession Session = new CSession();

        public static int Open(string file)
        {
            return (Session.Open(file));
        }

        public static CStarter CreateStarter(CSession MySession, string Section)
        {
            CStarter Starter = new CStarter();
            Starter.ButtonText = MySession.GetValue(Section, "Text");
            Starter.Directory = MySession.GetValue(Section, "Directory");
            Starter.Command = MySession.GetValue(Section, "Command");


            // A value of 0 means unset and keeps the default of 220, so no channel can be set to 0
            // from the settings.
            int val = MySession.GetIntValue(Section, "red", 0);
            if (val != 0)
            {
                Starter.ColorRed = val;
            }
            val = MySession.GetIntValue(Section, "green", 0);
            if (val != 0)
            {
                Starter.ColorGreen = val;
            }
            val = MySession.GetIntValue(Section, "blue", 0);
            if (val != 0)
            {
                Starter.ColorBlue = val;
            }

            return (Starter);
        }

        public Color GetColor()
        {
            return Color.FromArgb(ColorRed, ColorGreen, ColorBlue);
        }

        public static CStarter GetParam(string Section)
        {
            return (CreateStarter(Session, Section));
        }

        public static bool GetBoolValue(string v1, string v2)
        {
            return Session.GetBoolValue(v1, v2, 0);
        }

        /// <summary>
        /// Changes the working directory for the whole process, which also moves relative paths
        /// used elsewhere, such as the PHOTO folder. Any exception, whether from the directory
        /// change or from the launcher, is shown as a directory error and gives 3.
        /// </summary>
        public int Launch(string str = null)
        {
            int val = 1;
            try
            {
                System.Environment.CurrentDirectory = Directory;
                if (str != null)
                    val = Tools.Launcher(Command, str);
                else
                    val = Tools.Launcher(Command, true);

            }
            catch (System.Exception e)
            {
                MessageBox.Show("Impossible d'utiliser le répertoire " + Directory + "\n" + e.Message);
                val = 3;
            }
            return (val);
        }
    }
}
