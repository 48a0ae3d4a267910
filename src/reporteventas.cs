/*
 * Sales report window: on load it fills the branch list from the API, and picking a branch fills
 * that branch's points of sale. Consultar sends the date range, branch and optional point to the
 * report endpoint, fills the grid by column position and sums the totals. The export button runs
 * the same query again and then writes the grid to a CSV file. Every request goes through one
 * shared HttpClient against login.vApiUrl, and the loader overlay shows while the load and the
 * query are running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http;
using System.Web.Script.Serialization;
using MasterMenu.Utils;

namespace MasterMenu
{
    public class reporteventas : Form
    {
        /// <summary>
        /// Static, so every instance of this form shares one client for all its requests.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        private CustomerLoader loader;
        private System.Windows.Forms.DateTimePicker dtfechaini;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtfechafin;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbpunto;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbsucursal;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn id_venta;
        private System.Windows.Forms.DataGridViewTextBoxColumn fecha_documento;
        private System.Windows.Forms.DataGridViewTextBoxColumn numero_documento;
        private System.Windows.Forms.DataGridViewTextBoxColumn tipo_documento;
        private System.Windows.Forms.DataGridViewTextBoxColumn nombre_cliente;
        private System.Windows.Forms.DataGridViewTextBoxColumn total;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtgrantotal;
        private System.Windows.Forms.Button btok;
        private System.Windows.Forms.Button btcerrar;
        private System.Windows.Forms.CheckBox chktodos;
        private System.Windows.Forms.Button btexcel;
        private System.Windows.Forms.ProgressBar progresbar1;
        /// <summary>
        /// Raises the length limit so that large report responses still deserialize.
        /// </summary>
        private JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue };
        private System.ComponentModel.IContainer components = null;

        public reporteventas()
        {
            InitializeComponent();
            // Built after InitializeComponent because the loader is given this form.
            loader = new CustomerLoader(this);
        }

        private void btcerrar_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        private async void reporteventas_Load(object sender, EventArgs e)
        {
            loader.show();

            try
            {
                // TrimEnd keeps a base URL that ends in a slash from producing a double slash in
                // the path.
                string endpoint = login.vApiUrl.TrimEnd('/') + "/sucursales/activas";
                var response = await client.GetAsync(endpoint);

                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    var list = serializer.Deserialize<List<Dictionary<string, object>>>(body);
                    var dt = new DataTable();
                    dt.Columns.Add("id_sucursal");
                    dt.Columns.Add("nombre_sucursal");

                    foreach (var item in list)
                    {
                        // A key missing from an item throws here, and the catch below reports it
                        // as a load error.
                        dt.Rows.Add(item["id_sucursal"], item["nombre_sucursal"]);
                    }

                    cmbsucursal.DisplayMember = "nombre_sucursal";
                    cmbsucursal.ValueMember = "id_sucursal";
                    cmbsucursal.DataSource = dt;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al cargar sucursales: " + ex.Message);
            }
            finally
            {
                loader.hide();
            }
        }

        private async void Cmbsucursal_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // While the list is being bound, SelectedValue can be the whole DataRowView rather
                // than the id, so those events are skipped.
                if (cmbsucursal.SelectedValue != null && !(cmbsucursal.SelectedValue is DataRowView))
                {
                    // DataTable columns added without a type hold strings, so the id is parsed
                    // back to an int before it goes into the URL.
                    if (int.TryParse(cmbsucursal.SelectedValue.ToString(), out int idSucursal))
                    {
                        string endpoint = $"{login.vApiUrl.TrimEnd('/')}/sucursales/{idSucursal}/puntos-venta";
                        var response = await client.GetAsync(endpoint);
                        
                        if (response.IsSuccessStatusCode)
                        {
                            string body = await response.Content.ReadAsStringAsync();
                            var list = serializer.Deserialize<List<Dictionary<string, object>>>(body);
                            var dt = new DataTable();
                            dt.Columns.Add("id_punto");
                            dt.Columns.Add("nombre_punto");

                            foreach (var item in list)
                            {
                                dt.Rows.Add(item["id_punto"], item["nombre_punto"]);
                            }

                            cmbpunto.DisplayMember = "nombre_punto";
                            cmbpunto.ValueMember = "id_punto";
                            cmbpunto.DataSource = dt;
                        }
                        else
                        {
                            // On a non-success status the response body is shown as the error
                            // text.
                            string error = await response.Content.ReadAsStringAsync();
                            MessageBox.Show("Error al cargar puntos de venta de la sucursal: " + error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al cargar puntos de venta: " + ex.Message);
            }
        }

        private void btok_Click(object sender, EventArgs e)
        {
            // Not awaited, which is acceptable because prcConsulta catches its own exceptions and
            // hides the loader in its finally block.
            _ = prcConsulta();
        }

        public async Task prcConsulta()
        {
            loader.show();

            try
            {
                // The time parts are literal, so the range runs from midnight of the start day to
                // 23:59:59 of the end day.
                string vfechaini = dtfechaini.Value.ToString("yyyy-MM-dd 00:00:00");
                string vfechafin = dtfechafin.Value.ToString("yyyy-MM-dd 23:59:59");
                // With no branch selected, SelectedValue is null and this throws, and the catch
                // shows the message.
                string idSucursal = cmbsucursal.SelectedValue.ToString();

                // Construir URL de la API
                string url = $"{login.vApiUrl.TrimEnd('/')}/reportes/ventas?fechaInicio={Uri.EscapeDataString(vfechaini)}&fechaFin={Uri.EscapeDataString(vfechafin)}&idSucursal={idSucursal}";

                // Agregar punto de venta si no es "todos"
                if (!chktodos.Checked && cmbpunto.SelectedValue != null)
                {
                    url += $"&idPunto={cmbpunto.SelectedValue}";
                }

                var response = await client.GetAsync(url);
                
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    var data = serializer.Deserialize<List<Dictionary<string, object>>>(body);

                    // Limpiar grid
                    dataGridView1.Rows.Clear();
                    // Running sum of the total fields. For example, rows of 100.50 and 25 give
                    // 125.50, shown in es-MX currency format as $125.50.
                    decimal totalGeneral = 0;

                    // The body "null" deserializes to null, and that case is handled like an empty
                    // list.
                    if (data != null && data.Count > 0)
                    {
                        foreach (var row in data)
                        {
                            int rowIndex = dataGridView1.Rows.Add();
                            var fila = dataGridView1.Rows[rowIndex];

                            // Cells are written by index, so columns 0 to 5 must stay in the order
                            // set in InitializeComponent.
                            fila.Cells[0].Value = row["id_venta"];
                            // Only the date is kept, formatted day/month/year.
                            fila.Cells[1].Value = Convert.ToDateTime(row["fecha_hora_creado"]).ToString("dd/MM/yyyy");
                            fila.Cells[2].Value = row["numero_documento"];
                            fila.Cells[3].Value = row["tipo_documento"];
                            fila.Cells[4].Value = row["nombre_cliente"];
                            
                            decimal total = Convert.ToDecimal(row["total"]);
                            fila.Cells[5].Value = total;
                            totalGeneral += total;
                        }
                    }
                    else
                    {
                        // A single placeholder row in the Tipo Documento column marks an empty
                        // result, and the grand total stays at zero.
                        int rowIndex = dataGridView1.Rows.Add();
                        dataGridView1.Rows[rowIndex].Cells[3].Value = "Sin Datos";
                    }

                    // Written on every successful response, empty ones included, so the box never
                    // keeps a previous total.
                    txtgrantotal.Text = totalGeneral.ToString("C", System.Globalization.CultureInfo.CreateSpecificCulture("es-MX"));
                }
                else
                {
                    string error = await response.Content.ReadAsStringAsync();
                    MessageBox.Show("Error al obtener reporte: " + error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
            finally
            {
                loader.hide();
            }
        }

        private async void btexcel_Click(object sender, EventArgs e)
        {
            // prcConsulta handles its own errors, so the export goes ahead with whatever the grid
            // holds afterward.
            await prcConsulta();
            try
            {
                // CSV that Excel opens: the headers, then every row as the grid shows it.
                string archivo = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "reporteventas_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv");
                // The header line comes from the columns' HeaderText, in display order.
                var lineas = new List<string> { string.Join(",", dataGridView1.Columns.Cast<DataGridViewColumn>().Select(c => Csv(c.HeaderText))) };
                foreach (DataGridViewRow fila in dataGridView1.Rows)
                {
                    // FormattedValue exports what the grid displays, so dates keep the dd/MM/yyyy
                    // form and the placeholder row is exported too.
                    lineas.Add(string.Join(",", fila.Cells.Cast<DataGridViewCell>().Select(c => Csv(c.FormattedValue))));
                }
                // The UTF-8 encoder with true writes a byte-order mark, which lets Excel read
                // accented names correctly. The second-resolution timestamp in the file name gives
                // each export its own file.
                File.WriteAllLines(archivo, lineas, new UTF8Encoding(true));
                MessageBox.Show("Proceso Terminado favor revisar el excel: " + archivo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Quotes every field and doubles inner quotes, so Ana "A" becomes "Ana ""A""" and null
        /// becomes "". Commas inside values then stay in their field.
        /// </summary>
        private static string Csv(object valor) => "\"" + Convert.ToString(valor).Replace("\"", "\"\"") + "\"";

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Releases the designer components container, then the base form releases its
                // controls.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires the handlers for Load, branch selection changes and the
        /// three buttons. The progress bar starts hidden and is not used by the code above.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(reporteventas));
            this.dtfechaini = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dtfechafin = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbpunto = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbsucursal = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.id_venta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fecha_documento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numero_documento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tipo_documento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nombre_cliente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.total = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label29 = new System.Windows.Forms.Label();
            this.txtgrantotal = new System.Windows.Forms.TextBox();
            this.btok = new System.Windows.Forms.Button();
            this.btcerrar = new System.Windows.Forms.Button();
            this.chktodos = new System.Windows.Forms.CheckBox();
            this.btexcel = new System.Windows.Forms.Button();
            this.progresbar1 = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dtfechaini
            // 
            this.dtfechaini.CalendarFont = new System.Drawing.Font("Times New Roman", 12F);
            this.dtfechaini.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.dtfechaini.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtfechaini.Location = new System.Drawing.Point(18, 48);
            this.dtfechaini.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dtfechaini.Name = "dtfechaini";
            this.dtfechaini.Size = new System.Drawing.Size(193, 35);
            this.dtfechaini.TabIndex = 94;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.label2.Location = new System.Drawing.Point(14, 14);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 27);
            this.label2.TabIndex = 95;
            this.label2.Text = "Fecha Inicial";
            // 
            // dtfechafin
            // 
            this.dtfechafin.CalendarFont = new System.Drawing.Font("Times New Roman", 12F);
            this.dtfechafin.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.dtfechafin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtfechafin.Location = new System.Drawing.Point(222, 48);
            this.dtfechafin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dtfechafin.Name = "dtfechafin";
            this.dtfechafin.Size = new System.Drawing.Size(193, 35);
            this.dtfechafin.TabIndex = 96;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.label1.Location = new System.Drawing.Point(218, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 27);
            this.label1.TabIndex = 97;
            this.label1.Text = "Fecha Final";
            // 
            // cmbpunto
            // 
            this.cmbpunto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbpunto.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.cmbpunto.FormattingEnabled = true;
            this.cmbpunto.Location = new System.Drawing.Point(820, 46);
            this.cmbpunto.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmbpunto.Name = "cmbpunto";
            this.cmbpunto.Size = new System.Drawing.Size(280, 35);
            this.cmbpunto.TabIndex = 104;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.label3.Location = new System.Drawing.Point(820, 12);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(158, 27);
            this.label3.TabIndex = 106;
            this.label3.Text = "Punto de Venta";
            // 
            // cmbsucursal
            // 
            this.cmbsucursal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbsucursal.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.cmbsucursal.FormattingEnabled = true;
            this.cmbsucursal.Location = new System.Drawing.Point(426, 46);
            this.cmbsucursal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cmbsucursal.Name = "cmbsucursal";
            this.cmbsucursal.Size = new System.Drawing.Size(384, 35);
            this.cmbsucursal.TabIndex = 103;
            this.cmbsucursal.SelectedIndexChanged += new System.EventHandler(this.Cmbsucursal_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.label12.Location = new System.Drawing.Point(426, 12);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(93, 27);
            this.label12.TabIndex = 105;
            this.label12.Text = "Sucursal";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id_venta,
            this.fecha_documento,
            this.numero_documento,
            this.tipo_documento,
            this.nombre_cliente,
            this.total});
            this.dataGridView1.Location = new System.Drawing.Point(18, 117);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidth = 62;
            this.dataGridView1.Size = new System.Drawing.Size(1194, 425);
            this.dataGridView1.TabIndex = 107;
            // 
            // id_venta
            // 
            this.id_venta.DataPropertyName = "id_venta";
            this.id_venta.HeaderText = "id";
            this.id_venta.MinimumWidth = 8;
            this.id_venta.Name = "id_venta";
            this.id_venta.ReadOnly = true;
            this.id_venta.Width = 150;
            // 
            // fecha_documento
            // 
            this.fecha_documento.DataPropertyName = "fecha_documento";
            this.fecha_documento.HeaderText = "Fecha";
            this.fecha_documento.MinimumWidth = 8;
            this.fecha_documento.Name = "fecha_documento";
            this.fecha_documento.ReadOnly = true;
            this.fecha_documento.Width = 150;
            // 
            // numero_documento
            // 
            this.numero_documento.DataPropertyName = "numero_documento";
            this.numero_documento.HeaderText = "Numero";
            this.numero_documento.MinimumWidth = 8;
            this.numero_documento.Name = "numero_documento";
            this.numero_documento.ReadOnly = true;
            this.numero_documento.Width = 150;
            // 
            // tipo_documento
            // 
            this.tipo_documento.DataPropertyName = "tipo_documento";
            this.tipo_documento.HeaderText = "Tipo Documento";
            this.tipo_documento.MinimumWidth = 8;
            this.tipo_documento.Name = "tipo_documento";
            this.tipo_documento.ReadOnly = true;
            this.tipo_documento.Width = 125;
            // 
            // nombre_cliente
            // 
            this.nombre_cliente.DataPropertyName = "nombre_cliente";
            this.nombre_cliente.HeaderText = "Cliente";
            this.nombre_cliente.MinimumWidth = 8;
            this.nombre_cliente.Name = "nombre_cliente";
            this.nombre_cliente.ReadOnly = true;
            this.nombre_cliente.Width = 200;
            // 
            // total
            // 
            this.total.DataPropertyName = "total";
            this.total.HeaderText = "Total";
            this.total.MinimumWidth = 8;
            this.total.Name = "total";
            this.total.ReadOnly = true;
            this.total.Width = 125;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Times New Roman", 14F, System.Drawing.FontStyle.Bold);
            this.label29.Location = new System.Drawing.Point(819, 562);
            this.label29.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(83, 32);
            this.label29.TabIndex = 202;
            this.label29.Text = "Total:";
            // 
            // txtgrantotal
            // 
            this.txtgrantotal.BackColor = System.Drawing.Color.White;
            this.txtgrantotal.Font = new System.Drawing.Font("Times New Roman", 20F);
            this.txtgrantotal.ForeColor = System.Drawing.Color.Red;
            this.txtgrantotal.Location = new System.Drawing.Point(915, 549);
            this.txtgrantotal.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtgrantotal.Name = "txtgrantotal";
            this.txtgrantotal.ReadOnly = true;
            this.txtgrantotal.Size = new System.Drawing.Size(297, 53);
            this.txtgrantotal.TabIndex = 201;
            this.txtgrantotal.Text = "0.00";
            this.txtgrantotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btok
            // 
            this.btok.Image = ((System.Drawing.Image)(resources.GetObject("btok.Image")));
            this.btok.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btok.Location = new System.Drawing.Point(1221, 117);
            this.btok.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btok.Name = "btok";
            this.btok.Padding = new System.Windows.Forms.Padding(10);
            this.btok.Size = new System.Drawing.Size(140, 100);
            this.btok.TabIndex = 203;
            this.btok.Text = "Consultar";
            this.btok.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btok.UseVisualStyleBackColor = true;
            this.btok.Click += new System.EventHandler(this.btok_Click);
            // 
            // btcerrar
            // 
            this.btcerrar.Image = ((System.Drawing.Image)(resources.GetObject("btcerrar.Image")));
            this.btcerrar.Location = new System.Drawing.Point(1221, 362);
            this.btcerrar.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btcerrar.Name = "btcerrar";
            this.btcerrar.Size = new System.Drawing.Size(140, 100);
            this.btcerrar.TabIndex = 204;
            this.btcerrar.UseVisualStyleBackColor = true;
            this.btcerrar.Click += new System.EventHandler(this.btcerrar_Click);
            // 
            // chktodos
            // 
            this.chktodos.AutoSize = true;
            this.chktodos.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.chktodos.Location = new System.Drawing.Point(1149, 46);
            this.chktodos.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chktodos.Name = "chktodos";
            this.chktodos.Size = new System.Drawing.Size(200, 31);
            this.chktodos.TabIndex = 205;
            this.chktodos.Text = "Todos los Puntos";
            this.chktodos.UseVisualStyleBackColor = true;
            // 
            // btexcel
            // 
            this.btexcel.Image = ((System.Drawing.Image)(resources.GetObject("btexcel.Image")));
            this.btexcel.Location = new System.Drawing.Point(1221, 235);
            this.btexcel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btexcel.Name = "btexcel";
            this.btexcel.Size = new System.Drawing.Size(140, 100);
            this.btexcel.TabIndex = 206;
            this.btexcel.UseVisualStyleBackColor = true;
            this.btexcel.Click += new System.EventHandler(this.btexcel_Click);
            // 
            // progresbar1
            // 
            this.progresbar1.Location = new System.Drawing.Point(-2, 622);
            this.progresbar1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.progresbar1.Name = "progresbar1";
            this.progresbar1.Size = new System.Drawing.Size(1378, 35);
            this.progresbar1.TabIndex = 207;
            this.progresbar1.Visible = false;
            // 
            // reporteventas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1377, 652);
            this.ControlBox = false;
            this.Controls.Add(this.progresbar1);
            this.Controls.Add(this.btexcel);
            this.Controls.Add(this.chktodos);
            this.Controls.Add(this.btcerrar);
            this.Controls.Add(this.btok);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.txtgrantotal);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.cmbpunto);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbsucursal);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.dtfechafin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dtfechaini);
            this.Controls.Add(this.label2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "reporteventas";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reporte de Ventas";
            this.Load += new System.EventHandler(this.reporteventas_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
