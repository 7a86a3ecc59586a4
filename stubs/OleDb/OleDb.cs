// Stand-in for the Jet OLE DB provider, compiled into Fendatra.dll only off Windows, where
// Mono's System.Data.OleDb is not implemented. It holds the members that FendatraExcel and
// MyExcel call and runs their statements on the .xls file that "Data Source=" names, through
// NPOI's HSSF: DROP TABLE, CREATE TABLE, INSERT INTO ... values, and SELECT * FROM [sheet$]
// with the first row as column names (HDR=Yes). Each change is saved to the file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private string m_FileName;
        internal HSSFWorkbook Book;

        public OleDbConnection(string ConnectionString)
        {
            m_FileName = Regex.Match(ConnectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
        }

        public void Open()
        {
            if (Book != null)
                throw new InvalidOperationException("The connection is already open.");
            if (!File.Exists(m_FileName))
            {
                Book = new HSSFWorkbook();
                return;
            }
            using (FileStream Stream = File.OpenRead(m_FileName))
                Book = new HSSFWorkbook(Stream);
        }

        public void Close()
        {
            Book = null;
        }

        internal void Save()
        {
            using (FileStream Stream = File.Create(m_FileName))
                Book.Write(Stream);
        }
    }

    public class OleDbCommand
    {
        public string CommandText;
        private OleDbConnection m_Connection;

        public OleDbCommand(string Text, OleDbConnection Connection)
        {
            CommandText = Text;
            m_Connection = Connection;
        }

        private Match Parse(string Pattern)
        {
            return Regex.Match(CommandText, @"^\s*" + Pattern + @"\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private ISheet GetSheet(string Name)
        {
            ISheet Sheet = m_Connection.Book.GetSheet(Name);
            if (Sheet == null)
                throw new InvalidOperationException("The table '" + Name + "' does not exist.");
            return Sheet;
        }

        /// <summary>
        /// The public OleDbCommand throws InvalidOperationException when its connection is not
        /// open. This stub checks nothing and fails later, on a null workbook.
        /// </summary>
        public int ExecuteNonQuery()
        {
            HSSFWorkbook Book = m_Connection.Book;
            int Count = 0;
            Match M = Parse(@"DROP\s+TABLE\s+\[?(\w+)\$?\]?");
            if (M.Success)
                Book.RemoveSheetAt(Book.GetSheetIndex(GetSheet(M.Groups[1].Value)));
            else if ((M = Parse(@"CREATE\s+TABLE\s+(\w+)\s*\((.*)\)")).Success)
            {
                if (Book.GetSheet(M.Groups[1].Value) != null)
                    throw new InvalidOperationException("The table '" + M.Groups[1].Value + "' already exists.");
                IRow Header = Book.CreateSheet(M.Groups[1].Value).CreateRow(0);
                string[] Columns = M.Groups[2].Value.Split(',');
                for (int i = 0; i < Columns.Length; i++)
                    Header.CreateCell(i).SetCellValue(Columns[i].Trim().Split(' ')[0]);
            }
            else if ((M = Parse(@"INSERT\s+INTO\s+(\w+)\s*\(([^)]*)\)\s*values\s*\((.*)\)")).Success)
            {
                ISheet Sheet = GetSheet(M.Groups[1].Value);
                string[] Columns = M.Groups[2].Value.Split(',');
                List<string> Values = SplitValues(M.Groups[3].Value);
                if (Values.Count != Columns.Length)
                    throw new InvalidOperationException("The number of values does not match the columns.");
                IRow Header = Sheet.GetRow(0);
                IRow Row = Sheet.CreateRow(Sheet.LastRowNum + 1);
                for (int i = 0; i < Columns.Length; i++)
                {
                    int Col = ColumnIndex(Header, Columns[i].Trim());
                    string Value = Values[i];
                    if (Value.StartsWith("'"))
                        Row.CreateCell(Col).SetCellValue(Value.Substring(1, Value.Length - 2).Replace("''", "'"));
                    else
                        Row.CreateCell(Col).SetCellValue(double.Parse(Value, CultureInfo.InvariantCulture));
                }
                Count = 1;
            }
            else
                throw new InvalidOperationException("Invalid SQL statement: " + CommandText);
            m_Connection.Save();
            return Count;
        }

        private static int ColumnIndex(IRow Header, string Name)
        {
            for (int i = 0; i < Header.LastCellNum; i++)
                if (string.Equals(Header.GetCell(i).StringCellValue, Name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new InvalidOperationException("Unknown column '" + Name + "'.");
        }

        /// <summary>
        /// Splits a values list at the commas outside quotes; each quoted value keeps its quotes.
        /// </summary>
        private static List<string> SplitValues(string Text)
        {
            List<string> Values = new List<string>();
            string Value = "";
            bool Quoted = false;
            foreach (char c in Text)
            {
                if (c == '\'')
                    Quoted = !Quoted;
                if (c == ',' && !Quoted)
                {
                    Values.Add(Value.Trim());
                    Value = "";
                }
                else
                    Value += c;
            }
            Values.Add(Value.Trim());
            return Values;
        }

        /// <summary>
        /// The sheet's rows under its first row; a column whose cells are all numbers is a
        /// column of doubles, any other a column of text.
        /// </summary>
        internal DataTable Select()
        {
            Match M = Parse(@"SELECT\s+\*\s+FROM\s+\[?(\w+)\$?\]?");
            if (!M.Success)
                throw new InvalidOperationException("Invalid SQL statement: " + CommandText);
            ISheet Sheet = GetSheet(M.Groups[1].Value);
            DataTable Table = new DataTable("Table");
            IRow Header = Sheet.GetRow(0);
            if (Header == null)
                return Table;
            for (int i = 0; i < Header.LastCellNum; i++)
            {
                bool Numbers = true;
                for (int r = 1; r <= Sheet.LastRowNum; r++)
                {
                    ICell Cell = Sheet.GetRow(r) == null ? null : Sheet.GetRow(r).GetCell(i);
                    if (Cell != null && Cell.CellType != CellType.Numeric && Cell.CellType != CellType.Blank)
                        Numbers = false;
                }
                Table.Columns.Add(Header.GetCell(i).ToString(), Numbers ? typeof(double) : typeof(string));
            }
            for (int r = 1; r <= Sheet.LastRowNum; r++)
            {
                DataRow Row = Table.NewRow();
                for (int i = 0; i < Table.Columns.Count && Sheet.GetRow(r) != null; i++)
                {
                    ICell Cell = Sheet.GetRow(r).GetCell(i);
                    if (Cell == null || Cell.CellType == CellType.Blank)
                        continue;
                    if (Table.Columns[i].DataType == typeof(double))
                        Row[i] = Cell.NumericCellValue;
                    else
                        Row[i] = Cell.ToString();
                }
                Table.Rows.Add(Row);
            }
            return Table;
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbCommand SelectCommand;

        /// <summary>
        /// With no SelectCommand, this stub fails on a null reference. The public adapter throws
        /// InvalidOperationException in that case.
        /// </summary>
        public int Fill(DataSet Set)
        {
            DataTable Table = SelectCommand.Select();
            Set.Merge(Table);
            return Table.Rows.Count;
        }
    }
}
