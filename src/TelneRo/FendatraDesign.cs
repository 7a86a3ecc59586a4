using System.Windows.Forms;

namespace TelneRo
{
    /// <summary>
    /// Shared look of the dialogs.
    /// </summary>
    public static class FendatraDesign
    {
        public static ToolTip MyToolTip()
        {
            return new ToolTip();
        }
    }
}
