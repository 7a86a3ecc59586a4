using System;
using System.IO;


namespace Fendatra
{
   /// <summary>
   /// Appends timestamped lines to a log file.
   /// </summary>
   public static class CLog 
   {
      private static int m_MaxLogCount= 2000;
      public static string FileName = ".\\TEMP\\log.txt";
      private static int m_LineCount = 0;

      /// <summary>
      /// Trace un message dans le fichier FileName
      /// </summary>
      /// <param name="txt"></param>
      public static void  Trace(string txt)
      {
         MyLog(txt, FileName, true);
      }


      /// <summary>
      /// Once Count passes m_MaxLogCount, copies the file to a numbered name and deletes it; errors
      /// are ignored.
      /// </summary>
      public static void MyBackup(string FileName, ref int Count, ref int FileNum)
      {
         if (Count++ > m_MaxLogCount)
         {
            Count = 0;
            FileNum++;
            string NewName = FileName;
            // With FileNum 2, "log.txt" becomes "log2.txt".
            NewName = NewName.Replace(".txt", FileNum.ToString() + ".txt");

            try
            {
               File.Copy(FileName, NewName, true);
            }
            catch
            {
            }

            try
            {
               File.Delete(FileName);
            }
            catch
            {
            }

         }
      }
      // Cree le fichier et son dossier s'ils n'existent pas et ecrit les commentaires
      public static void MyLog(string strLogMessage, string FileName,bool Day=false)
      {
         try
         {
            if (File.Exists(FileName) == false)
            {
               new FileInfo(FileName).Directory.Create();
               FileStream fileStream = File.Create(FileName);
               if (fileStream != null) fileStream.Close();
            }

            System.IO.StreamWriter stwLog = File.AppendText(FileName);
            if (stwLog != null)
            {
               string str = "";
               if(Day)
                  str+=System.DateTime.Now.ToShortDateString() + " ";

               str+=System.DateTime.Now.ToLongTimeString()+": "+ strLogMessage;
               str += "\r\n";

               stwLog.Write(str);

               stwLog.Flush();
               stwLog.Close();
               // After about 500 writes the file is renamed to _Old, replacing the previous _Old
               // file. The count is shared by all file names.
               if (m_LineCount++ > 500)
               {
                  string newname = FileName.Replace(".txt", "_Old.txt");
                  System.IO.File.Delete(newname);
                  System.IO.File.Move(FileName, newname);
                  m_LineCount = 0;
               }
            }
         }
         catch
         {
         }
      }

   }
}
