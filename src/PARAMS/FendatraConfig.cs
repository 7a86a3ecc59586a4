/*
 * Shows every parameter of one settings file in an editable grid and writes the edited rows back
 * on save. Init opens the file and SetEnglish picks the language; both must run before the form
 * loads, because Load builds the columns and fills the rows from the session. Cancel closes
 * without copying the grid back, so the file is left unchanged.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Fendatra;
using TelneRo;

namespace PARAMS
{
	public partial class FendatraConfig : Form
	{
        private CSession m_Session = new CSession();
        private bool m_English = false;

		public FendatraConfig()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Returns 1 when the file does not exist, 2 when Open2 fails, and 0 after putting the file
		/// name in the title bar.
		/// </summary>
		public int Init(string FileName)
		{
            if (File.Exists(FileName) == false)
                return 1; 
			int r = m_Session.Open2(FileName);
            if(r!=0)
                return 2;
            this.Text = FileName;
            return 0;
        }
        
		private void InitGrid()
		{
            ToolTip tt = FendatraDesign.MyToolTip();
            
            if(m_English)
			{
                buttonCancel.Text = "Cancel";
                buttonSave.Text = "Save and exit";
                tt.SetToolTip(buttonCancel, "Exit without saving changes");
                tt.SetToolTip(buttonSave, "Save and exit. Application may need a restart");
                dataGridView1.Columns.Add("Section", "Section");
                dataGridView1.Columns.Add("Parameter", "Parameter");
                dataGridView1.Columns.Add("Value", "Value");
                dataGridView1.Columns.Add("Commment", "Comment");
            }
			else
			{
                buttonCancel.Text = "Abandonner";
                buttonSave.Text = "Enregistrer";
                tt.SetToolTip(buttonCancel, "Quitte sans enregistrer les modifications");
                tt.SetToolTip(buttonSave, "Enregistre et quitte. L'application doit peut-être être relancée");
                dataGridView1.Columns.Add("Section", "Section");
                dataGridView1.Columns.Add("Paramètre", "Paramètre");
                dataGridView1.Columns.Add("Valeur", "Valeur");
                dataGridView1.Columns.Add("Commmentaire", "Commentaire");
            }
            dataGridView1.Columns[0].Width = 100;
            dataGridView1.Columns[1].Width = 100;
            dataGridView1.Columns[2].Width = 100;
            // The first three columns take 300 pixels and the comment column gets the rest less
            // 20, so at the designer width of 684 it is 364 wide.
            dataGridView1.Columns[3].Width = dataGridView1.Width-320;
        }
		private void DataToGrid()
		{
			// Reads parameters by index and stops at the first null, so at most 300 rows are
			// shown.
			for(int i=0;i<300;i++)
			{
				CParam p = m_Session.GetAt(i);
				if(p == null)
                    return;
				dataGridView1.Rows.Add(p.GetSection(),p.GetKey(),p.GetValue(),p.GetComment());
			}
		}
		private void GridToData()
		{
			int n = dataGridView1.Rows.Count;
			for(int i=0;i<n;i++)
			{
				DataGridViewRow r = dataGridView1.Rows[i];
				
				// Each row is written back by section and key in grid order; the grid allows no
				// new rows, so every row comes from DataToGrid.
				m_Session.Set((string)r.Cells[0].Value,(string)r.Cells[1].Value,(string)r.Cells[2].Value,(string)r.Cells[3].Value );
			}
		}
        public void SetEnglish(bool val)
        {
            m_English=val;
        }
        private void buttonSave_Click(object sender, EventArgs e)
		{
			GridToData();
            m_Session.Save();
            Close();
        }
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void FendatraConfig_Load(object sender, EventArgs e)
		{
			InitGrid();
			DataToGrid();
		}
	}
}
