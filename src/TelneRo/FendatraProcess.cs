using System.Diagnostics;
using System.Windows.Forms;

namespace TelneRo
{
    public static class FendatraProcess
    {
        /// <summary>
        /// Closes Parent when there is one, then ends every process named TaskName, so that the
        /// program is started again with its new settings.
        /// </summary>
        public static void Suicide(Form Parent, string TaskName)
        {
            if (Parent != null)
                Parent.Close();
            foreach (Process P in Process.GetProcessesByName(TaskName))
                P.Kill();
        }
    }
}
