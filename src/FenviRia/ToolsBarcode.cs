/*
 * Tests characters against the Code 39 set of digits, capital letters and seven symbols, and holds
 * up to five lines of label text in CLabel4.
 */
using System;
using TelneRo;


namespace FenviRia
{
    public static class ToolsBarcode
    {
        /// <summary>
        /// Accepts exactly seven symbols: space, minus, dollar, percent, dot, slash and plus.
        /// </summary>
        public static bool CarOK(char car)
        {
            switch(car)
            {
                case ' ':
                    return true;
                case '-':
                    return true;
                case '$':
                    return true;
                case '%':
                    return true;
                case '.':
                    return true;
                case '/':
                    return true;
                case '+':
                    return true;
                default:
                    return false;
            }
        }

        public static bool CarNum(char car)
        {
            if(car < '0')
                return false;
            if(car > '9')
                return false;
            return true;
        }
    
        /// <summary>
        /// Lowercase letters fail here; FilterCode39 uppercases its input first so they still pass.
        /// </summary>
        public static bool CarAlpha(char car)
        {
            if(car >= 'A' && car <= 'Z')
                return true;
            return false;
        }

        /// <summary>
        /// Rejects the whole text rather than dropping bad characters: "ab-1" gives "AB-1" while
        /// "a_b" gives null. Empty input gives an empty string.
        /// </summary>
        public static string FilterCode39(string txt)
        {
            string tmp = "";
            txt = txt.ToUpper();
            foreach(char car in txt)
            {
                if(CarNum(car))
                {
                    tmp += car;
                    continue;
                }
                if(CarAlpha(car))
                {
                    tmp += car;
                    continue;
                }
                if(CarOK(car))
                {
                    tmp += car;
                    continue;
                }
                return null;
            }
            return tmp;
        }
    }
    public class CLabel4
    {
        public string line1;
        public string line2;
        public string line3;
        public string line4;
        public string line5;
        public int count=0;
        /// <summary>
        /// line5 may be omitted and is then null; count starts at 0.
        /// </summary>
        public CLabel4(string l1, string l2, string l3, string l4,string l5=null)
        {
            line1 = l1;
            line2 = l2;
            line3 = l3;
            line4 = l4;
            line5 = l5;
        }
    }

}
