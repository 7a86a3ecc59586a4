/*
 * Loads an .xls worksheet into a BindingSource and writes DataTable rows back as a freshly
 * recreated sheet, through the Jet OLE DB provider. Import clears its DataSet before each fill, so
 * only the latest load stays in it. UpdateExcel drops and recreates the table, then sends one
 * INSERT per row, with BuildArg building the literals from a format string of one letter per
 * column. Results are integer codes, 0 meaning success.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

namespace Fendatra
{
    /// <summary>
    /// Excel Manipulation Interface Class
    /// </summary>
    public class MyExcel
    {
        /// <summary>
        /// Written only by ResetExcel, and private with no accessor, so callers see only return
        /// codes.
        /// </summary>
        private string ErrorMsg = "";
        private DataSet objDataset = new DataSet();

        public string m_label_CA;
        public string m_label_Effectif;
        public string m_label_Poste;
        public string ConnectExcel(string FileName)
        {
            string strCon;
            strCon = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=";
            strCon += FileName;
            strCon += "; Extended Properties=\"Excel 8.0;HDR=Yes\";";
            return (strCon);
        }
        public int Import(string FileName, string Table, BindingSource MySource)
        {
            string strCon;
            int retVal = 0;
            strCon = ConnectExcel(FileName);
            // Clearing first makes each Import replace what the previous call loaded instead of
            // adding to it.
            objDataset.Clear();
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
                objAdapter.Fill(objDataset);

                // assigning to the view
                MySource.DataSource = objDataset.Tables[0];
                objConn.Close();
            }
            catch
            {
                // Any failure returns 1, and no message is kept.
                retVal = 1;
                if (objConn != null) objConn.Close();
            }
            return (retVal);
        }


        /// <summary>
        /// Uses the same letters as the FendatraExcel version except 'f', which falls to the
        /// unknown-format message and gives an empty slot. There is no null branch, so every value
        /// goes straight to SafeRead. Dates are formatted through Tools.DateSharpToSQL.
        /// </summary>
        private string SafeReadAll(object MyObj, char Type)
        {
            string retVal = "";
            int vInt = 0;
            switch (Type)
            {
                case 'i':
                    vInt = SafeRead.Int(MyObj);
                    retVal = vInt.ToString();
                    break;
                case 'S':
                    retVal = "'" + SafeRead.String(MyObj).Replace("'", "''") + "'";
                    retVal = retVal.Replace("\r\n", "\t");
                    break;
                case 's':
                    retVal = "'" + SafeRead.String(MyObj).Replace("'", "''") + "'";
                    break;
                case 'd':
                    retVal = "'" + Tools.DateSharpToSQL(SafeRead.DateTime(MyObj)) + "'";
                    break;
                default:
                    Local.MsgBox("Format de conversion Excel inconnu : " + Type);
                    break;

            }
            return (retVal);
        }
        /// <summary>
        /// Takes no column count, so it reads ItemArray[i] for every format letter; UpdateExcel
        /// skips all rows when the table has fewer columns than the format has letters. For
        /// example, format "ssi" on the row ("a", "b", 4) gives 'a','b',4);.
        /// </summary>
        private string BuildArg(DataRow MyRow, string Format)
        {
            string retVal = "";
            int nbValues = Format.Length;
            int i = 0;
            for (i = 0; i < nbValues; i++)
            {
                retVal += SafeReadAll(MyRow.ItemArray[i], Format[i]);
                if (i < nbValues - 1)
                {
                    retVal += ",";
                }
            }

            retVal += ");";
            return (retVal);
        }
        public int UpdateExcel(OleDbConnection objConn, string sDrop, string sCreate, string sInsert, string sFormat, DataTable LocalTable)
        {
            int e = 0;
            try
            {
                objConn.Open();
            }
            catch
            {
                e = 1;
            }
            if (e > 0)
            {
                return e;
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
                // With too few columns a message is shown and nbrows becomes 0, so the table is
                // left recreated but empty and 0 is returned.
                if (nbcols < sFormat.Length)
                {
                    Local.MsgBox("Pas asssez de colonnes excel pour sauver les données", "Not enough Excel columns to save data");
                    nbrows = 0;
                }
                for (int x = 0; x < nbrows; x++)
                {
                    DataRow MyRow = LocalTable.Rows[x];
                    string arg = this.BuildArg(MyRow, sFormat);
                    objCmdInsert.CommandText = sInsert + arg;
                    int ret = objCmdInsert.ExecuteNonQuery();
                    // A statement that does not affect exactly one row stops the loop with 2, and
                    // rows already inserted remain.
                    if (ret != 1)
                    {
                        e = 2;
                        break;
                    }
                }
                objConn.Close();
                Cursor.Current = Cursors.Arrow;
            }
            catch (Exception err)
            {
                // Exceptions from CREATE or any insert close the connection, show the insert
                // prefix with the error and return 1, the same code as an Open failure.
                objConn.Close();
                Local.MsgBox(sInsert + "\n" + err.Message);
                e = 1;
            }
            return e;
        }
        /// <summary>
        /// Drops and recreates a sheet table without inserting anything. It returns 0 on success, 1
        /// when Open fails or 2 when CREATE fails, with the text in ErrorMsg.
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
                ErrorMsg = err.Message;
            }
            objConn.Close();
            Cursor.Current = Cursors.Arrow;
            return e;
        }

    }
}
