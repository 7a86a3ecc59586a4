/*
 * Loads label-printing settings from one settings file into static fields that the rest of the
 * program reads directly, and writes changes back through the same shared session. Until Open
 * succeeds, the fields keep the initial values declared below. Open reads the offsets first and
 * adds them to each X and Y position. SetValue and Save only touch the session, so the static
 * fields keep their old values until Open is called again.
 */
using System.Windows.Forms;
using Fendatra;
using TelneRo;

namespace FenviRia
{
    public static class CConfBC
    {
        /// <summary>
        /// The one session shared by Open, Save and every SetValue overload, so Save writes
        /// whatever this session holds, including values set after Open.
        /// </summary>
        private static CSession m_Session = new CSession();

		public static string m_ErrorMsg = "";
        
        public static string m_Printer = "";
        
        public static int m_Largeur = 0;
        public static int m_Hauteur = 0;
        public static int m_PrinterAuto = 0;
        public static int m_OffsetX = 0;
        public static int m_OffsetY = 0;

        public static int X1 = 0;
        public static int Y1 = 0;
        public static string F1 = "";
        public static int L1 = 0;
        public static string TX1 = "";
        
        public static int X2 = 0;
        public static int Y2 = 0;
        public static string F2 = "";
        public static int L2 = 0;
        public static string TX2 = "";
        
        public static int X3 = 0;
        public static int Y3 = 0;
        public static string F3 = "";
        public static int L3 = 0;
        public static string TX3 = "";
        
        public static int X4 = 0;
        public static int Y4 = 0;
        public static string F4 = "";
        public static int L4 = 0;
        public static string TX4 = "";

        public static int X5 = 0;
        public static int Y5 = 0;
        public static int W5 = 0;
        public static int H5 = 0;
        public static string TX5 = "";

        public static int m_Code2D = 0;
        public static int m_Code39 = 0;
        public static int m_Code128 = 0;
        public static int m_CodeEAN = 0;
        
        public static string m_DefaultQuantity = "1";
		public static string m_DefaultTitle = "";

		/// <summary>
		/// Used until Open runs; Open then replaces it with the OPTION/EAN value, or with this same
		/// number when that key is missing.
		/// </summary>
		public static string m_EAN_Header = "37008395";
        public static bool m_AutoEAN = false;

        public static int m_AreaX = 0;
        public static int m_AreaY = 0;
        
        //During One Series parameters
        public static int m_X_STEP = 0;
        public static int m_Y_STEP = 0;
        public static int m_NX = 0;
        public static int m_NY = 0;
		public static string m_StartRef = "";
		public static int m_Zoom = 0;
		public static int m_Rotation = 0;
        public static int m_Serie = 0;
        public static bool m_UseFamily = false;
        public static bool m_UseSerialNumbers = false;

        /// <summary>
        /// Returns the nonzero code from Open3 unchanged and leaves every field as it was, or
        /// returns 0 once all fields are read. A missing key takes the default given as the third
        /// argument.
        /// </summary>
        public static int Open(string FileName)
        {
            int r = m_Session.Open3(FileName);
            if (r != 0) return r;
            
            m_AutoEAN = m_Session.GetBoolValue("Etiquette","AutoEAN", 0);
            m_AreaX = m_Session.GetIntValue("Etiquette", "AREA_X", 1000);
            m_AreaY = m_Session.GetIntValue("Etiquette", "AREA_Y", 600);
            m_X_STEP = m_Session.GetIntValue("Etiquette", "PAS_HORIZONTAL", 0);
            m_Y_STEP = m_Session.GetIntValue("Etiquette", "PAS_VERTICAL", 0);
            m_NX = m_Session.GetIntValue("Etiquette", "NB_HORIZONTAL", 1);
            m_NY = m_Session.GetIntValue("Etiquette", "NB_VERTICAL", 1);
            m_Code2D = m_Session.GetIntValue("Etiquette", "Code2D", 0);
            m_Code128 = m_Session.GetIntValue("Etiquette", "Code128", 0);
            m_Code39 = m_Session.GetIntValue("Etiquette", "Code39", 0);
            m_CodeEAN = m_Session.GetIntValue("Etiquette", "CodeEAN", 0);
            m_PrinterAuto = m_Session.GetIntValue("Etiquette", "Auto", 0);
            // The offsets must be read before the positions below, since each X and Y adds them:
            // with OffsetX 5 and X1 20 in the file, X1 becomes 25.
            m_OffsetX = m_Session.GetIntValue("Etiquette", "OffsetX", 0);
            m_OffsetY = m_Session.GetIntValue("Etiquette", "OffsetY", 0);
            //Bar Code properties
            X1 = m_OffsetX + m_Session.GetIntValue("Etiquette", "X1", 0);
            Y1 = m_OffsetY + m_Session.GetIntValue("Etiquette", "Y1", 0);
            F1 = m_Session.GetValue("Etiquette", "F1", "7");
            L1 = m_Session.GetIntValue("Etiquette", "L1", 16);
            TX1 = m_Session.GetValue("Etiquette", "TX1", "111");

            X2 = m_OffsetX + m_Session.GetIntValue("Etiquette", "X2", 0);
            Y2 = m_OffsetY + m_Session.GetIntValue("Etiquette", "Y2", 0);
            F2 = m_Session.GetValue("Etiquette", "F2", "8B");
            L2 = m_Session.GetIntValue("Etiquette", "L2", 16);
            TX2 = m_Session.GetValue("Etiquette", "TX2", "222");

            X3 = m_OffsetX + m_Session.GetIntValue("Etiquette", "X3", 0);
            Y3 = m_OffsetY + m_Session.GetIntValue("Etiquette", "Y3", 0);
            F3 = m_Session.GetValue("Etiquette", "F3", "9");
            L3 = m_Session.GetIntValue("Etiquette", "L3", 16);
            TX3 = m_Session.GetValue("Etiquette", "TX3", "333");

            X4 = m_OffsetX + m_Session.GetIntValue("Etiquette", "X4", 0);
            Y4 = m_OffsetY + m_Session.GetIntValue("Etiquette", "Y4", 0);
            F4 = m_Session.GetValue("Etiquette", "F4", "10B");
            L4 = m_Session.GetIntValue("Etiquette", "L4", 16);
            TX4 = m_Session.GetValue("Etiquette", "TX4", "444");

            X5 = m_OffsetX + m_Session.GetIntValue("Etiquette", "X5", 0);
            Y5 = m_OffsetY + m_Session.GetIntValue("Etiquette", "Y5", 0);
            // Only the position of the fifth element is shifted; W5 and H5 are taken as stored.
            W5 = m_Session.GetIntValue("Etiquette", "W5", 0);
            H5 = m_Session.GetIntValue("Etiquette", "H5", 0);
            TX5 = m_Session.GetValue("Etiquette", "TX5", "555");

            m_Hauteur = m_Session.GetIntValue("Etiquette", "Hauteur", 0);
            m_Largeur = m_Session.GetIntValue("Etiquette", "Largeur", 0);
            m_Zoom = m_Session.GetIntValue("Etiquette", "Zoom", 0);
            m_Rotation = m_Session.GetIntValue("Etiquette", "Rotation", 0);
            // No default is passed here, so a missing key gives whatever the two-argument GetValue
            // returns.
            m_Printer = m_Session.GetValue("Etiquette", "Imprimante");
            m_DefaultQuantity = m_Session.GetValue("ETIQUETTE", "Nombre", "1");
            m_DefaultTitle = m_Session.GetValue("ETIQUETTE", "Titre");
            m_StartRef = m_Session.GetValue("ETIQUETTE", "Reference");
            // SHOES is checked after Serie so that any nonzero SHOES value overrides it: with
            // Serie 3 and SHOES 1, m_Serie ends as 1.
            m_Serie = m_Session.GetIntValue("OPTION", "Serie", 0);
            m_UseFamily = m_Session.GetBoolValue("OPTION", "FAMILLE", 1);
            if(m_Session.GetIntValue("OPTION", "SHOES", 0)!= 0)
            {
                m_Serie = 1;
            }
            m_UseSerialNumbers = m_Session.GetBoolValue("OPTION", "NUMERO_SERIE", 0);
            m_EAN_Header = m_Session.GetValue("OPTION", "EAN", "37008395");
            return 0;
        }

        public static void Save()
        {
            m_Session.Save();
        }
        public static void Save(string PathName)
        {
            m_Session.Save(PathName);
        }
        /// <summary>
        /// The SetValue overloads write to the session only; call Save to keep them in the file and
        /// Open to refresh the static fields.
        /// </summary>
        public static void SetValue(string s, string k, string v)
        {
            m_Session.Set(s, k, v);
        }
        public static void SetValue(string s, string k, int v)
        {
            m_Session.Set(s, k, v);
        }
        public static void SetValue(string s, string k, bool v)
        {
            m_Session.Set(s, k, v);
        }
    }
}
