/*
 * Keeps single values in one-line text files named relative to m_Directory, creating that folder
 * when a read finds no file or before a write. Get returns null for a missing file and empty text
 * for one it cannot read. Set rewrites the file and reports a status, and the typed helpers and
 * Add build on those two.
 */
using System;
using System.IO;

namespace Fendatra
{
   public static class Persistant2
   {
      public static string m_ErrorMsg = "";
      public static string m_Directory = ".\\TEMP";
      public static string Get(string FileName)
      {
         // Names are joined with a backslash, so "count.txt" becomes ".\TEMP\count.txt" under the
         // default folder.
         FileName = m_Directory+"\\"+FileName;

         string str=null;

         try
         {
            if (File.Exists(FileName) == false)
            {
               if (Directory.Exists(m_Directory) == false)
               {
                  Directory.CreateDirectory(m_Directory);
               }
               return str;
            }

            StreamReader sr = new StreamReader(FileName);
            str = sr.ReadLine();
            sr.Close();
         }
         catch
         {
            // A file that cannot be read gives empty text, which GetInt and Add take as a value
            // that does not parse, not as a missing file.
            str = "";
         }
         return str;
      }

      public static bool  GetBool(string FileName)
      {
         string str = Get(FileName);
         if (str == null) return false;
         if (str.Contains("true"))return true;
         if (str.Contains("TRUE"))return true;
         if (str.Contains("1")) return true;
         return false;

      }

      /// <summary>
      /// A missing file gives null, which converts to 0; an unreadable file or unparsable text
      /// gives -1.
      /// </summary>
      public static int GetInt(string FileName)
      {
         string str = Get(FileName);
         int i=0;

         try
         {
            i=Convert.ToInt32(str);
         }
         catch
         {
            i = -1;
         }

         return i;
      }


      public static int Set(string FileName, string Val)
      {
         int Status = 1;
         try
         {
            if (Directory.Exists(m_Directory) == false)
               Directory.CreateDirectory(m_Directory);
            FileName = m_Directory + "\\" + FileName;
            File.Delete(FileName);
            StreamWriter sw = new StreamWriter(FileName);
            sw.WriteLine(Val);
            sw.Close();

            Status = 0;
         }
         catch (Exception ex)
         {
            m_ErrorMsg = ex.Message;
            Status = 2;
         }
         return Status;
      }


      public static int SetBool(string FileName, bool Val)
      {
         int Status=1;
         if(Val)
            Status = Set(FileName, "1");
         else
            Status = Set(FileName, "0");

         return Status;
      }

      /// <summary>
      /// Adds val to the stored number, writes it back and returns it. A missing file starts from
      /// 0, so the result is val, while empty or unparsable text returns 0 and leaves the file
      /// untouched. The status from Set is not checked.
      /// </summary>
      public static int Add(string FileName,int val)
      {
         int i=0;


         string str = Get(FileName);


         try
         {
            i=Convert.ToInt32(str);
            i+=val;
            Set(FileName, i.ToString());
         }
         catch
         {
            i = 0;
         }
         return i;



      }
   }
}
