/*
 * Shows a report in a viewer that fills the form. On Load it reads the report file named by the
 * static vNombreReporte from the "reports" folder under the startup path, binds the static
 * dtbReporte as its data and hands the report to the viewer. Both statics have to be set before
 * the form loads, because they are read only at that moment. Any error is shown in a message box
 * and leaves the viewer empty. Dispose releases the report document when one was created.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;

namespace MasterMenu
{
    /// <summary>
    /// Shows the report named in vNombreReporte (from the reports folder beside the program)
    /// with dtbReporte as its data.
    /// </summary>
    public class saldos_clientesvista : Form
    {
        public static DataTable dtbReporte;
        public static string vNombreReporte;
        private CrystalReportViewer crystalReportViewer1;
        private ReportDocument cryRpt;

        public saldos_clientesvista()
        {
            this.crystalReportViewer1 = new CrystalReportViewer();
            this.crystalReportViewer1.Dock = DockStyle.Fill;
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.crystalReportViewer1);
            this.Name = "saldos_clientesvista";
            this.Text = "Saldos de colaboradores";
            this.Load += new EventHandler(this.saldos_clientesvista_Load);
        }

        private void saldos_clientesvista_Load(object sender, EventArgs e)
        {
            try
            {
                cryRpt = new ReportDocument();
                // If vNombreReporte is null, Path.Combine throws, and the catch below shows the
                // message.
                cryRpt.Load(Path.Combine(Application.StartupPath, "reports", vNombreReporte));
                cryRpt.SetDataSource(dtbReporte);
                crystalReportViewer1.ReportSource = cryRpt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // cryRpt is still null if the form is disposed before Load runs. A document created by
            // a Load that then failed is still released here.
            if (disposing && cryRpt != null)
            {
                cryRpt.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
