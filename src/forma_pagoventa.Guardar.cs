/*
 * Runs the payment step of a sale inside the partial form class. Two KeyDown handlers switch the
 * payment mode with F1 to F4: each sets the esefectivo, estarjeta, eswallet and esQR flags,
 * enables the matching amount boxes and zeroes the amounts. button1_Click then reads those flags
 * and boxes and checks the amounts, the client, restricted product codes and, for document type
 * "4", a reference confirmed by the API. It posts the sale to the API, asks for the electronic
 * document for non-key clients, and fetches report rows that ListToDataTable turns into the data
 * source of a Crystal Reports template. It prints, may request an email, and ends by setting
 * pos.seguardo and hiding the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using CrystalDecisions.CrystalReports.Engine;
using System.IO;
using System.Text;
using System.Net.Http;
using System.Web.Script.Serialization;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        #region "Eventos KeyDown"
        /// <summary>
        /// Each function key picks one payment mode. It sets that mode's flag to "S" and the other
        /// three to "N", enables only that mode's boxes, resets all eleven amount boxes and the
        /// change box to "0.00", and focuses the mode's first box. Other keys do nothing. The reset
        /// matters because button1_Click reads every amount box into the sale payload, so amounts
        /// typed under a previous mode would otherwise be sent too.
        /// </summary>
        private void txtvalortarjetaefectivo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 is cash: txtefectivo is the only amount box left editable.
                if (e.KeyCode == Keys.F1)
                {
                    esefectivo = "S";
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = true;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtwalletqr.Enabled = false;
                    txtvalorqr.Enabled = false;
                    txtefectivoqr.Enabled = false;
                    txtqrtarjeta.Enabled = false;
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txttarjetaqr.Text = "0.00";
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtqrtarjeta.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtefectivo.Focus();
                }
                // F2 is card: the card, card-plus-cash and card-plus-QR boxes become editable.
                if (e.KeyCode == Keys.F2)
                {
                    esefectivo = "N";
                    estarjeta = "S";
                    eswallet = "N";
                    esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = true;
                    txtvalortarjetaefectivo.Enabled = true;
                    txttarjetaqr.Enabled = true;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtwalletqr.Enabled = false;
                    txtvalorqr.Enabled = false;
                    txtefectivoqr.Enabled = false;
                    txtqrtarjeta.Enabled = false;
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txttarjetaqr.Text = "0.00";
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtqrtarjeta.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalortarjeta.Focus();
                }
                // F3 is wallet: the wallet split boxes become editable. txtvalorwallet stays
                // disabled and is zeroed here, while the other handler prefills it from the wallet
                // balance.
                if (e.KeyCode == Keys.F3)
                {
                    esefectivo = "N";
                    estarjeta = "N";
                    eswallet = "S";
                    esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = true;
                    txtwallettarjeta.Enabled = true;
                    txtwalletqr.Enabled = true;
                    txtvalorqr.Enabled = false;
                    txtefectivoqr.Enabled = false;
                    txtqrtarjeta.Enabled = false;
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txttarjetaqr.Text = "0.00";
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtqrtarjeta.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtwalletefectivo.Focus();
                }
                // F4 is QR: the QR value, QR-plus-cash and QR-plus-card boxes become editable.
                if (e.KeyCode == Keys.F4)
                {
                    esefectivo = "N";
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "S";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtwalletqr.Enabled = false;
                    txtvalorqr.Enabled = true;
                    txtefectivoqr.Enabled = true;
                    txtqrtarjeta.Enabled = true;
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txttarjetaqr.Text = "0.00";
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtqrtarjeta.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalorqr.Focus();
                }
            }
            catch (Exception ex)
            {
                // A failure is only shown. Flags and boxes already changed before the failing line
                // keep their new state.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// This handler offers the same F1 to F4 switching but touches fewer controls. txttarjetaqr
        /// and txtqrtarjeta are neither enabled, disabled nor reset here. F1 to F3 also leave the
        /// enabled state of txtvalorqr, txtefectivoqr and txtwalletqr as it was and only zero their
        /// text.
        /// </summary>
        private void txtvalortarjetawallet_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F1)
                {
                esefectivo = "S";
                estarjeta = "N";
                eswallet = "N";
                esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = true;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtefectivo.Focus();
                }
                if (e.KeyCode == Keys.F2)
                {
                    esefectivo = "N";
                    estarjeta = "S";
                    eswallet = "N";
                    esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = true;
                    txtvalortarjetaefectivo.Enabled = true;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalortarjeta.Focus();
                }
                if (e.KeyCode == Keys.F3)
                {
                esefectivo = "N";
                estarjeta = "N";
                eswallet = "S";
                esQR = "N";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = true;
                    txtwallettarjeta.Enabled = true;
                    txtvalortarjeta.Text = "0.00";
                    if (Convert.ToDouble(txtsaldowallet.Text) >= Convert.ToDouble(pos.veltotaldocuemnto))
                    {
                        txtvalorwallet.Text = pos.veltotaldocuemnto;
                    }
                    else
                    {
                        txtvalorwallet.Text = "0.00";
                    }                    
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtwalletefectivo.Focus();
                }
                // In QR mode this handler enables txtwalletqr together with the QR value and
                // QR-plus-cash boxes, and leaves txtqrtarjeta untouched.
                if (e.KeyCode == Keys.F4)
                {
                    esefectivo = "N";
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "S";
                    txtefectivo.Text = "0.00";
                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtvalorqr.Enabled = true;
                    txtefectivoqr.Enabled = true;
                    txtwalletqr.Enabled = true;
                    txtvalorwallet.Text = "0.00";
                    txtwalletefectivo.Text = "0.00";
                    txtwallettarjeta.Text = "0.00";
                    txtvalortarjeta.Text = "0.00";
                    txtvalortarjetaefectivo.Text = "0.00";
                    txtcambio.Text = "0.00";
                    txtvalorqr.Text = "0.00";
                    txtefectivoqr.Text = "0.00";
                    txtwalletqr.Text = "0.00";
                    txtvalorqr.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region "Metodo ListToDataTable"
        /// <summary>
        /// Builds a DataTable whose columns come only from the first dictionary's keys. The columns
        /// are added without a type, so they use DataColumn's default string type. A null or empty
        /// list returns an empty table with no columns. A column that a later row lacks stays
        /// DBNull in that row, and a null value is stored as DBNull. A key that is missing from the
        /// first dictionary makes row[key] throw.
        /// </summary>
        private DataTable ListToDataTable(List<Dictionary<string, object>> list)
        {
            DataTable dt = new DataTable();
            if (list == null || list.Count == 0) return dt;
            foreach (var key in list[0].Keys)
            {
                dt.Columns.Add(key);
            }
            foreach (var dict in list)
            {
                DataRow row = dt.NewRow();
                foreach (var key in dict.Keys)
                {
                    row[key] = dict[key] ?? DBNull.Value;
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
        #region "Boton Click"

        /// <summary>
        /// Save handler for the payment screen. Validation failures show a message, re-enable the
        /// button, hide the progress bar and return with the form still open. Once the sale has
        /// been inserted, later failures in the electronic document, printing or email steps only
        /// show a warning, and the method still finishes as saved.
        /// </summary>
        private async void button1_Click(object sender, EventArgs e)
        {
            // The button is disabled first because each await hands control back to the UI thread,
            // and a second click would otherwise start a second insert of the same sale.
            button1.Enabled = false; 
            progressBar1.Visible = true;
            progressBar1.Style = ProgressBarStyle.Continuous;
            progressBar1.Minimum = 0;
            progressBar1.Maximum = 100;
            progressBar1.Value = 0;
            progressBar1.Step = 10;
            // isProcessing is only read in this method. When it is true, the click ends at once
            // and the UI is restored.
            if (isProcessing)
            {
                MessageBox.Show("Por favor espere, la operación está en proceso...");
                button1.Enabled = true; 
                progressBar1.Visible = false;
                return;
            }

            try
            {
                // When either card box holds a positive amount and the invoice total parses, card
                // plus card-plus-cash, rounded to cents, must match the rounded total within 0.01.
                // A box that does not parse counts as 0. For example, 10.00 + 5.00 against 15.00
                // passes, while 10.00 + 4.98 = 14.98 differs by 0.02 and blocks the save with
                // focus on the card box.
                bool isValidValorTarjeta = double.TryParse(txtvalortarjeta.Text, out double valorTarjetaCheck);
                bool isValidValorTarjetaEfectivo = double.TryParse(txtvalortarjetaefectivo.Text, out double valorTarjetaEfectivoCheck);
                bool isValidTotalFactura = double.TryParse(txttotalfactura.Text, out double totalFacturaCheck);
                bool tieneValorTarjeta = (isValidValorTarjeta && valorTarjetaCheck > 0) || (isValidValorTarjetaEfectivo && valorTarjetaEfectivoCheck > 0);

                if (tieneValorTarjeta && isValidTotalFactura)
                {
                    double sumaTarjeta = Math.Round((isValidValorTarjeta ? valorTarjetaCheck : 0) +
                                                     (isValidValorTarjetaEfectivo ? valorTarjetaEfectivoCheck : 0), 2);

                    double totalFacturaRedondeado = Math.Round(totalFacturaCheck, 2);

                    if (Math.Abs(sumaTarjeta - totalFacturaRedondeado) > 0.01)
                    {
                        MessageBox.Show(
                            $"La suma de los valores de tarjeta (${sumaTarjeta:F2}) " +
                            $"no coincide con el total de la factura (${totalFacturaRedondeado:F2}).Por favor, corrija los valores antes de continuar.", "Error de Validación",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        txtvalortarjeta.Focus();
                        return;
                    }
                }
            }
            catch (Exception exValidacion)
            {
                MessageBox.Show("Error al validar los valores de tarjeta: " + exValidacion.Message, "Error de Validación", MessageBoxButtons.OK, MessageBoxIcon.Error);
                button1.Enabled = true;
                progressBar1.Visible = false;
                return;
            }

            // These parses also feed the payload below, where v_tar and v_tar_efe reuse them.
            // hasValueAboveZero covers card, card-QR, wallet-card, wallet-QR, QR value and
            // QR-card. Cash, wallet value and card-plus-cash are not part of it, so those amounts
            // alone never ask for an authorization number.
            bool isValortarjetaValid = double.TryParse(txtvalortarjeta.Text, out double valortarjeta);
            bool isTarjetaqrValid = double.TryParse(txttarjetaqr.Text, out double tarjetaqr);
            bool isWallettarjetaValid = double.TryParse(txtwallettarjeta.Text, out double wallettarjeta);
            bool isWalletqrValid = double.TryParse(txtwalletqr.Text, out double walletqr);
            bool isValorqrValid = double.TryParse(txtvalorqr.Text, out double valorqr);
            bool isQrtarjetaValid = double.TryParse(txtqrtarjeta.Text, out double qrtarjeta);
            bool isValorTarjetaEfectivoValid = double.TryParse(txtvalortarjetaefectivo.Text, out double valorTarjetaEfectivo);
            bool hasValueAboveZero =
            (isValortarjetaValid && valortarjeta > 0) ||
            (isTarjetaqrValid && tarjetaqr > 0) ||
            (isWallettarjetaValid && wallettarjeta > 0) ||
            (isWalletqrValid && walletqr > 0) ||
            (isValorqrValid && valorqr > 0) ||
            (isQrtarjetaValid && qrtarjeta > 0);
            // When realizaPago() returns true, the change box is zeroed here. The same call is
            // made again before the change is computed.
            if (realizaPago())
            {
                txtcambio.Text = "0.00";
            }
            if (hasValueAboveZero)
            {
                // The authorization number is rejected when it is blank or exactly "0". Any other
                // text, including non-numeric text, passes.
                if (string.IsNullOrWhiteSpace(numero_autorizacion.Text) || numero_autorizacion.Text == "0")
                {
                    MessageBox.Show("Por favor, ingrese un número de autorización diferente de '0'.");
                    numero_autorizacion.Focus();
                    button1.Enabled = true;
                    progressBar1.Visible = false;
                    return;
                }
            }

            try
            {
                #region "Orden guardar venta"
                // Only an exactly empty client code is caught here. Text that is not an integer
                // fails later in Convert.ToInt32 while the payload is built, which lands in the
                // outer catch and hides the form.
                if (txtcodcliente.Text == "")
                {
                    MessageBox.Show("Cliente no puede quedar vacio");
                    txtcodcliente.Focus();
                    button1.Enabled = true;
                    progressBar1.Visible = false;
                    return;
                }

                // Product codes 1261 and 1262 in pos.detalledelgrid are refused when
                // clienteEsEmpleado is "N", null or empty. Any other value lets them through.
                if (clienteEsEmpleado == "N" || string.IsNullOrEmpty(clienteEsEmpleado))
                {
                    bool hasRestrictedEmployeeProducts = false;
                    foreach (DataRow row in pos.detalledelgrid.Rows)
                    {
                        string codProducto = row["codigo"].ToString();
                        if (codProducto == "1261" || codProducto == "1262")
                        {
                            hasRestrictedEmployeeProducts = true;
                            break;
                        }
                    }

                    if (hasRestrictedEmployeeProducts)
                    {
                        MessageBox.Show("Los productos con código 1261 y 1262 solo pueden ser utilizados por clientes empleados.");
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        return;
                    }
                }

                // Grid lines with code 4000 or 4001 require a correlative code in textBox1, and
                // that code is sent as codigo_vale. Without those codes textBox1 is still sent,
                // possibly empty.
                bool hasNewRestrictedProducts = false;
                foreach (DataRow row in pos.detalledelgrid.Rows)
                {
                    string codProducto = row["codigo"].ToString();
                    if (codProducto == "4000" || codProducto == "4001")
                    {
                        hasNewRestrictedProducts = true;
                        break;
                    }
                }

                if (hasNewRestrictedProducts && string.IsNullOrWhiteSpace(textBox1.Text))
                {
                    MessageBox.Show("Para efectuar la venta con vales Vantora/Quelmar/Brisol, debes de ingresar el código de correlativo correspondiente.");
                    textBox1.Focus();
                    button1.Enabled = true;
                    progressBar1.Visible = false;
                    return;
                }

                // id_venta_referencia stays null unless the document type is "4". In that case
                // idventaref must be present, a combo item must be selected, and idventaref must
                // parse as an int. Focus goes to comboBox1 if it is visible, otherwise to
                // checkBox3.
                int? idVentaReferencia = null;
                if (pos.vtipodocumento == "4")
                {
                    if (string.IsNullOrWhiteSpace(idventaref) || comboBox1.SelectedItem == null)
                    {
                        MessageBox.Show("Debe de tener una referencia al Crédito Fiscal antes de generar la Nota de Crédito");
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        if (comboBox1.Visible) comboBox1.Focus(); else checkBox3.Focus();
                        return;
                    }

                    if (!int.TryParse(idventaref, out int parsedIdRef))
                    {
                        MessageBox.Show("La referencia seleccionada no es válida.");
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        comboBox1.Focus();
                        return;
                    }
                    
                    idVentaReferencia = parsedIdRef;

                    // Validación de antigüedad de la referencia por API
                    try 
                    {
                        // The reference is checked with a GET that has a 15 second timeout. The
                        // path follows login.vApiUrl with no separator added, and isKey is "true"
                        // only for key clients. The body is read as a JSON array. If its first
                        // element has esValida equal to 0, the server's mensaje is shown and the
                        // save stops. An empty array or any other esValida value lets it continue.
                        // A non-success status or any exception, such as a timeout, also stops the
                        // save.
                        using (var client = new HttpClient())
                        {
                            client.Timeout = TimeSpan.FromSeconds(15);
                            string urlVal = $"{login.vApiUrl}" + $"ventas/validar-referencia/{parsedIdRef}?isKey=" + (clienteEsKey == "S" ? "true" : "false");
                            var response = await client.GetAsync(urlVal);
                            if (response.IsSuccessStatusCode)
                            {
                                string jsonString = await response.Content.ReadAsStringAsync();
                                JavaScriptSerializer serializer = new JavaScriptSerializer();
                                var resultado = serializer.Deserialize<List<Dictionary<string, object>>>(jsonString);
                                if (resultado.Count > 0)
                                {
                                    if (Convert.ToInt32(resultado[0]["esValida"]) == 0)
                                    {
                                        MessageBox.Show(resultado[0]["mensaje"].ToString());
                                        button1.Enabled = true;
                                        progressBar1.Visible = false;
                                        comboBox1.Focus();
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                MessageBox.Show("Error al validar la antigüedad de la nota de crédito por API.");
                                button1.Enabled = true;
                                progressBar1.Visible = false;
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Error de red al validar Nota Crédito: " + ex.Message);
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        return;
                    }
                }

                double totalFactura;
                // The save stops when the total does not parse or is below zero. Zero is accepted.
                if (!double.TryParse(txttotalfactura.Text, out totalFactura) || totalFactura < 0)
                {
                    MessageBox.Show("Una factura en negativo no es posible.");
                    button1.Enabled = true;
                    progressBar1.Visible = false;
                    return;
                }

                progressBar1.Value = 20;
                // The change sent is forced to "0.00" in wallet mode or when realizaPago() returns
                // true. Otherwise txtcambio is parsed as decimal, rounded to two places and
                // written back. Math.Round on a decimal defaults to midpoint-to-even, so 3.456
                // becomes 3.46 and 2.345 becomes 2.34. Change text that does not parse stops the
                // save.
                string elcambio = "0.00";
                if (realizaPago() || eswallet == "S")
                {
                    txtcambio.Text = "0.00";
                    elcambio = "0.00";
                }
                else
                {
                    decimal cambioNumerico;
                    if (decimal.TryParse(txtcambio.Text, out cambioNumerico))
                    {
                        elcambio = Math.Round(cambioNumerico, 2).ToString("F2");
                        txtcambio.Text = elcambio; 
                    }
                    else
                    {
                        MessageBox.Show("Error en el valor del cambio");
                        button1.Enabled = true;
                        progressBar1.Visible = false;
                        return;
                    }
                }

                double total = Convert.ToDouble(txttotalfactura.Text);
                double iva = Math.Round(total - (total / 1.13), 2);
                double subtotal = Math.Round(total - iva, 2);

                // Each grid row becomes a detail object. Convert.ToDecimal throws on a DBNull or
                // non-numeric quantity, price or total, and the outer catch then marks the sale as
                // not saved.
                var listaDetalles = new List<object>();
                foreach (DataRow row in pos.detalledelgrid.Rows)
                {
                    listaDetalles.Add(new
                    {
                        codigo_barra = row["codigo_barra"].ToString(),
                        codigo = row["codigo"].ToString(),
                        descripcion = row["descripcion"].ToString(),
                        cantidad = Convert.ToDecimal(row["cantidad"]),
                        precio = Convert.ToDecimal(row["precio"]),
                        total = Convert.ToDecimal(row["total"])
                    });
                }

                var ventaData = new
                {
                    id_sucursal = Convert.ToInt32(pos.vsucursal),
                    id_punto_venta = Convert.ToInt32(pos.vpunto),
                    id_bodega = Convert.ToInt32(pos.vbodega),
                    id_tipo_documento = Convert.ToInt32(pos.vtipodocumento),
                    fecha = DateTime.ParseExact(pos.vfecha, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd"),
                    numero_documento = Convert.ToInt64(pos.vnumerodocumento),
                    id_cliente = Convert.ToInt32(txtcodcliente.Text),
                    nombre_cliente = txtnombrecliente.Text,
                    nrc = txtdui.Text,
                    nit = txtnit.Text,
                    giro = txtgiro.Text,
                    direccion = txtdireccion.Text,
                    telefono = txttelefono.Text,
                    subtotal = subtotal,
                    total = total,
                    iva = iva,
                    v_efe = string.IsNullOrEmpty(txtefectivo.Text) ? 0 : Convert.ToDouble(txtefectivo.Text),
                    v_tar = isValortarjetaValid ? valortarjeta : 0,
                    v_tar_efe = isValorTarjetaEfectivoValid ? valorTarjetaEfectivo : 0,
                    v_qr = string.IsNullOrEmpty(txttarjetaqr.Text) ? 0 : Convert.ToDouble(txttarjetaqr.Text),
                    v_wallet = string.IsNullOrEmpty(txtvalorwallet.Text) ? 0 : Convert.ToDouble(txtvalorwallet.Text),
                    v_wa_efe = string.IsNullOrEmpty(txtwalletefectivo.Text) ? 0 : Convert.ToDouble(txtwalletefectivo.Text),
                    v_wa_tar = string.IsNullOrEmpty(txtwallettarjeta.Text) ? 0 : Convert.ToDouble(txtwallettarjeta.Text),
                    v_wa_qr = string.IsNullOrEmpty(txtwalletqr.Text) ? 0 : Convert.ToDouble(txtwalletqr.Text),
                    v_saldo_wallet = string.IsNullOrEmpty(txtsaldowallet.Text) ? 0 : Convert.ToDouble(txtsaldowallet.Text),
                    v_valor_qr = string.IsNullOrEmpty(txtvalorqr.Text) ? 0 : Convert.ToDouble(txtvalorqr.Text),
                    v_qr_efe = string.IsNullOrEmpty(txtefectivoqr.Text) ? 0 : Convert.ToDouble(txtefectivoqr.Text),
                    v_qr_tar = string.IsNullOrEmpty(txtqrtarjeta.Text) ? 0 : Convert.ToDouble(txtqrtarjeta.Text),
                    cambio = Convert.ToDouble(elcambio),
                    usuario = login.vusuariolog,
                    numero_autorizacion = numero_autorizacion.Text,
                    codigo_vale = textBox1.Text,
                    id_venta_referencia = idVentaReferencia,
                    detalles = listaDetalles
                };

                progressBar1.Value = 40;
                int idVentaGenerada = 0;
                string vFormato = "";
                
                // The sale is inserted with a POST that has a 60 second timeout, with isKey=true
                // added only for key clients. On success the body must be a JSON object carrying
                // id_venta. If that key is missing, the lookup throws into the outer catch. On a
                // non-success status the server's body is shown, pos.seguardo becomes "N" and the
                // form stays open so the save can be retried.
                using (var client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(60);
                    var serializer = new JavaScriptSerializer();
                    var jsonContent = new StringContent(serializer.Serialize(ventaData), Encoding.UTF8, "application/json");
                    string urlIns = $"{login.vApiUrl}" + "/ventas" + (clienteEsKey == "S" ? "?isKey=true" : "");
                    var response = await client.PostAsync(urlIns, jsonContent);
                    if (response.IsSuccessStatusCode)
                    {
                        string jsonString = await response.Content.ReadAsStringAsync();
                        var resultDict = serializer.Deserialize<Dictionary<string, object>>(jsonString);
                        idVentaGenerada = Convert.ToInt32(resultDict["id_venta"]);
                    }
                    else
                    {
                        string errorContent = await response.Content.ReadAsStringAsync();
                        MessageBox.Show("Error al guardar la venta: " + errorContent);
                        pos.seguardo = "N";
                        progressBar1.Visible = false;
                        button1.Enabled = true;
                        return;
                    }
                }

                progressBar1.Value = 70;

                // For non-key clients, electronic document generation is requested with an empty
                // POST. Its status code is not inspected. Only an exception, such as a network
                // error or timeout, produces a warning, and the flow carries on to printing
                // because the sale already exists.
                if (clienteEsKey != "S")
                {
                    try
                    {
                        using (var clientDTE = new HttpClient())
                        {
                            clientDTE.Timeout = TimeSpan.FromSeconds(30);
                            await clientDTE.PostAsync($"{login.vApiUrl}" + $"ventas/{idVentaGenerada}/generar-dte", null);
                        }
                    }
                    catch (Exception dteEx)
                    {
                        string mensajeFacturacion = $"Error en el sistema de facturación electrónica." +
                            $"El sistema no pudo procesar la factura electrónica." +
                            $"Detalles técnicos: {dteEx.Message}";
                        MessageBox.Show(mensajeFacturacion, "Error de Facturación Electrónica", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                progressBar1.Value = 85;

                // Key clients always use TKEY.rpt, and the other clients use the template for
                // document types 1 to 4. Any other type leaves vFormato empty, so Path.Combine
                // points at the reports folder itself. File.Exists returns false for a folder,
                // which leads to the template-not-found message instead of a print.
                if (clienteEsKey == "S")
                {
                    vFormato = "TKEY.rpt";
                }
                else
                {
                    if (pos.vtipodocumento == "1") vFormato = "TK.rpt";
                    if (pos.vtipodocumento == "2") vFormato = "FP.rpt";
                    if (pos.vtipodocumento == "3") vFormato = "CF.rpt";
                    if (pos.vtipodocumento == "4") vFormato = "NC.rpt";
                }

                try
                {
                    // Report rows are fetched with omitirDTE=false. MaxJsonLength is raised to
                    // Int32.MaxValue so a large report payload can be deserialized. A non-success
                    // status skips printing and email with no message.
                    using (var clientRep = new HttpClient())
                    {
                        clientRep.Timeout = TimeSpan.FromSeconds(30);
                        string urlRep = $"{login.vApiUrl}/ventas/{idVentaGenerada}/reporte-formato?omitirDTE=false" + (clienteEsKey == "S" ? "&isKey=true" : "");
                        var responseRep = await clientRep.GetAsync(urlRep);
                        if (responseRep.IsSuccessStatusCode)
                        {
                            string jsonString = await responseRep.Content.ReadAsStringAsync();
                            var serializer = new JavaScriptSerializer();
                            serializer.MaxJsonLength = Int32.MaxValue;
                            var reportData = serializer.Deserialize<List<Dictionary<string, object>>>(jsonString);
                            DataTable dtbformato = ListToDataTable(reportData);

                            string vRuta = Application.StartupPath;
                            // Templates are looked up in a reports folder under the application's
                            // startup path.
                            string reportePath = Path.Combine(vRuta, "reports", vFormato);

                            if (!File.Exists(reportePath))
                            {
                                MessageBox.Show("No se encontró la plantilla de reporte: " + reportePath);
                            }
                            else
                            {
                                using (var cryRpt = new ReportDocument())
                                {
                                    cryRpt.Load(reportePath);
                                    cryRpt.SetDataSource(dtbformato);

                                    // The printer is overridden only when login.vImpresorVentas is
                                    // set. Otherwise the printer saved in the template is used.
                                    if (!string.IsNullOrWhiteSpace(login.vImpresorVentas))
                                    {
                                        cryRpt.PrintOptions.PrinterName = login.vImpresorVentas;
                                    }

                                    cryRpt.Refresh();
                                    // Both branches print one uncollated copy, and a start and end
                                    // page of 0 prints every page. The only difference is that
                                    // non-wallet, non-QR sales move the bar to 90 first.
                                    if (eswallet == "S" || esQR == "S")
                                        cryRpt.PrintToPrinter(1, false, 0, 0);
                                    else
                                    {
                                        progressBar1.Value = 90;
                                        cryRpt.PrintToPrinter(1, false, 0, 0);
                                    }
                                }
                            }
                            
                            progressBar1.Value = 95;
                            // The email address comes from txtcorreo when it is filled, otherwise
                            // from the first report row's correo field, and otherwise it is empty.
                            // The send request goes out only for non-key clients with a non-empty
                            // address, and its response is not checked.
                            string correoCliente = !string.IsNullOrWhiteSpace(txtcorreo.Text) ? txtcorreo.Text : (reportData.Count > 0 && reportData[0].ContainsKey("correo") ? reportData[0]["correo"]?.ToString() : string.Empty);
                            
                            if (clienteEsKey != "S" && !string.IsNullOrWhiteSpace(correoCliente))
                            {
                                using (var clientEmail = new HttpClient())
                                {
                                    clientEmail.Timeout = TimeSpan.FromSeconds(30);
                                    var mailData = new { correo = correoCliente };
                                    var jsonMail = new StringContent(serializer.Serialize(mailData), Encoding.UTF8, "application/json");
                                    await clientEmail.PostAsync($"{login.vApiUrl}" + $"ventas/{idVentaGenerada}/enviar-correo-dte", jsonMail);
                                }
                            }
                        }
                    }
                }
                catch (Exception rex)
                {
                    // A failure while fetching, printing or emailing only shows a message. The
                    // method still goes on to mark the sale as saved.
                    MessageBox.Show("Error al imprimir / obtener reporte: " + rex.Message);
                }
                progressBar1.Value = 100;
                
                // For non-key clients on document type "4", VerificarResultadoDteNotaCredito is
                // called with the new sale id before the form is hidden.
                if (clienteEsKey != "S" && pos.vtipodocumento == "4")
                {
                    VerificarResultadoDteNotaCredito(idVentaGenerada.ToString());
                }
                // pos.seguardo is set to "S" only on this path. The form is hidden rather than
                // closed.
                pos.seguardo = "S";
                progressBar1.Visible = false;
                this.Hide();
                #endregion
            }
            catch (Exception ex)
            {

                // Any other exception, such as a parse error while building the payload or a
                // network failure on the insert, sets pos.seguardo to "N" and hides the form.
                // Unlike the validation returns, this path leaves button1 disabled.
                MessageBox.Show(ex.Message);
                pos.seguardo = "N";
                progressBar1.Visible = false;
                this.Hide();

            }
        }
        #endregion
    }
}
