using System;
using System.Windows.Forms;
using Fendatra;
using PARAMS;

namespace Example
{
    /// <summary>
    /// Opens the settings file named on the command line in the settings editor.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string FileName = args.Length > 0 ? args[0] : "";
            FendatraConfig Config = new FendatraConfig();
            if (Config.Init(FileName) != 0)
            {
                Local.MsgBox("Impossible d'ouvrir le fichier de paramètres", "Cannot open the settings file", FileName);
                return;
            }
            Application.Run(Config);
        }
    }
}
