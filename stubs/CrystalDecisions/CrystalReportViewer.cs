// Stand-in for the Crystal Reports viewer control (CrystalDecisions.Windows.Forms): it shows the
// report's data table in a grid instead of rendering the report.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, Name = "grid" };
        private object reportSource;

        public CrystalReportViewer()
        {
            Controls.Add(grid);
        }

        public object ReportSource
        {
            get { return reportSource; }
            set
            {
                reportSource = value;
                grid.DataSource = (value as ReportDocument)?.DataSource;
            }
        }
    }
}
