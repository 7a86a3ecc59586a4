/*
 * Helpers for a WinForms DataGridView: reading the selected row, copying and pasting tab-separated
 * clipboard text, copying a grid into another grid or a DataTable, searching a column, and writing
 * rows as semicolon-separated text. The selection readers go through DGV_GetSelectedRow, which
 * takes the first selected row, and both paste entry points go through DGV_Paste. The two CSV
 * writers format each cell by its runtime type. ExportCSV instead uses the default text built by
 * MakeLineCSV and gathers lines that fail to write into the static m_ErrorReport.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace Fendatra
{
   public static class DGV 
   {
      /// <summary>
      /// Replaces the grid's whole alternating-row style with one that sets only the background, so
      /// other settings held by that style are dropped.
      /// </summary>
      public static void  ChangeColor(DataGridView DGV, Color RGB)
      {
         DataGridViewCellStyle Style = new DataGridViewCellStyle();
         Style.BackColor = RGB;
         DGV.AlternatingRowsDefaultCellStyle = Style;
      }

      public static void ChangeColor(DataGridView DGV, int R, int G, int B)
      {
         // Each component is cut to its low 8 bits, so 300 becomes 44 and -1 becomes 255.
         Color RGB = Color.FromArgb((byte)R, (byte)G, (byte)B);
         ChangeColor( DGV,  RGB);
      }

      /// <summary>
      /// Returns the first entry of SelectedRows, or null when no whole row is selected; selected
      /// cells alone do not count.
      /// </summary>
      public static DataGridViewRow DGV_GetSelectedRow(DataGridView DGV)
      {
         DataGridViewSelectedRowCollection Collection = DGV.SelectedRows;
         if (Collection == null)
            return null;
         if (Collection.Count == 0)
            return null;
         return Collection[0];

      }
      /// <summary>
      /// Returns how many rows were selected when the call began, not a count checked after
      /// removal. The new-row placeholder is never removed.
      /// </summary>
      public static int DGV_DeleteSelectedRows(DataGridView DGV)
      {
         DataGridViewSelectedRowCollection Collection = DGV.SelectedRows;
         if (Collection == null)
            return 0;
         int nb = Collection.Count;
         for(int i=0; i<nb; i++)
         {
            DataGridViewRow Row = Collection[i];
            if (!Row.IsNewRow)
               DGV.Rows.Remove(Row);
         }
         return nb;
      }


      public static object DGV_GetSelectedObject(DataGridView Grid,int Index)
      {
         DataGridViewRow Row = DGV_GetSelectedRow(Grid);
         if (Row == null) return null;
         DataGridViewCell Cell = Row.Cells[Index];
         if (Cell == null) return null;
         return Cell.Value;
      }

      /// <summary>
      /// An int is reinterpreted as uint, so -1 comes back as 4294967295. No selection, a null
      /// value or any other type gives 0, the same as a stored zero.
      /// </summary>
      public static uint DGV_GetSelectedValue(DataGridView Grid, int Index)
      {
         DataGridViewRow Row = DGV_GetSelectedRow(Grid);
         if (Row == null) return 0;
         DataGridViewCell Cell = Row.Cells[Index];
         if (Cell == null) return 0;
         if (Cell.Value is int)
            return (uint)(int)Cell.Value;
         if (Cell.Value is uint)
            return (uint)Cell.Value;
         return 0;
      }

      public static uint DGV_GetSelectedValue(DataGridView Grid)
      {
         return DGV_GetSelectedValue(Grid,0);
      }

      /// <summary>
      /// Reads only the first column, and gives null when that value is not a string.
      /// </summary>
      public static string DGV_GetSelectedReference(DataGridView Grid)
      {
         DataGridViewRow Row = DGV_GetSelectedRow(Grid);
         if (Row == null) return null;
         DataGridViewCell Cell = Row.Cells[0];
         if (Cell == null) return null;
         if (Cell.Value is string)
            return (string)Cell.Value;
         return null;
      }

      public static void  DGV_CellCopy(DataGridViewCell MyCell, string Val)
      {
         // Trims carriage returns from both ends, as left by splitting CRLF clipboard text on
         // '\n': "abc\r" becomes "abc".
         Val = Val.Trim(new char[] { '\r'});
         MyCell.Value = Val;
      }

      /**
       * Copie les cellules selectionnees dans le presse papier
       * */
      public static int DGV_Copy(DataGridView DGV)
      {
         // GetClipboardContent gives null when there is nothing to copy, and then the clipboard is
         // left as it was.
         DataObject dataObj = DGV.GetClipboardContent();
      if (dataObj == null) return 0;
         Clipboard.SetDataObject(dataObj);


         string txt = Clipboard.GetText();
         string[] lines = txt.Split('\n');

         // Counts the pieces after splitting on '\n', so text ending in a newline counts one
         // extra: "a\r\nb\r\n" gives 3.
         return lines.Length;
      }
      /**
       * Colles les cellules du presse papier dans la position de la cellules selectionnee (sauf firstrow==TRUE)
       * **/
      public static int DGV_Paste(DataGridView DGV,int row,int col,bool UseFirstRow)
      {
         string txt = Clipboard.GetText();
         if (txt.Length == 0) return 0;

         string[] lines = txt.Split('\n');
         int i = lines.Length;
         DataGridViewRow drCurrentRow;
         int FirstRow = row;

         // Inserts one blank row per clipboard line at row, so pasted values go into new rows and
         // the existing ones move down.
         DGV.Rows.Insert(row, i);
         foreach (string dataLine in lines)
         {
      // Evite la premiere ligne si Firstrow=false
            if ((UseFirstRow == true) || (row != FirstRow))       
            {
               // An empty line, such as the piece after the final newline, ends the paste.
               if (dataLine.Length == 0)
                  break;

               if (row >= DGV.RowCount)
               {
                  drCurrentRow = new DataGridViewRow();
                  DGV.Rows.Add(drCurrentRow);
               }

               string[] dataCells = dataLine.Split('\t');
               // Field 0 of each line is never pasted; fields from index 1 go into columns col,
               // col+1 and so on. For example, "x\t5\t6" at col 2 puts 5 in column 2 and 6 in
               // column 3. A line with fewer than two fields ends the paste.
               if (dataCells.Length < 2) break;

               for (int i2 = 0; i2 + 1 < (dataCells.GetLength(0)); i2++)
               {
                  if (col + i2 >= DGV.ColumnCount) break;
                  DataGridViewCell MyCell = DGV[col + i2, row];

                  if (dataCells.Length > 1)
                     DGV_CellCopy(MyCell, dataCells[i2 + 1]);
               }
            }
            // row also moves on for a skipped first line, which leaves its inserted row blank.
            row++;
         }
         // The clipboard is emptied after a paste, so pasting again finds no text.
         Clipboard.Clear();
         // Returns the number of clipboard lines, counting skipped and empty ones, not the number
         // of rows filled.
         return i;
      }

      /// <summary>
      /// Colle le presse papier dans le tableau (sauf premiere ligne)
      /// </summary>
      /// <param name="DGV"></param>
      /// <returns></returns>
      public static int DGV_PasteSel(DataGridView DGV)
      {
         // Needs a current cell; pasting starts there and skips the first clipboard line.
         int row = DGV.CurrentCell.RowIndex;
         int col = DGV.CurrentCell.ColumnIndex;
         return DGV_Paste( DGV,  row,col,false); 
      }
      public static int DGV_PasteAll(DataGridView DGV)
      {
         return DGV_Paste(DGV, 0,0, true);
      }

      /// <summary>
      /// Dest is expected to be empty: Source's columns and rows are appended, and then cells are
      /// filled by index starting at 0.
      /// </summary>
      public static int DGV_CopyAll(DataGridView Source, DataGridView Dest)
      {
         // Creation des colonnes
         for (int i = 0; i < Source.Columns.Count; i++)
         {
            Dest.Columns.Add(Source.Columns[i].Name, Source.Columns[i].HeaderText);
         }

         // Creation des lignes
         for (int i = 0; i < Source.Rows.Count; i++)
         {
            DataGridViewRow Row = new DataGridViewRow();
            Dest.Rows.Add(Row);
         }

 
         /* Remplissage des cellules */
         for (int i = 0; i < Source.Rows.Count; i++)
         {
            DataGridViewRow Row = Source.Rows[i];
            for (int j = 0; j < Row.Cells.Count; j++)
            {
               DataGridViewCell Cell = Row.Cells[j];
               // Cloning keeps the source cell's type and style, so a check box or combo cell
               // stays one in Dest.
               Dest.Rows[i].Cells[j]=(DataGridViewCell) Cell.Clone();
               Dest.Rows[i].Cells[j].Value = Cell.Value;
            }
         }
         return Source.Rows.Count;
      }

      public static int DGV_CopyAll(DataGridView Source, DataTable Dest)
      {
         for (int i = 0; i < Source.Columns.Count; i++)
         {
            // Columns are added by name only, and DataTable rejects a name that Dest already has.
            Dest.Columns.Add(Source.Columns[i].Name);
         }

         // Creation des lignes
         for (int i = 0; i < Source.Rows.Count; i++)
         {
            DataGridViewRow Row = new DataGridViewRow();
            Dest.Rows.Add(Row);
         }

 
         /* Remplissage des cellules */
         for (int i = 0; i < Source.Rows.Count; i++)
         {
            DataGridViewRow Row = Source.Rows[i];
            DataRow DestRow=Dest.Rows[i];
            for (int j = 0; j < Row.Cells.Count; j++)
            {
               DataGridViewCell Cell = Row.Cells[j];
               DestRow[j] = Cell.Value;
            }
         }
         return Source.Rows.Count;
      }

      /// <summary>
      /// Returns the index of the first row whose cell in Column contains keyword, or -1. An empty
      /// keyword matches the first row, since IndexOf of empty text is 0.
      /// </summary>
      public static int DGV_FindText(DataGridView Source, string keyword, int Column)
      {
         int n = -1;

         foreach (DataGridViewRow row in Source.Rows)
         {
            // Skips the new-row placeholder; a null cell value reads as empty text. The match is
            // case-sensitive and culture-aware.
            if (row.Index != Source.NewRowIndex && Convert.ToString(row.Cells[Column].Value).IndexOf(keyword) > -1)
            {
               n = row.Index;
               break;
            }
         }
         return n;
      }


      /// <summary>
      /// Puts str on the first line, then each string value in column index 4 on its own line;
      /// other values are skipped. The grid needs at least five columns.
      /// </summary>
      public static int DGV_CopyToClip(string str, DataGridView DGV)
      {
         Clipboard.Clear();

         str += "\n";

         int n = DGV.Rows.Count;
         for (int i = 0; i < n; i++)
         {
            DataGridViewCell MyCell = DGV.Rows[i].Cells[4];
            if (MyCell != null)
            {
               if (MyCell.Value is string)
               {
                  str += ((string)MyCell.Value);
                  str += ("\n");
               }
            }
         }
         Clipboard.SetText(str);

         return 0;
      }


      /// <summary>
      /// Each cell is followed by ';', so every row ends with one. Cells are formatted by type in
      /// the current culture: a double 3.14159 gives "03.14", or "03,14" under a comma culture. A
      /// null value or any other type leaves the field empty.
      /// </summary>
      public static int DGV_CopyToCSV(string FileName, DataGridView DGV)
      {
         System.IO.StreamWriter writer = null;

         try {

            writer = new System.IO.StreamWriter(FileName,false,System.Text.Encoding.UTF8);

            for (int i = 0; i < DGV.Rows.Count; i++)
         {
                  string str = "";
                  DataGridViewRow Row = DGV.Rows[i];
                  for (int j=0; j<Row.Cells.Count;j++)
                  {
                     object val =Row.Cells[j].Value;

                     if (val is int)
                        str += ((int)val).ToString();
                     if (val is uint)
                        str += ((uint)val).ToString();
                     if (val is double)
                        str += ((double)val).ToString("00.00");
                     if (val is decimal)
                        str += ((double)(decimal)val).ToString("00.00");
                     if (val is DateTime)
                     {
                        DateTime date = (DateTime)val;
                        str += date.ToShortDateString();
                     }
                     if (val is string)
                     {
                        str += ((string)val);
                     }
                     str += ";";


                  }
                  writer.WriteLine(str);

                }
            writer.Close();
         }
         catch
         {
            // Any failure returns 1, and a writer opened before the failure is closed.
            if (writer != null) writer.Close();
            return 1;
         }
         return 0;
      }

      #region CSV _________________________________________________

      public static int DGV_CopyToCSV2(string FileName, DataGridView DGV, bool Header)
      {
         System.IO.StreamWriter writer = null;

         try
         {
            // Same row format as DGV_CopyToCSV, with an optional first line of header texts, each
            // followed by ';'.
            writer = new System.IO.StreamWriter(FileName,false,System.Text.Encoding.UTF8);
            
            /* Ligne d entete optionnelles */
            if(Header)
            {
               string str = "";
               for (int j=0; j<DGV.Columns.Count;j++)
               {
                  string val = DGV.Columns[j].HeaderText;
                  str += val;
                  str += ";";
               }
               writer.WriteLine(str);
            }
               
            // Boucle sur les ligns
            for (int i = 0; i < DGV.Rows.Count; i++)
            {
               string str = "";
               DataGridViewRow Row = DGV.Rows[i];
               for (int j=0; j<Row.Cells.Count;j++)
               {
                  object val =Row.Cells[j].Value;

                  if (val is int)
                     str += ((int)val).ToString();
                  if (val is uint)
                     str += ((uint)val).ToString();
                  if (val is double)
                     str += ((double)val).ToString("00.00");
                  if (val is decimal)
                     str += ((double)(decimal)val).ToString("00.00");
                  if (val is DateTime)
                  {
                     DateTime date = (DateTime)val;
                     str += date.ToShortDateString();
                  }
                  if (val is string)
                  {
                     str += ((string)val);
                  }
                  str += ";";


               }
               writer.WriteLine(str);

            }
            writer.Close();
         }
         catch
         {
            if (writer != null) writer.Close();
            return 1;
         }
         return 0;
      }

      /// <summary>
      /// Creer une ligne CSV avec les valeurs de la ligne DataGrid
      /// </summary>
      /// <param name="row"></param>
      /// <returns></returns>
      public static string MakeLineCSV(DataGridViewRow row)
      {
         // Uses each value's default text through string concatenation, with null as empty, so
         // numbers and dates are not formatted as they are in DGV_CopyToCSV.
         string str = "";
            for (int j=0; j<row.Cells.Count;j++)
            {
               str += row.Cells[j].Value;
               str += ";";
            }
         return str;
      }

      public static void ExportCSV(string FileName, DataGridView DataGrid,bool Mute=false)
      {
         // The error report restarts on every call.
         m_ErrorReport = "Liste des 100 première erreurs";
         System.IO.StreamWriter writer;
         writer = new System.IO.StreamWriter(FileName,false,System.Text.Encoding.UTF8);
         if (writer==null) return;

         int rows = DataGrid.Rows.Count;
         // When any row is selected, only the selected rows are written; otherwise all rows are.
         bool Selected = (DataGrid.SelectedRows.Count != 0);

         // Entete
         for (int i = 0; i < DataGrid.Columns.Count; i++)
         {
            writer.Write(DataGrid.Columns[i].HeaderText + ";");
         }
         writer.WriteLine("");

         int n = 0;
         int err = 0;
         // Les lignes
         for (int i = 0; i < rows; i++)
         {
            if (!Selected || DataGrid.Rows[i].Selected)
            {
               string strline = MakeLineCSV(DataGrid.Rows[i]);

               try
               {
                  writer.WriteLine(strline);
                  n++;
               }
               catch (Exception)
               {
                  err++;
                  m_ErrorReport += strline + "\r\n";
               }

            }
         }

         writer.Close();

         string msg = "Enregistré " + n.ToString() + " lignes dans le fichier " + FileName;
         // Mute hides only the count message; errors are still shown.
         if (Mute==false)
            MessageBox.Show(msg);

         if (err != 0)
         {
            MessageBox.Show(err.ToString() + "  ligne(s) en erreur");
            MessageBox.Show(m_ErrorReport);
         }
      }

      /// <summary>
      /// Shared by every ExportCSV call; holds the lines that failed to write in the latest call.
      /// </summary>
      static string m_ErrorReport = "";
      #endregion
   }
}
