/*
 * Declares an empty class with no state and a constructor that does nothing.
 */
using System.Windows.Forms;

namespace TelneRo
{
    class FendatraMySql
    {
        public FendatraMySql()
        {
        }
    }
}
