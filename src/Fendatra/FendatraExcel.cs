/*
 * Moves data between DataTables and .xls workbooks through the Jet OLE DB provider, which treats
 * each sheet as a SQL table. Exports build a connection string with ConnectExcel. They can drop
 * and recreate the target sheet, then send one INSERT per DataRow, with BuildArg turning the row
 * into SQL literals from a format string of one letter per column. Imports run SELECT * on a sheet
 * into the shared DataSet field and bind its first table to a BindingSource. Methods report
 * integer codes, 0 meaning success, and most failures leave their text in ErrorMsg.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

namespace Fendatra
{
    #region Excel

    public class FendatraExcel
    {
        /// <summary>
        /// Builds a Jet 4.0 connection string for an .xls file, with FileName placed unchanged
        /// between the fixed parts. HDR=Yes makes the provider read the first sheet row as column
        /// names.
        /// </summary>
        public string ConnectExcel(string FileName)
        {
            string strCon;
            strCon = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=";
            strCon += FileName;
            strCon += "; Extended Properties=\"Excel 8.0;HDR=Yes\";";
            return (strCon);
        }
        private DataSet objDataset = new DataSet();
        /// <summary>
        /// Set on failure by ResetExcel, UpdateExcel and BrowseImport, and never reset on success,
        /// so it can still hold the text of an earlier failure.
        /// </summary>
        private string m_ErrorMsg = "";
        public string ErrorMsg
        {
            get { return (m_ErrorMsg); }
            set { m_ErrorMsg = value; }
        }
        /// <summary>
        /// Unlike MyExcel.Import, objDataset is not cleared here. Repeated imports on one instance
        /// are filled into the same dataset. BrowseImport avoids this by using a fresh instance
        /// each time.
        /// </summary>
        public int Import(string FileName, string Table, BindingSource MySource)
        {
            string strCon;
            int retVal = 0;
            // The cursor goes back to the arrow after the try block, on both the success and the
            // failure path.
            Cursor.Current = Cursors.WaitCursor;
            strCon = ConnectExcel(FileName);
            OleDbConnection objConn = null;
            try
            {
                // Create new OleDbConnection object
                objConn = new OleDbConnection(strCon);

                // Open the Connection
                objConn.Open();

                // Create new OleDbCommand to return data from WorkSheet
                OleDbCommand objCmdSelect = new OleDbCommand("SELECT * FROM " + Table, objConn);

                // Create new OleDbDataAdapter 
                OleDbDataAdapter objAdapter = new OleDbDataAdapter();

                // Set the SelectCommand Property of the DataAdapter
                objAdapter.SelectCommand = objCmdSelect;
                // Fill with a DataSet and no table name loads into the adapter's default table,
                // and only Tables[0] is bound below.
                objAdapter.Fill(objDataset);

                // assigning to the view
                MySource.DataSource = objDataset.Tables[0];
                objConn.Close();
            }
            catch
            {
                // Any failure, whether at Open, in the SELECT or in the binding, yields 1, and the
                // exception text is not kept in ErrorMsg.
                retVal = 1;
                if (objConn != null) objConn.Close();
            }

            Cursor.Current = Cursors.Arrow;

            return (retVal);
        }
        /// <summary>
        /// True by default, so 'f' values use a dot as decimal separator and are written unquoted.
        /// UseSeparatorComa switches this for the rest of the instance's life, and no method
        /// switches it back.
        /// </summary>
        private bool m_UseSeparatorDot = true;
        public void UseSeparatorComa()
        {
            m_UseSeparatorDot = false;
        }
        /// <summary>
        /// Renders one cell as a SQL literal for the INSERT values list, chosen by the letter Type:
        /// i integer, s quoted text, S quoted text on one line, f number, d quoted date. Single
        /// quotes inside text are doubled, so l'eau becomes 'l''eau'.
        /// </summary>
        private string SafeReadAll(object MyObj, char Type)
        {
            string retVal = "";
            int vInt = 0;
            double vReal = 0;
            // A null value only comes from BuildArg, for format letters past the last table
            // column. It yields 0.0 for 'f', 0 for 'i', empty quoted text for 's' and 'S', and the
            // quoted date 01/01/2000 for 'd'. Any other letter gives empty text, with no message.
            if (MyObj == null)
            {
                switch (Type)
                {
                    case 'f':
                        retVal = "0.0";
                        break;
                    case 'i':
                        retVal = "0";
                        break;
                    case 'S':
                    case 's':
                        retVal = "''";
                        break;
                    case 'd':
                        retVal = "'01/01/2000'";
                        break;
                }
                return (retVal);
            }
            switch (Type)
            {
                case 'i':
                    vInt = SafeRead.Int(MyObj);
                    retVal = vInt.ToString();
                    break;
                case 'S':
                    retVal = "'" + SafeRead.String(MyObj).Replace("'", "''") + "'";
                    // Only the CRLF pair becomes a tab, so a lone \n or \r stays in the text.
                    retVal = retVal.Replace("\r\n", "\t");
                    break;
                case 's':
                    retVal = "'" + SafeRead.String(MyObj).Replace("'", "''") + "'";
                    break;
                case 'f':
                    vReal = SafeRead.Double(MyObj);
                    // The format keeps at least three integer digits and two decimals. For
                    // example, 3.5 gives "003.50", or "003,50" under a comma culture before the
                    // replacement below. A kept comma is quoted, so it does not split the values.
                    retVal = vReal.ToString("#000.00");
                    if (m_UseSeparatorDot)
                    {
                        retVal = retVal.Replace(',', '.');
                    }
                    else
                    {
                        retVal = "'" + retVal + "'";
                    }
                    break;
                case 'd':
                    // Date text comes from Tools.DateSharpToSQL2, whereas MyExcel uses
                    // Tools.DateSharpToSQL.
                    retVal = "'" + Tools.DateSharpToSQL2(SafeRead.DateTime(MyObj)) + "'";
                    break;
                default:
                    // An unknown letter shows a message and adds empty text, which leaves an empty
                    // slot between the commas of the values list.
                    Local.MsgBox("Format de conversion Excel inconnu : " + Type);
                    break;

            }
            return (retVal);
        }

        /// <summary>
        /// Opens the connection, drops and recreates the sheet table, then closes the connection.
        /// It returns 0 on success, 1 when Open fails and 2 when CREATE fails, with the message in
        /// ErrorMsg; on 2 the CREATE statement is appended to the message.
        /// </summary>
        private int ResetExcel(OleDbConnection objConn, string sDrop, string sCreate)
        {
            int e = 0;
            try
            {
                objConn.Open();
            }
            catch (Exception err)
            {
                e = 1;
                ErrorMsg = err.Message;
            }
            if (e > 0)
            {
                return e;
            }
            // A failing DROP, as when the table does not exist yet, is ignored so the CREATE still
            // runs.
            try
            {
                OleDbCommand objCmd = new OleDbCommand(sDrop, objConn);
                objCmd.ExecuteNonQuery();
            }
            catch
            {
            }
            try
            {
                OleDbCommand objCmd = new OleDbCommand(sCreate, objConn);
                objCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                e = 2;
                ErrorMsg = err.Message + "\r\n" + sCreate;
            }
            objConn.Close();
            Cursor.Current = Cursors.Arrow;
            return e;
        }

        /// <summary>
        /// Inserts each row of LocalTable as sInsert plus BuildArg's values, reusing one command
        /// and changing only its text. It returns 0 when every row is written and 1 if Open fails.
        /// An insert that does not affect exactly one row stops the loop with 2, and an exception
        /// returns 3 after showing the row index and the failing statement. Rows inserted before a
        /// failure are not removed.
        /// </summary>
        private int UpdateExcel(OleDbConnection objConn, string sInsert, string sFormat, DataTable LocalTable)
        {
            int retVal = 0;
            try
            {
                objConn.Open();
            }
            catch
            {
                retVal = 1;
            }
            if (retVal > 0)
            {
                return retVal;
            }
            // x and s are declared outside the try so the catch can report which row and statement
            // failed.
            int x = 0;
            string s = "";
            try
            {
                OleDbCommand objCmdInsert = new OleDbCommand(sInsert, objConn);
                int nbrows = LocalTable.Rows.Count;
                // nbcols goes to BuildArg, which fills format letters beyond the table's columns
                // with default values instead of reading past ItemArray.
                int nbcols = LocalTable.Columns.Count;
                for (x = 0; x < nbrows; x++)
                {
                    DataRow MyRow = LocalTable.Rows[x];
                    string arg = this.BuildArg(MyRow, sFormat, nbcols);
                    s = sInsert + arg;
                    objCmdInsert.CommandText = s;
                    int ret = objCmdInsert.ExecuteNonQuery();
                    if (ret != 1)
                    {
                        retVal = 2;
                        break;
                    }
                }
                // The cursor is reset here only; the catch path closes the connection but leaves
                // the cursor as it is.
                objConn.Close();
                Cursor.Current = Cursors.Arrow;
            }
            catch (Exception err)
            {
                objConn.Close();
                retVal = 3;
                ErrorMsg = err.Message;
                Local.MsgBox("Ligne " + x + "\n" + ErrorMsg + "\r\n" + s);
            }
            return retVal;
        }
        /// <summary>
        /// Joins one literal per letter of Format, separated by commas, and closes the VALUES list
        /// with ");". For example, Format "sif" on the row ("a", 2, 3.5) gives 'a',2,003.50); with
        /// the dot separator. Letters past count get defaults, and columns past Format.Length are
        /// left out.
        /// </summary>
        private string BuildArg(DataRow MyRow, string Format, int count)
        {
            string retVal = "";
            int nbValues = Format.Length;
            int i = 0;
            try
            {
                for (i = 0; i < nbValues; i++)
                {
                    if (i >= count)
                    {
                        retVal += SafeReadAll(null, Format[i]);//always null values
                    }
                    else
                    {
                        retVal += SafeReadAll(MyRow.ItemArray[i], Format[i]);
                    }
                    if (i < nbValues - 1)
                    {
                        retVal += ",";
                    }
                }
                retVal += ");";
            }
            catch
            {
                // After an exception the message names the column index, and the returned text is
                // the part built so far, without the closing ");".
                Local.MsgBox("Erreur sur la colonne: " + i + " valeur : " + MyRow.ItemArray[i]);
            }
            return (retVal);
        }
        /// <summary>
        /// Runs the drop, create and inserts on one open connection in a single call. It keeps
        /// nothing in ErrorMsg and returns 1 both when Open fails and for any exception in CREATE
        /// or an insert, and 2 when an insert does not affect exactly one row. A failed CREATE
        /// skips every insert.
        /// </summary>
        public int UpdateExcel2(OleDbConnection objConn, string sDrop, string sCreate, string sInsert, string sFormat, DataTable LocalTable)
        {
            int retVal = 0;
            // Keeps the last values list built so the catch message shows the statement that
            // failed.
            string s = "";
            try
            {
                objConn.Open();
            }
            catch
            {
                retVal = 1;
            }
            if (retVal > 0)
            {
                return retVal;
            }
            try
            {
                OleDbCommand objCmd = new OleDbCommand(sDrop, objConn);
                objCmd.ExecuteNonQuery();
            }
            catch
            {
            }
            try
            {
                OleDbCommand objCmd = new OleDbCommand(sCreate, objConn);
                objCmd.ExecuteNonQuery();
                OleDbCommand objCmdInsert = new OleDbCommand(sInsert, objConn);
                int nbrows = LocalTable.Rows.Count;
                int nbcols = LocalTable.Columns.Count;
                for (int x = 0; x < nbrows; x++)
                {
                    DataRow MyRow = LocalTable.Rows[x];
                    s = this.BuildArg(MyRow, sFormat, nbcols);
                    objCmdInsert.CommandText = sInsert + s;
                    int ret = objCmdInsert.ExecuteNonQuery();
                    if (ret != 1)
                    {
                        retVal = 2;
                        break;
                    }
                }
                objConn.Close();
                Cursor.Current = Cursors.Arrow;
            }
            catch (Exception err)
            {
                objConn.Close();
                Local.MsgBox(sInsert + s + "\n" + err.Message);
                retVal = 1;
            }
            return retVal;
        }
        /// <summary>
        /// Writes a stock table to the sheet t_stock. The format ssiissfi pairs letter by letter
        /// with the INSERT column list, so MyTable's columns must come in that order: text, text,
        /// int, int, text, text, float, int.
        /// </summary>
        public int ExportStock(string FileName, System.Data.DataTable MyTable)
        {
            string co = ConnectExcel(FileName);
            OleDbConnection objConn = new OleDbConnection(co);
            string sCreate = "CREATE TABLE t_stock";
            string sInsert = "INSERT INTO t_stock";
            string sDrop = "DROP TABLE t_stock";
            string sFormat = "";
            sCreate += " (reference char(64), description char(64),  mini int, delai int, fournisseur char(64), emplacement char(64), prix float, quantite int)";
            sInsert += " (reference, description,  mini, delai, fournisseur, emplacement, prix, quantite) values (";
            sFormat = "ssiissfi";

            return (UpdateExcel2(objConn, sDrop, sCreate, sInsert, sFormat, MyTable));
        }

        /// <summary>
        /// Shows a message and returns 0 without writing to FileName.
        /// </summary>
        public int ExportSocietesCSV(string FileName, string TableName, System.Data.DataTable MyTable)
        {
            Local.MsgBox("Pas disponible dans cette version (5)");
            return 0;
        }
        /// <summary>
        /// Shows a message and returns 0 without writing to FileName.
        /// </summary>
        public int ExportContacts(string FileName, string TableName, System.Data.DataTable MyTable)
        {
            Local.MsgBox("Pas disponible dans cette version (6)");
            return 0;
        }
        /// <summary>
        /// When Reset is true, ResetExcel first recreates the table and any failure is shown from
        /// ErrorMsg. The inserts run afterwards in every case, and only UpdateExcel's code is
        /// returned.
        /// </summary>
        public int ExportTable(string FileName, string sCreate, string sInsert, string sDrop, string sFormat, System.Data.DataTable MyTable, bool Reset)
        {
            string co = ConnectExcel(FileName);
            OleDbConnection objConn = new OleDbConnection(co);

            int retVal = 0;
            if (Reset)
            {
                retVal = ResetExcel(objConn, sDrop, sCreate);
            }
            if (retVal != 0)
            {
                MessageBox.Show(ErrorMsg);
            }

            retVal = UpdateExcel(objConn, sInsert, sFormat, MyTable);
            return (retVal);
        }
        /// <summary>
        /// Returns 1 when the dialog is cancelled or the chosen file does not exist. InitialPath
        /// receives the full file path only on success.
        /// </summary>
        public int Browse(OpenFileDialog MyOpenDialog, ref string InitialPath)
        {
            MyOpenDialog.InitialDirectory = InitialPath;
            MyOpenDialog.Filter = "fichier xls (*.xls)|*.xls";
            MyOpenDialog.FilterIndex = 1;
            MyOpenDialog.RestoreDirectory = true;
            DialogResult MyD = MyOpenDialog.ShowDialog();
            string s = MyOpenDialog.FileName;
            // File.Exists also turns down a typed name that does not match an existing file.
            if (MyD != DialogResult.OK || !System.IO.File.Exists(s))
            {
                return (1);
            }
            InitialPath = s;
            return (0);
        }
        /// <summary>
        /// Returns 1 when the dialog is cancelled, which leaves InitialPath empty because FileName
        /// is cleared first.
        /// </summary>
        public int Browse(SaveFileDialog MyOpenDialog, ref string InitialPath)
        {
            MyOpenDialog.InitialDirectory = InitialPath;
            MyOpenDialog.Filter = "fichier xls (*.xls)|*.xls";
            MyOpenDialog.FilterIndex = 1;
            MyOpenDialog.RestoreDirectory = true;
            MyOpenDialog.FileName = "";
            DialogResult MyD = MyOpenDialog.ShowDialog();
            InitialPath = MyOpenDialog.FileName;
            return (MyD == DialogResult.OK ? 0 : 1);
        }
        /// <summary>
        /// Works like the SaveFileDialog Browse but with a .csv filter; on cancel InitialPath
        /// becomes empty and 1 is returned.
        /// </summary>
        public int BrowseCSV(SaveFileDialog MyOpenDialog, ref string InitialPath)
        {
            MyOpenDialog.InitialDirectory = InitialPath;
            MyOpenDialog.Filter = "fichier csv (*.csv)|*.csv";
            MyOpenDialog.FilterIndex = 1;
            MyOpenDialog.RestoreDirectory = true;
            MyOpenDialog.FileName = "";
            DialogResult MyD = MyOpenDialog.ShowDialog();
            InitialPath = MyOpenDialog.FileName;
            return (MyD == DialogResult.OK ? 0 : 1);
        }

        /// <summary>
        /// Lets the user pick an .xls file, starting from the current folder, and loads its sheet
        /// feuil1 into Source1. A fresh FendatraExcel does the browse and import, so this
        /// instance's dataset is untouched. Failure text goes into this instance's ErrorMsg, with
        /// code 1 when no file is chosen and 2 when the import fails.
        /// </summary>
        public int BrowseImport(OpenFileDialog Dialog, BindingSource Source1)
        {
            FendatraExcel xe = new FendatraExcel();
            string p = @".\";
            if (xe.Browse(Dialog, ref p) != 0)
            {
                ErrorMsg = "Le fichier " + p + " n'est pas accessible";
                return 1;
            }
            // "[feuil1$]" is Jet's syntax for the whole worksheet named feuil1, and the brackets
            // are needed because of the $.
            if (xe.Import(p, "[feuil1$]", Source1) != 0)
            {
                ErrorMsg = "Impossible d'importer la feuille 'feuil1' du fichier " + p;
                return 2;
            }
            return 0;
        }
    }
    #endregion




}
