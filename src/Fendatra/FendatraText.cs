namespace Fendatra
{
    /// <summary>
    /// Texts of the other language, kept by the program in section [TEXT] of FendatraText.ini,
    /// one key a number.
    /// </summary>
    public static class FendatraText
    {
        private const string FileName = ".\\FendatraText.ini";

        /// <summary>
        /// Null when the file or the number is missing.
        /// </summary>
        public static string Get(int Num)
        {
            CSession Session = new CSession();
            Session.Open(FileName);
            return Session.GetValue("TEXT", Num.ToString());
        }
    }
}
