/*
 * Shows a small window whose "Consultar" button fetches the collaborators' balance report from the
 * API as JSON. It copies the rows into a typed DataTable and passes them, with a report file name,
 * to saldos_clientesvista through static fields. It then opens that viewer modally. The loader
 * panel stays visible for the whole request and is hidden in finally, whether the call succeeds,
 * returns an error status or throws.
 */
using MasterMenu.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.Http;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace MasterMenu
{
    public class reportesaldocolaboradores : Form
    {
        private CustomerLoader pnlLoader;
        private Button btcerrar;
        private Button btok;
        /// <summary>
        /// MaxJsonLength is raised to Int32.MaxValue so large report bodies are not rejected by the
        /// serializer's default length limit.
        /// </summary>
        private JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
        private IContainer components = null;

        /// <summary>
        /// One static client is shared by every instance of this form.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public reportesaldocolaboradores()
        {
            InitializeComponent();
            pnlLoader = new CustomerLoader(this);
        }

        private async void btok_Click(object sender, EventArgs e)
        {
            pnlLoader.show();
            try
            {
                string vFormato = "saldos_colaboradores.rpt";

                string endpoint = login.vApiUrl.TrimEnd('/') + "/reportes/saldos-colaboradores";
                var response = await client.GetAsync(endpoint);

                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    // Each JSON object becomes one dictionary, and a missing key in the loop below
                    // throws into the catch block.
                    var data = serializer.Deserialize<List<Dictionary<string, object>>>(body);

                    DataTable dtb = new DataTable();
                    dtb.Columns.Add("id_cliente", typeof(int));
                    dtb.Columns.Add("nombre_cliente");
                    dtb.Columns.Add("dui");
                    dtb.Columns.Add("nit");
                    dtb.Columns.Add("giro");
                    dtb.Columns.Add("direccion");
                    dtb.Columns.Add("telefonos");
                    dtb.Columns.Add("saldo", typeof(decimal));
                    dtb.Columns.Add("carnet");

                    foreach (var item in data)
                    {
                        // Values must follow the column order above, and id_cliente and saldo are
                        // converted to match their typed columns.
                        dtb.Rows.Add(
                            Convert.ToInt32(item["id_cliente"]),
                            item["nombre_cliente"],
                            item["dui"],
                            item["nit"],
                            item["giro"],
                            item["direccion"],
                            item["telefonos"],
                            Convert.ToDecimal(item["saldo"]),
                            item["carnet"]
                        );
                    }

                    // Both static fields are set before the viewer is created and shown.
                    saldos_clientesvista.dtbReporte = dtb;
                    saldos_clientesvista.vNombreReporte = vFormato;

                    // The using block disposes the viewer once the modal dialog returns.
                    using (saldos_clientesvista frsaldos_clientesvista = new saldos_clientesvista())
                        frsaldos_clientesvista.ShowDialog();
                }
                else
                {
                    string error = await response.Content.ReadAsStringAsync();
                    MessageBox.Show($"Error al obtener reporte: {error}");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                pnlLoader.hide();
            }
        }

        private void btcerrar_Click(object sender, EventArgs e)
        {
            // Disposing the form closes it.
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(reportesaldocolaboradores));
            this.btcerrar = new Button();
            this.btok = new Button();
            this.SuspendLayout();
            // 
            // btcerrar
            // 
            this.btcerrar.Image = (Image)resources.GetObject("btcerrar.Image");
            this.btcerrar.ImageAlign = ContentAlignment.TopCenter;
            this.btcerrar.Location = new Point(240, 45);
            this.btcerrar.Margin = new Padding(4, 5, 4, 5);
            this.btcerrar.Name = "btcerrar";
            this.btcerrar.Padding = new Padding(10);
            this.btcerrar.Size = new Size(141, 128);
            this.btcerrar.TabIndex = 10;
            this.btcerrar.Text = "Cerrar";
            this.btcerrar.TextAlign = ContentAlignment.BottomCenter;
            this.btcerrar.UseVisualStyleBackColor = true;
            this.btcerrar.Click += new EventHandler(this.btcerrar_Click);
            // 
            // btok
            // 
            this.btok.Image = (Image)resources.GetObject("btok.Image");
            this.btok.ImageAlign = ContentAlignment.TopCenter;
            this.btok.Location = new Point(44, 45);
            this.btok.Margin = new Padding(4, 5, 4, 5);
            this.btok.Name = "btok";
            this.btok.Padding = new Padding(10);
            this.btok.Size = new Size(162, 128);
            this.btok.TabIndex = 9;
            this.btok.Text = "Consultar";
            this.btok.TextAlign = ContentAlignment.BottomCenter;
            this.btok.UseVisualStyleBackColor = true;
            this.btok.Click += new EventHandler(this.btok_Click);
            // 
            // reportesaldocolaboradores
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(504, 220);
            this.Controls.Add(this.btcerrar);
            this.Controls.Add(this.btok);
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "reportesaldocolaboradores";
            this.Text = "Reporte de Saldo para Colaboradores";
            this.ResumeLayout(false);
        }
    }
}
