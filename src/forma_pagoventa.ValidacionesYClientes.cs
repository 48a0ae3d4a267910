/*
 * Drives the payment and customer part of a sales form. Four function keys choose a payment mode
 * (cash, card, wallet or QR). Each mode enables its own group of amount boxes, and every mode
 * switch zeroes all of them. In the card, wallet and QR modes the parts typed must add up to the
 * invoice total, to the cent, before focus moves on to the authorization number. Shared form state
 * decides whether an authorization number is required and when the confirm button is enabled: the
 * mode flags, the amount boxes, numero_autorizacion and button1. Customer data comes from a web
 * API through name or DUI autocomplete, and a checkbox loads the customer's earlier sales from the
 * database so one can be picked as a reference in idventaref.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Net.Http;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        #region Control de Selección de Método de Pago
        /// <summary>
        /// Handles F1 to F4 pressed in txtqrtarjeta; other keys do nothing. Each key sets the four
        /// mode flags, enables only that mode's boxes, writes "0.00" to every amount box and the
        /// change, and focuses the mode's first box. Writing txtqrtarjeta's text raises
        /// txtqrtarjeta_TextChanged. When that box does not have the focus, this refreshes the
        /// authorization requirement.
        /// </summary>
        private void txtqrtarjeta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F1)
                {
                    // The flags are the strings "S" and "N". After any of the four keys, exactly
                    // one of them is "S".
                    esefectivo = "S";
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "N";
                    txtefectivo.Text = "0.00";

                    // Habilitar solo el campo de efectivo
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

                    // Resetear todos los valores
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
                // Card mode enables three boxes: the card amount, a cash part and a QR part. Their
                // sum is checked by the txttarjetaqr handlers.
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
                    // Focus starts on the card amount, the first of the three boxes in the card
                    // split.
                    txtvalortarjeta.Focus();

                }
                // Wallet mode enables the cash, card and QR parts of the wallet split.
                // txtvalorwallet stays disabled here, yet it is still added into the wallet sum
                // and is reset to "0.00" like the others.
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
                    // Focus starts on the cash part of the wallet split.
                    txtwalletefectivo.Focus();
                }
                // QR mode enables the QR value, its cash part and its card part. Their sum is
                // checked by the txtqrtarjeta handlers.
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
                // An exception is only shown. Any flags or boxes already changed before it stay as
                // they are.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Validación de Valores Numéricos
        /// <summary>
        /// KeyPress for txtwalletqr, the last box of the wallet split. It first filters the key,
        /// then on Enter checks the split against the invoice total.
        /// </summary>
        private void txtwalletqr_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            //verifica que solo ingrese punto y numeros
            try
            {
                // Control characters such as Backspace and Enter pass the filter, so editing still
                // works and the Enter check below is reached.
                if (!Char.IsControl(e.KeyChar) && !(Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                {
                    // Setting Handled keeps the character out of the box.
                    e.Handled = true;
                }
                // solo permite un punto decimal
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.')) > -1)
                {
                    // For example, with "3.5" in the box a further '.' is dropped; with "35" it is
                    // accepted.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
            // Enter arrives as '\r', which equals (char)Keys.Return. Every other key stops here
            // once it has been filtered.
            if (e.KeyChar != (char)Keys.Return)
                return;
            try
            {
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                double tarjeta = Math.Round(Convert.ToDouble(txtwallettarjeta.Text), 2);
                double wallet = Math.Round(Convert.ToDouble(txtvalorwallet.Text), 2);
                double efectivo = Math.Round(Convert.ToDouble(txtwalletefectivo.Text), 2);
                double qr = Math.Round(Convert.ToDouble(txtwalletqr.Text), 2);
                // Each part is rounded to two decimals and the sum is rounded again, so binary
                // rounding noise cannot break the equality. For example, 0.1 + 0.2 gives
                // 0.30000000000000004, which rounds to 0.3 and equals a total of 0.30.
                double totalwallet = Math.Round(wallet + efectivo + tarjeta + qr, 2);
                // The wallet split must equal the invoice total exactly to the cent. With a total
                // of 15.00, 10.00 wallet plus 5.00 cash passes, while 14.99 fails.
                if (totalwallet != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    // A mismatch disables the confirm button, and focus stays in this box.
                    button1.Enabled = false;
                }
                else
                {
                    // On a match, focus passes through button1 to numero_autorizacion.
                    // CheckEnableAuthorizationTextBox then decides whether that box stays enabled
                    // and whether button1 is enabled, and it focuses the box again when it enables
                    // it.
                    button1.Focus();
                    numero_autorizacion.Focus();
                    CheckEnableAuthorizationTextBox();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// KeyPress for txttarjetaqr, the last box of the card split. It uses the same key filter
        /// as the wallet box, and on Enter compares card plus cash plus QR with the invoice total.
        /// </summary>
        private void txttarjetaqr_KeyPress(object sender, KeyPressEventArgs e)
        {
            //verifica que solo ingrese punto y numeros
            try
            {
                if (!Char.IsControl(e.KeyChar) && !(Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                {
                    e.Handled = true;
                }
                // solo permite un punto decimal
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.')) > -1)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
            //suma si dan enter y compara valores
            if (e.KeyChar != (char)Keys.Return)
                return;
            try
            {
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                double tarjeta = Math.Round(Convert.ToDouble(txtvalortarjeta.Text), 2);
                double efectivo = Math.Round(Convert.ToDouble(txtvalortarjetaefectivo.Text), 2);
                double qr = Math.Round(Convert.ToDouble(txttarjetaqr.Text), 2);
                // For example, 7.50 card, 2.50 cash and 0.00 QR sum to 10.00, which passes against
                // a total of 10.00.
                double totaltarjeta = Math.Round(tarjeta + efectivo + qr, 2);
                // Both sides are already rounded to two decimals, so rounding them again leaves
                // the comparison the same.
                if (Math.Round(totaltarjeta, 2) != Math.Round(totalventa, 2))
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    // A mismatch sends focus back to the card amount so the split can be corrected
                    // from its first box. button1 is left as it was.
                    txtvalortarjeta.Focus();
                }
                else
                {
                    // On a match the authorization number is next, and the shared check sets its
                    // enabled state and the confirm button.
                    numero_autorizacion.Focus();
                    CheckEnableAuthorizationTextBox();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// KeyPress for txtqrtarjeta, the last box of the QR split. It uses the same filter, and on
        /// Enter compares QR value plus cash plus card with the invoice total.
        /// </summary>
        private void txtqrtarjeta_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Verifica que solo se ingresen números y un punto decimal
            try
            {
                if (!Char.IsControl(e.KeyChar) && !(Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                {
                    e.Handled = true;
                }

                // Solo permite un punto decimal
                if ((e.KeyChar == '.') && ((sender as TextBox).Text.IndexOf('.')) > -1)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Suma y compara valores al presionar Enter
            if (e.KeyChar != (char)Keys.Return)
                return;
            try
            {
                // Convertir valores sin redondear; la suma y el total se comparan en centavos
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                // Because only the sum is rounded, parts of 1.004 three times give 3.012, which
                // rounds to 3.01 and matches a total of 3.01. Rounding each part first, as the
                // card and wallet checks do, would give 3.00.
                double valor = Convert.ToDouble(txtvalorqr.Text);
                double tarjeta = Convert.ToDouble(txtqrtarjeta.Text);
                double efectivo = Convert.ToDouble(txtefectivoqr.Text);

                double totalqr = Math.Round(tarjeta + efectivo + valor, 2);

                if (totalqr != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    // A mismatch keeps focus in txtqrtarjeta and leaves button1 as it was.
                    txtqrtarjeta.Focus();
                }
                else
                {
                    // On a match, focus goes to the authorization number and the shared check
                    // decides whether it is needed.
                    numero_autorizacion.Focus();
                    CheckEnableAuthorizationTextBox();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Repeats the wallet split check when focus leaves txtwalletqr, whether by Tab or by
        /// click. The focus moves made by the Enter handler can raise it too, which repeats the
        /// same comparison.
        /// </summary>
        private void txtwalletqr_Leave(object sender, EventArgs e)
        {
            try
            {
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                double tarjeta = Math.Round(Convert.ToDouble(txtwallettarjeta.Text), 2);
                double wallet = Math.Round(Convert.ToDouble(txtvalorwallet.Text), 2);
                double efectivo = Math.Round(Convert.ToDouble(txtwalletefectivo.Text), 2);
                double qr = Math.Round(Convert.ToDouble(txtwalletqr.Text), 2);
                double totalwallet = Math.Round(wallet + efectivo + tarjeta + qr, 2);

                // A mismatch sends focus to the wallet card box and disables the confirm button.
                if (totalwallet != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    txtwallettarjeta.Focus();
                    button1.Enabled = false;
                }
                else
                {
                    // On a match, only the focus moves to button1.
                    button1.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtwallettarjeta_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the card split comparison again when focus leaves txttarjetaqr, using the same
        /// rounding as the Enter check.
        /// </summary>
        private void txttarjetaqr_Leave(object sender, EventArgs e)
        {
            //compara los valores de la tarjeta
            try
            {
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                double tarjeta = Math.Round(Convert.ToDouble(txtvalortarjeta.Text), 2);
                double efectivo = Math.Round(Convert.ToDouble(txtvalortarjetaefectivo.Text), 2);
                double qr = Math.Round(Convert.ToDouble(txttarjetaqr.Text), 2);
                double totaltarjeta = Math.Round(tarjeta + efectivo + qr, 2);
                if (Math.Round(totaltarjeta, 2) != Math.Round(totalventa, 2))
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    // Unlike the Enter path, a mismatch here also disables the confirm button
                    // before focus returns to the card amount.
                    button1.Enabled = false;
                    txtvalortarjeta.Focus();
                }
                else
                {
                    // On a match, focus moves to the authorization number without running the
                    // authorization check again.
                    numero_autorizacion.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// When focus leaves the last QR field, the QR split is checked again with the same
        /// comparison in cents as on Enter.
        /// </summary>
        private void txtqrtarjeta_Leave(object sender, EventArgs e)
        {
            try
            {
                // Convertir valores sin redondear; la suma y el total se comparan en centavos
                double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                double valor = Convert.ToDouble(txtvalorqr.Text);
                double tarjeta = Convert.ToDouble(txtqrtarjeta.Text);
                double efectivo = Convert.ToDouble(txtefectivoqr.Text);

                double totalqr = Math.Round(tarjeta + efectivo + valor, 2);

                if (totalqr != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    // A mismatch sends focus to the QR value, the first box of the split, and
                    // disables the confirm button.
                    txtvalorqr.Focus();
                    button1.Enabled = false;
                }
                else
                {
                    numero_autorizacion.Focus();
                    CheckEnableAuthorizationTextBox();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtwalletqr_TextChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Decides whether an authorization number is needed: it is needed when any of six non-cash
        /// boxes parses to more than zero. Those boxes are the card amount, the card split's QR
        /// part, the wallet card and QR parts, the QR value and the QR card part. Cash boxes and
        /// txtvalorwallet are not counted. For example, a cash-only sale leaves the box disabled at
        /// "0" with button1 enabled. A card amount of 7.50 requires the number.
        /// </summary>
        private void CheckEnableAuthorizationTextBox()
        {
            // Intentar convertir los valores ingresados a doubles
            bool isValorTarjetaValid = double.TryParse(txtvalortarjeta.Text, out double valorTarjeta);
            bool isTarjetaQrValid = double.TryParse(txttarjetaqr.Text, out double tarjetaQr);
            bool isWalletTarjetaValid = double.TryParse(txtwallettarjeta.Text, out double walletTarjeta);
            bool isWalletQrValid = double.TryParse(txtwalletqr.Text, out double walletQr);
            bool isValorQrValid = double.TryParse(txtvalorqr.Text, out double valorQr);
            bool isQrTarjetaValid = double.TryParse(txtqrtarjeta.Text, out double qrTarjeta);

            // Verificar si alguno de los valores es mayor a 0
            bool shouldEnableAuth = (isValorTarjetaValid && valorTarjeta > 0) ||
                                     (isTarjetaQrValid && tarjetaQr > 0) ||
                                     (isWalletTarjetaValid && walletTarjeta > 0) ||
                                     (isWalletQrValid && walletQr > 0) ||
                                     (isValorQrValid && valorQr > 0) ||
                                     (isQrTarjetaValid && qrTarjeta > 0);

            // When an authorization number is asked for, the confirm button waits for one other
            // than "0"; otherwise it is enabled.
            if (shouldEnableAuth)
            {
                numero_autorizacion.Enabled = true;
                numero_autorizacion.Focus();
                // The comparison is on the exact text "0". After a sale that needed no
                // authorization the box holds "0", so button1 stays disabled until another value
                // is typed. numero_autorizacion_TextChanged re-evaluates the button on every edit.
                button1.Enabled = numero_autorizacion.Text != "0"; // Habilitar el botón con autorización
            }
            else
            {
                numero_autorizacion.Enabled = false;
                // Writing "0" raises numero_autorizacion_TextChanged, whose CheckEnableButton1
                // disables button1 when no amount is over zero. The next statement enables it
                // again, so these two statements must stay in this order.
                numero_autorizacion.Text = "0"; // Mantener en 0 si ningún valor es mayor a 0
                button1.Enabled = true; // Habilitar el botón para continuar
            }
        }

        /// <summary>
        /// Same test as CheckEnableAuthorizationTextBox, but txtvalorwallet is counted too, and a
        /// message is shown when a number is needed but the box is blank or "0".
        /// numero_autorizacion's text is never changed here. button1 is enabled only when an
        /// authorization is required and given, so with every amount at zero it ends disabled.
        /// </summary>
        private void CheckEnableAuthorizationTextBoxWallet()
        {
            // Intentar convertir los valores ingresados a doubles
            bool isValorTarjetaValid = double.TryParse(txtvalortarjeta.Text, out double valorTarjeta);
            bool isTarjetaQrValid = double.TryParse(txttarjetaqr.Text, out double tarjetaQr);
            bool isWalletTarjetaValid = double.TryParse(txtwallettarjeta.Text, out double walletTarjeta);
            bool isWalletQrValid = double.TryParse(txtwalletqr.Text, out double walletQr);
            bool isValorQrValid = double.TryParse(txtvalorqr.Text, out double valorQr);
            bool isQrTarjetaValid = double.TryParse(txtqrtarjeta.Text, out double qrTarjeta);
            bool isValorWalletValid = double.TryParse(txtvalorwallet.Text, out double valorWallet);

            // Verificar si alguno de los valores es mayor a 0
            bool shouldEnableAuth = (isValorTarjetaValid && valorTarjeta > 0) ||
                                     (isTarjetaQrValid && tarjetaQr > 0) ||
                                     (isWalletTarjetaValid && walletTarjeta > 0) ||
                                     (isWalletQrValid && walletQr > 0) ||
                                     (isValorQrValid && valorQr > 0) ||
                                     (isValorWalletValid && valorWallet > 0) ||
                                     (isQrTarjetaValid && qrTarjeta > 0);

            // The box's enabled state follows the result directly, with no focus change.
            numero_autorizacion.Enabled = shouldEnableAuth;

            // Si está habilitado pero el número de autorización está vacío o es "0", mostrar error
            if (shouldEnableAuth && (string.IsNullOrWhiteSpace(numero_autorizacion.Text) || numero_autorizacion.Text == "0"))
            {
                MessageBox.Show("Por favor, ingrese un número de autorización diferente de '0'.");
            }

            // Habilitar el botón solo si se requiere autorización y el número es diferente de "0"
            button1.Enabled = shouldEnableAuth && numero_autorizacion.Text != "0";
        }




        // Este evento se disparará cada vez que cambie el texto en numero_autorizacion
        private void numero_autorizacion_TextChanged(object sender, EventArgs e)
        {
            // Every edit of the authorization number re-evaluates button1, including edits written
            // by the code itself, such as the "0" reset.
            CheckEnableButton1();
        }

        // Función para verificar y habilitar el botón1
        private void CheckEnableButton1()
        {
            // Intentar convertir los valores ingresados a doubles
            bool isValorTarjetaValid = double.TryParse(txtvalortarjeta.Text, out double valorTarjeta);
            bool isTarjetaQrValid = double.TryParse(txttarjetaqr.Text, out double tarjetaQr);
            bool isWalletTarjetaValid = double.TryParse(txtwallettarjeta.Text, out double walletTarjeta);
            bool isWalletQrValid = double.TryParse(txtwalletqr.Text, out double walletQr);
            bool isValorQrValid = double.TryParse(txtvalorqr.Text, out double valorQr);
            bool isQrTarjetaValid = double.TryParse(txtqrtarjeta.Text, out double qrTarjeta);

            // Verificar si alguno de los valores es mayor a 0
            bool shouldEnableAuth = (isValorTarjetaValid && valorTarjeta > 0) ||
                                     (isTarjetaQrValid && tarjetaQr > 0) ||
                                     (isWalletTarjetaValid && walletTarjeta > 0) ||
                                     (isWalletQrValid && walletQr > 0) ||
                                     (isValorQrValid && valorQr > 0) ||
                                     (isQrTarjetaValid && qrTarjeta > 0);

            // Habilitar o deshabilitar botón1 solo si numero_autorizacion es diferente de "0"
            button1.Enabled = shouldEnableAuth && numero_autorizacion.Text != "0";
        }



        /// <summary>
        /// Loading a customer writes txtcodcliente, so picking a customer from either list always
        /// zeroes these payment amounts, the wallet split and the change.
        /// </summary>
        private void txtcodcliente_TextChanged(object sender, EventArgs e)
        {
            // Only the texts change. The mode flags and which boxes are enabled stay as the last
            // function key left them.
            txtefectivo.Text = "0.00";
            txtvalortarjetaefectivo.Text = "0.00";
            txtcambio.Text = "0.00";
            txtvalortarjeta.Text = "0.00";
            txttarjetaqr.Text = "0.00";
            txtvalorwallet.Text = "0.00";
            txtwalletefectivo.Text = "0.00";
            txtwallettarjeta.Text = "0.00";
            txtwalletqr.Text = "0.00";
            txtvalorqr.Text = "0.00";
            txtefectivoqr.Text = "0.00";
            // When txtqrtarjeta's text actually changes and the box lacks focus, its TextChanged
            // runs CheckEnableAuthorizationTextBox. With every amount now zero, that disables the
            // authorization box, sets it to "0" and enables button1.
            txtqrtarjeta.Text = "0.00";

        }

        private void txtvalortarjeta_TextChanged(object sender, EventArgs e)
        {
        }

        private void txttarjetaqr_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtwallettarjeta_TextChanged(object sender, EventArgs e)
        {

        }


        private void txtvalorqr_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtqrtarjeta_TextChanged(object sender, EventArgs e)
        {
            // An edit made by the program (a mode switch, a new customer) refreshes the
            // authorization requirement at once; what the cashier types waits for the split check
            // on Enter or on leaving the field.
            if (!txtqrtarjeta.Focused)
                CheckEnableAuthorizationTextBox();
        }


        /// <summary>
        /// Enter in the authorization box moves focus to button1. SuppressKeyPress keeps the Enter
        /// out of the KeyPress handler below and out of the box.
        /// </summary>
        private void numero_autorizacion_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                button1.Focus();
                e.SuppressKeyPress = true;
            }
        }


        /// <summary>
        /// Only letters, digits and control characters are accepted, so for example '-' or a space
        /// is dropped. Char.IsLetterOrDigit also accepts letters outside ASCII.
        /// </summary>
        private void numero_autorizacion_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsLetterOrDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void txtwalletefectivo_TextChanged(object sender, EventArgs e)
        {

        }



        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // textBox1 can be edited only while checkBox1 is checked; unchecking keeps its text.
            textBox1.Enabled = checkBox1.Checked;
        }

        /// <summary>
        /// Opens crear_clientes_cf without waiting for it. This handler reads nothing back from it.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            crear_clientes_cf nuevoCliente = new crear_clientes_cf();
            nuevoCliente.Show();
        }

        private void txtdireccion_TextChanged(object sender, EventArgs e)
        {

        }

        private void txttelefono_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// DUI autocomplete. From three characters on, it sends a GET to the API and fills listBox2
        /// with the "dui" value of each object in the JSON array it gets back. Being async void,
        /// each keystroke starts its own request, and a reply that finishes later overwrites the
        /// list.
        /// </summary>
        private async void txtdui_TextChanged(object sender, EventArgs e)
        {
            // Below three characters no request is made and the list is hidden; for example "01"
            // hides it and "012" searches.
            if (txtdui.Text.Length >= 3)
            {
                try
                {
                    // Each request uses its own HttpClient, which is disposed when the using block
                    // ends.
                    using (var client = new HttpClient())
                    {
                        // A reply slower than ten seconds makes the request throw. The catch below
                        // then hides the list.
                        client.Timeout = TimeSpan.FromSeconds(10);
                        // Uri.EscapeDataString encodes the typed text so spaces or '&' cannot
                        // break the query; for example "01 2" is sent as "01%202".
                        string url = login.vApiUrl + "clientes/autocomplete-dui?search=" + Uri.EscapeDataString(txtdui.Text);
                        
                        // After the await, execution resumes on the form's UI thread, so listBox2
                        // can be changed directly.
                        var response = await client.GetAsync(url);
                        if (response.IsSuccessStatusCode)
                        {
                            string json = await response.Content.ReadAsStringAsync();
                            var serializer = new JavaScriptSerializer();
                            // A JSON null, an item without "dui" or a null "dui" value throws
                            // inside this block, and each of these ends in the silent catch with
                            // the list hidden.
                            var resultados = serializer.Deserialize<List<Dictionary<string, object>>>(json);

                            // The list is cleared only after a successful reply. A failed request
                            // hides it but leaves the old items in it.
                            listBox2.Items.Clear();

                            foreach (var item in resultados)
                            {
                                listBox2.Items.Add(item["dui"].ToString());
                            }

                            // The list is shown only when there is at least one match and the DUI
                            // is being typed, not written by a customer lookup.
                            listBox2.Visible = listBox2.Items.Count > 0 && txtdui.Focused;
                        }
                        else
                        {
                            listBox2.Visible = false;
                        }
                    }
                }
                catch (Exception)
                {
                    // Manejo de errores silencioso
                    listBox2.Visible = false;
                }
            }
            else
            {
                listBox2.Visible = false;
            }
        }

        /// <summary>
        /// Name autocomplete. It follows the DUI pattern, with the search endpoint and the
        /// "nombre_cliente" key of each result, and fills listBox1.
        /// </summary>
        private async void txtnombrecliente_TextChanged(object sender, EventArgs e)
        {
            if (txtnombrecliente.Text.Length >= 3)
            {
                try
                {
                    using (var client = new HttpClient())
                    {
                        client.Timeout = TimeSpan.FromSeconds(10);
                        string url = login.vApiUrl + "/clientes/autocomplete?search=" + Uri.EscapeDataString(txtnombrecliente.Text);
                        
                        var response = await client.GetAsync(url);
                        if (response.IsSuccessStatusCode)
                        {
                            string json = await response.Content.ReadAsStringAsync();
                            var serializer = new JavaScriptSerializer();
                            var resultados = serializer.Deserialize<List<Dictionary<string, object>>>(json);

                            listBox1.Items.Clear();

                            foreach (var item in resultados)
                            {
                                listBox1.Items.Add(item["nombre_cliente"].ToString());
                            }

                            // As with the DUI list, it is shown only while the name box has the
                            // focus and the results are not empty.
                            listBox1.Visible = listBox1.Items.Count > 0 && txtnombrecliente.Focused;
                        }
                        else
                        {
                            listBox1.Visible = false;
                        }
                    }
                }
                catch (Exception)
                {
                    // Manejo de errores silencioso
                    listBox1.Visible = false;
                }
            }
            else
            {
                listBox1.Visible = false;
            }
        }

        /// <summary>
        /// When a name is picked, it copies the name and hides the list, then fetches that
        /// customer's sale data by name and writes it into the form. Each key read with datos[...]
        /// must exist, or a KeyNotFoundException is shown as a message. Fields written before the
        /// failure keep their new values.
        /// </summary>
        private async void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                // Setting the name raises txtnombrecliente_TextChanged, which starts another
                // autocomplete search with the chosen name; its list stays hidden, as the name
                // box does not have the focus.
                txtnombrecliente.Text = listBox1.SelectedItem.ToString();

                listBox1.Visible = false;

                try
                {
                    using (var client = new HttpClient())
                    {
                        client.Timeout = TimeSpan.FromSeconds(10);
                        // The URL is built from the box text after it was set, so it carries the
                        // selected name, escaped as a single path segment.
                        string url = login.vApiUrl + "/clientes/datos-venta/nombre/" + Uri.EscapeDataString(txtnombrecliente.Text);
                        
                        var response = await client.GetAsync(url);
                        // A non-success reply changes nothing further and shows no message.
                        if (response.IsSuccessStatusCode)
                        {
                            string json = await response.Content.ReadAsStringAsync();
                            var serializer = new JavaScriptSerializer();
                            var datos = serializer.Deserialize<Dictionary<string, object>>(json);

                            txtdireccion.Text = Convert.ToString(datos["direccion"]);
                            txtgiro.Text = Convert.ToString(datos["giro"]);
                            // Writing the customer id raises txtcodcliente_TextChanged when the
                            // text changes, which zeroes every payment amount and the change.
                            txtcodcliente.Text = Convert.ToString(datos["id_cliente"]);
                            // Writing the DUI raises txtdui_TextChanged and starts a DUI
                            // autocomplete search, whose list stays hidden.
                            txtdui.Text = Convert.ToString(datos["dui"]);
                            txtnit.Text = Convert.ToString(datos["nit"]);
                            txtcorreo.Text = Convert.ToString(datos["correo"]);
                            txttelefono.Text = Convert.ToString(datos["telefonos"]);
                            // The ?? only covers keys that are present with a null value; for
                            // example "saldo": null gives "0.00".
                            txtsaldowallet.Text = Convert.ToString(datos["saldo"] ?? "0.00");
                            // clienteEsEmpleado and clienteEsKey are kept as strings and default
                            // to "N" when the API sends null.
                            clienteEsEmpleado = Convert.ToString(datos["empleado"] ?? "N");
                            clienteEsKey = Convert.ToString(datos["es_key"] ?? "N");

                            // The DUI list is hidden as well, so only the filled form remains
                            // after a pick.
                            listBox2.Visible = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error al obtener detalles del cliente por nombre: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// When a DUI is picked, it copies the DUI and hides the list, then fetches that customer's
        /// sale data by DUI and fills the other fields. The missing-key and partial-fill rules are
        /// the same as for the name lookup.
        /// </summary>
        private async void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox2.SelectedItem != null)
            {
                // Setting the DUI raises its TextChanged and starts another DUI autocomplete
                // search, whose list stays hidden.
                txtdui.Text = listBox2.SelectedItem.ToString();
                listBox2.Visible = false;

                try
                {
                    using (var client = new HttpClient())
                    {
                        client.Timeout = TimeSpan.FromSeconds(10);
                        // The DUI text goes into the path as the second segment, between
                        // "clientes" and "datos-venta".
                        string url = login.vApiUrl + "/clientes/" + txtdui.Text + "/datos-venta";
                        
                        var response = await client.GetAsync(url);
                        if (response.IsSuccessStatusCode)
                        {
                            string json = await response.Content.ReadAsStringAsync();
                            var serializer = new JavaScriptSerializer();
                            var datos = serializer.Deserialize<Dictionary<string, object>>(json);

                            // Writing the name raises txtnombrecliente_TextChanged and starts a
                            // name search; its list stays hidden unless the name box has the
                            // focus.
                            txtnombrecliente.Text = Convert.ToString(datos["nombre_cliente"]);
                            txtdireccion.Text = Convert.ToString(datos["direccion"]);
                            txtgiro.Text = Convert.ToString(datos["giro"]);
                            // As in the name lookup, a changed customer id zeroes all payment
                            // amounts through txtcodcliente_TextChanged.
                            txtcodcliente.Text = Convert.ToString(datos["id_cliente"]);
                            txtnit.Text = Convert.ToString(datos["nit"]);
                            txtcorreo.Text = Convert.ToString(datos["correo"]);
                            txttelefono.Text = Convert.ToString(datos["telefonos"]);
                            txtsaldowallet.Text = Convert.ToString(datos["saldo"] ?? "0.00");
                            clienteEsEmpleado = Convert.ToString(datos["empleado"] ?? "N");
                            clienteEsKey = Convert.ToString(datos["es_key"] ?? "N");

                            // The name list is hidden too, so a pending name search cannot leave
                            // it open.
                            listBox1.Visible = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error al obtener detalles del cliente por DUI: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Enter in the name box enables the cash box and moves focus there, whatever payment mode
        /// is set. The mode flags and the other boxes are not changed.
        /// </summary>
        private void txtnombrecliente_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                txtefectivo.Enabled = true;
                txtefectivo.Focus();
            }
        }

        /// <summary>
        /// Enter in the DUI box does the same as in the name box: it enables the cash box and
        /// focuses it.
        /// </summary>
        private void txtdui_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                txtefectivo.Enabled = true;
                txtefectivo.Focus();
            }
        }

        /// <summary>
        /// Enter in the NIT box also enables and focuses the cash box.
        /// </summary>
        private void txtnit_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                txtefectivo.Enabled = true;
                txtefectivo.Focus();
            }
        }

        private void txtnombrecliente_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtdui_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtnit_KeyDown(object sender, KeyEventArgs e)
        {
        }

        

        /// <summary>
        /// Runs on any change, checked or unchecked, and only enables the name, email, DUI and NIT
        /// boxes; this handler never disables them.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            txtnombrecliente.Enabled = true;
            txtcorreo.Enabled = true;
            txtdui.Enabled = true;
            txtnit.Enabled = true;
        }

        /// <summary>
        /// Checking shows comboBox1 and loads the current customer's sales, which needs a customer
        /// id that is neither empty nor "0". Unchecking hides and empties the combo and clears
        /// idventaref.
        /// </summary>
        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (checkBox3.Checked)
                {
                    // Mostrar el combobox para selección de números de documento
                    comboBox1.Visible = true;
                    
                    // Cargar los números de documento del cliente seleccionado
                    if (!string.IsNullOrEmpty(txtcodcliente.Text) && txtcodcliente.Text != "0")
                    {
                        CargarNumerosDocumentoCliente();
                    }
                    else
                    {
                        MessageBox.Show("Primero debe seleccionar un cliente para mostrar sus números de documento.");
                        // Unchecking here runs this handler again with Checked false, which
                        // already hides the combo and clears idventaref. The next statement
                        // repeats the hide.
                        checkBox3.Checked = false;
                        comboBox1.Visible = false;
                    }
                }
                else
                {
                    // Ocultar el combobox si no está marcado
                    comboBox1.Visible = false;
                    comboBox1.Items.Clear();
                    comboBox1.Text = "";
                    idventaref = ""; // Limpiar la referencia
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al cambiar el estado: " + ex.Message);
            }
        }

        #region Métodos para el ComboBox de Referencias
        /// <summary>
        /// Reads the customer's sales from the ventas table, newest date first and then highest id,
        /// and adds each row as an anonymous object with DisplayText and IdVenta.
        /// comboBox1_SelectedIndexChanged reads IdVenta back by reflection.
        /// </summary>
        private void CargarNumerosDocumentoCliente()
        {
            try
            {
                comboBox1.Items.Clear();
                // DisplayMember makes the combo show DisplayText rather than the anonymous
                // object's ToString.
                comboBox1.DisplayMember = "DisplayText";
                comboBox1.ValueMember = "IdVenta";
                
                using (SqlConnection conn = new SqlConnection(login.cCadenaConeccion))
                {
                    conn.Open();
                    // The SQL maps tipo_documento '1' to '4' to the short codes shown, and any
                    // other value to 'OTRO'.
                    string query = @"
                        SELECT v.id_venta, v.numero_documento, v.fecha_documento, v.total, 
                               CASE 
                                   WHEN v.tipo_documento = '1' THEN 'TK'
                                   WHEN v.tipo_documento = '2' THEN 'FP'
                                   WHEN v.tipo_documento = '3' THEN 'CF'
                                   WHEN v.tipo_documento = '4' THEN 'NC'
                                   ELSE 'OTRO'
                               END as tipo_doc
                        FROM ventas v 
                        WHERE v.id_cliente = @IdCliente 
                        ORDER BY v.fecha_documento DESC, v.id_venta DESC";
                    
                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        // The customer id is passed as a parameter taken from txtcodcliente's
                        // text, not concatenated into the SQL.
                        cmd.Parameters.AddWithValue("@IdCliente", txtcodcliente.Text);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string numeroDocumento = reader["numero_documento"].ToString();
                                // Convert.ToDateTime and Convert.ToDecimal throw on a database
                                // null. That ends the loading with the message in the catch, and
                                // the items added so far remain.
                                string fechaDocumento = Convert.ToDateTime(reader["fecha_documento"]).ToString("dd/MM/yyyy");
                                // "F2" formats the total with exactly two decimals, for example
                                // 0.75.
                                string total = Convert.ToDecimal(reader["total"]).ToString("F2");
                                string tipoDoc = reader["tipo_doc"].ToString();
                                string idVenta = reader["id_venta"].ToString();
                                
                                // Formatear para mostrar: "TK-000043 | 18/09/2025 | $0.75"
                                string displayText = tipoDoc + "-" + numeroDocumento + " | " + fechaDocumento + " | $" + total;
                                
                                // Crear objeto con valor y texto para mostrar
                                comboBox1.Items.Add(new { DisplayText = displayText, IdVenta = idVenta });
                            }
                        }
                    }
                }

                // Seleccionar el primer item si hay alguno
                if (comboBox1.Items.Count > 0)
                {
                    // Selecting index 0 raises comboBox1_SelectedIndexChanged, so idventaref holds
                    // the newest sale's id right after loading.
                    comboBox1.SelectedIndex = 0;
                }
                else
                {
                    // With no rows, unchecking the box runs the checkBox3 handler's else branch,
                    // which also clears idventaref.
                    MessageBox.Show("No se encontraron ventas para este cliente.");
                    checkBox3.Checked = false;
                    comboBox1.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // On failure, the checkbox and the combo stay as they are.
                MessageBox.Show("Error al cargar los números de documento del cliente: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the IdVenta of the selected item into idventaref. Reflection is needed because
        /// the items are anonymous objects. idventaref becomes "" when nothing is selected, the
        /// property is missing or its value is null.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (comboBox1.SelectedItem != null)
                {
                    // Obtener el ID de la venta seleccionada
                    var itemSeleccionado = comboBox1.SelectedItem;
                    // GetProperty returns null for an item of another type without IdVenta, which
                    // leads to the empty reference below.
                    var propertyInfo = itemSeleccionado.GetType().GetProperty("IdVenta");
                    if (propertyInfo != null)
                    {
                        idventaref = propertyInfo.GetValue(itemSeleccionado)?.ToString() ?? "";
                    }
                    else
                    {
                        idventaref = "";
                    }
                }
                else
                {
                    idventaref = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error al seleccionar el número de documento: " + ex.Message);
                // Any exception also clears the reference, so a failed pick leaves no earlier sale
                // id behind.
                idventaref = "";
            }
        }

        #endregion
    }
}
