/*
 * Builds a seven-field customer form in code and, on Guardar, posts the field texts as one JSON
 * object to login.vApiUrl + "clientes". When the answer is a success, it reads id_cliente from the
 * JSON body, shows it and closes the form. Otherwise it shows the raw body. The button is disabled
 * for the whole request and enabled again however the request ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace MasterMenu
{
    /// <summary>
    /// Creates a customer through the API and shows the code it was given.
    /// </summary>
    public class crear_clientes_cf : Form
    {
        private TextBox txtnombre;
        private TextBox txtdui;
        private TextBox txtnit;
        private TextBox txtgiro;
        private TextBox txtdireccion;
        private TextBox txttelefonos;
        private TextBox txtcorreo;
        private Button btguardar;

        public crear_clientes_cf()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each row sits 30 px below the one before. The label is placed 3 px lower than its box so
        /// that their texts line up. For example, row 6 puts the box at y 192 and the label at y
        /// 195, which leaves the button at y 225 clear of the last row.
        /// </summary>
        private TextBox AgregarCampo(string nombre, string etiqueta, int fila)
        {
            this.Controls.Add(new Label { Text = etiqueta, Location = new Point(12, 15 + fila * 30), Size = new Size(100, 20) });
            var caja = new TextBox { Name = nombre, Location = new Point(115, 12 + fila * 30), Size = new Size(300, 20) };
            this.Controls.Add(caja);
            return caja;
        }

        private void InitializeComponent()
        {
            this.txtnombre = AgregarCampo("txtnombre", "Nombre", 0);
            this.txtdui = AgregarCampo("txtdui", "DUI/NRC", 1);
            this.txtnit = AgregarCampo("txtnit", "NIT", 2);
            this.txtgiro = AgregarCampo("txtgiro", "Giro", 3);
            this.txtdireccion = AgregarCampo("txtdireccion", "Dirección", 4);
            this.txttelefonos = AgregarCampo("txttelefonos", "Teléfonos", 5);
            this.txtcorreo = AgregarCampo("txtcorreo", "Correo", 6);
            this.btguardar = new Button { Name = "btguardar", Text = "Guardar", Location = new Point(115, 225), Size = new Size(100, 30) };
            this.btguardar.Click += new EventHandler(this.btguardar_Click);
            this.Controls.Add(this.btguardar);
            this.ClientSize = new Size(430, 270);
            this.Name = "crear_clientes_cf";
            this.Text = "Crear cliente";
        }

        /// <summary>
        /// Because the handler is async void, any exception that escapes it cannot reach a caller.
        /// Every failure, whether network, timeout, bad JSON or a missing key, is therefore caught
        /// below and shown in a message box.
        /// </summary>
        private async void btguardar_Click(object sender, EventArgs e)
        {
            // Disabling the button keeps a second click from posting the same customer again while
            // the first request is still waiting.
            btguardar.Enabled = false;
            try
            {
                var cliente = new
                {
                    nombre_cliente = txtnombre.Text,
                    dui = txtdui.Text,
                    nit = txtnit.Text,
                    giro = txtgiro.Text,
                    direccion = txtdireccion.Text,
                    telefonos = txttelefonos.Text,
                    correo = txtcorreo.Text
                };
                var serializer = new JavaScriptSerializer();
                using (var client = new HttpClient())
                {
                    // A server slower than 15 seconds makes PostAsync throw TaskCanceledException,
                    // and the catch below shows its message.
                    client.Timeout = TimeSpan.FromSeconds(15);
                    var contenido = new StringContent(serializer.Serialize(cliente), Encoding.UTF8, "application/json");
                    // The URL is joined by plain concatenation, so vApiUrl needs its trailing '/'
                    // for the path to end in "/clientes".
                    var response = await client.PostAsync(login.vApiUrl + "clientes", contenido);
                    string json = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        // If the body is not a JSON object, or has no id_cliente key, this line or
                        // the next throws. The catch then shows the message, and the form stays
                        // open.
                        var resultado = serializer.Deserialize<Dictionary<string, object>>(json);
                        MessageBox.Show("Cliente creado con código " + resultado["id_cliente"]);
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("Error al crear el cliente: " + json);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btguardar.Enabled = true;
            }
        }
    }
}
