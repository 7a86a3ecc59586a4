/*
 * Shows the standard open and save dialogs, each limited to one file type (xls, csv or html),
 * after pointing them at a start folder. Each method returns 0 when the user confirms and 1
 * otherwise. The chosen path stays in the dialog's FileName for the caller to read. The save
 * methods first pass any name already held by the dialog through ChangeExtension, so a name left
 * from an earlier open is offered again with the new type.
 */
using System.Windows.Forms;

namespace Fendatra
{
   public class Browse
   {
      public static int ExcelRead(OpenFileDialog MyOpenDialog, string InitialPath)
      {
         MyOpenDialog.InitialDirectory = InitialPath;
         MyOpenDialog.Filter = "fichier xls (*.xls)|*.xls";
         MyOpenDialog.FilterIndex = 1;
         // RestoreDirectory puts the process's current folder back after the dialog closes, so
         // relative paths used elsewhere keep resolving as before.
         MyOpenDialog.RestoreDirectory = true;

         // Cancel gives 1, and otherwise success means that FileName names an existing file.
         if (MyOpenDialog.ShowDialog() != DialogResult.OK)
            return 1;
         string temp = MyOpenDialog.FileName;
         if (System.IO.File.Exists(temp) == false)
            return 1;
         return 0;
      }
      /// <summary>
      /// Replaces each .txt, .xls or .csv found anywhere in the text, not only at its end:
      /// "rep.csv" with ".xls" gives "rep.xls", and "a.txt.old" gives "a.xls.old". Other extensions
      /// pass through unchanged.
      /// </summary>
      static string ChangeExtension(string str, string ext)
      {
         str = str.Replace(".txt", ext);
         str = str.Replace(".xls", ext);
         str = str.Replace(".csv", ext);
         return str;
      }

      public static int ExcelWrite(SaveFileDialog MyOpenDialog, string InitialPath)
      {

         MyOpenDialog.FileName = ChangeExtension(MyOpenDialog.FileName, ".xls");

         MyOpenDialog.InitialDirectory = InitialPath;
         MyOpenDialog.Filter = "fichier xls (*.xls)|*.xls";
         MyOpenDialog.FilterIndex = 1;
         MyOpenDialog.RestoreDirectory = true;

         // Cancel gives 1.
         if (MyOpenDialog.ShowDialog() != DialogResult.OK)
            return 1;

         return 0;
      }
      public static int CSVWrite(SaveFileDialog MyOpenDialog, string InitialPath)
      {
         MyOpenDialog.FileName = ChangeExtension(MyOpenDialog.FileName, ".csv");


         MyOpenDialog.InitialDirectory = InitialPath;
         MyOpenDialog.Filter = "fichier csv (*.csv)|*.csv";
         MyOpenDialog.FilterIndex = 1;
         MyOpenDialog.RestoreDirectory = true;

         if (MyOpenDialog.ShowDialog() != DialogResult.OK)
            return 1;

         return 0;
      }
      /// <summary>
      /// Unlike ExcelRead, a confirmed dialog returns 0 without checking that the file exists.
      /// </summary>
      public static int CSVRead(OpenFileDialog MyOpenDialog, string InitialPath)
      {
         MyOpenDialog.InitialDirectory = InitialPath;
         MyOpenDialog.Filter = "fichier csv (*.csv)|*.csv";
         MyOpenDialog.FilterIndex = 1;
         MyOpenDialog.RestoreDirectory = true;

         // Cancel gives 1.
         DialogResult Result = MyOpenDialog.ShowDialog();
         if (Result != DialogResult.OK)
            return 1;
         return 0;
      }
      public static int HTMLWrite(SaveFileDialog MyOpenDialog, string InitialPath)
      {

         MyOpenDialog.FileName = ChangeExtension(MyOpenDialog.FileName, ".html");

         MyOpenDialog.InitialDirectory = InitialPath;
         MyOpenDialog.Filter = "fichier html (*.html)|*.html";
         MyOpenDialog.FilterIndex = 1;
         MyOpenDialog.RestoreDirectory = true;

         if (MyOpenDialog.ShowDialog() != DialogResult.OK)
            return 1;

         return 0;
      }
   }
}
