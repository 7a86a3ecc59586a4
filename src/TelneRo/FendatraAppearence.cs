/*
 * Declares an empty class with a constructor that does nothing.
 */
using System.Windows.Forms;
using Fendatra;

namespace TelneRo
{
    class FendatraAppearence
    {
        public FendatraAppearence()
        {
        }
    }
}
