/*
 * Keeps single values in small text files, one value per file at the given path. Get reads the
 * first line, Set rewrites the file with one line, and the typed helpers convert on top of these
 * two. Increment and Add read and then write back in two separate steps.
 */
using System;
using System.IO;

namespace Fendatra
{
   public static class Persistant
   {
      public static string m_ErrorMsg = "";

      public static string Get(string FileName)
      {
         string str=null;


         if (File.Exists(FileName) == false)
               return str;

         StreamReader sr = new StreamReader(FileName);
         str = sr.ReadLine();
         sr.Close();

         return str;
      }

      public static bool  GetBool(string FileName)
      {
         string str = Get(FileName);
         if (str == null) return false;
         // Any text containing "1" counts as true, so "10" or "0.1" read as true and "0" as false.
         if (str.Contains("true"))return true;
         if (str.Contains("TRUE"))return true;
         if (str.Contains("1")) return true;
         return false;

      }

      /// <summary>
      /// A missing file yields null, which Convert.ToInt32 turns into 0, while text that does not
      /// parse gives -1.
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


      /// <summary>
      /// Returns 0 on success and 2 on any exception, with its message kept in m_ErrorMsg.
      /// </summary>
      public static int Set(string FileName, string Val)
      {
         int Status = 1;
         try
         {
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
      /// Adds 1 to the value kept in FileName and returns the new value.
      /// </summary>
      public static int Increment(string FileName)
      {
         // A missing file gives 1 and unparsable text gives 0, from GetInt's 0 and -1.
         int i = GetInt(FileName) + 1;
         Set(FileName, i.ToString());
         return i;
      }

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
