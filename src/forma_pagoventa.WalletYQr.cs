/*
 * Keyboard and focus handlers for the payment part of a sales form, where a sale is paid in one of
 * four modes: cash, card, wallet or QR. Pressing F1, F2, F3 or F4 in several amount boxes picks
 * the mode by setting the four "S"/"N" flag fields, enables only that mode's boxes, resets every
 * amount and the change to "0.00", and moves focus to the mode's first box. KeyPress handlers on
 * the QR boxes accept only numeric input and move focus along the group when Enter is pressed. The
 * card Leave handler fills in the cash remainder, and the two wallet Enter handlers check that the
 * wallet amounts add up to the invoice total before passing control on. The flag fields and the
 * text boxes are form state shared by all these handlers, so each mode switch rewrites all of them
 * together.
 */
using System;
using System.Windows.Forms;



namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        /// <summary>
        /// Mode-switch handler for the wallet amount box, identical to the F1–F4 blocks in
        /// txtvalorqr_KeyDown, txtefectivoqr_KeyDown and txttarjetaqr_KeyDown, so a change to one
        /// mode's field set has to be copied into all four handlers. The four checks are separate
        /// ifs rather than else-ifs, but a KeyDown carries one KeyCode, so at most one block runs;
        /// any other key passes through untouched.
        /// </summary>
        private void txtvalorwallet_KeyDown(object sender, KeyEventArgs e)
        {
            // If any assignment throws, the catch only shows the message, so the steps after it
            // are skipped and the form can be left with some boxes reset and others not.
            try
            {

                // F1 selects cash: only txtefectivo is enabled and every other payment box is
                // zeroed and locked.
                if (e.KeyCode == Keys.F1)
                {
                    // Exactly one of the four flags is "S" after each mode switch; the flags are
                    // the form-level record of which payment mode is active.
                    esefectivo = "S" ;
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "N";

                    // The cash box is cleared here as well as in the block below, so returning to
                    // cash always starts from zero rather than from a previous entry.
                    txtefectivo.Text = "0.00";

                    // Enable comes before Focus at the end of the block, since a disabled control
                    // cannot take focus and the Focus call would have no effect.
                    txtefectivo.Enabled = true ;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;
                    // The handler's own box is disabled here too, so after F1 the user can only
                    // type into the cash box.
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtwalletqr.Enabled = false;
                    txtvalorqr.Enabled = false;
                    txtefectivoqr.Enabled = false;
                    txtqrtarjeta.Enabled = false;

                    // All ten non-cash amount boxes are zeroed in every mode, so amounts typed
                    // under the previous mode never reach the wallet sum check or the card
                    // remainder.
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

                    // The change shown is reset because the amounts it was based on have just been
                    // cleared.
                    txtcambio.Text = "0.00";

                    // Focus goes to the box just enabled, letting the user type the cash amount
                    // without clicking.
                    txtefectivo.Focus();
                }

                // F2 selects card: enables the card amount, its cash remainder and the card QR
                // box, and focuses the card amount so txtvalortarjeta_Leave can fill the remainder
                // when focus moves on.
                if (e.KeyCode == Keys.F2)
                {
                    esefectivo = "N";
                    estarjeta = "S";
                    eswallet = "N";
                    esQR = "N";

                    txtefectivo.Text = "0.00";

                    txtefectivo.Enabled = false;
                    // Three boxes are enabled together for card mode; the cash one receives the
                    // value computed in txtvalortarjeta_Leave.
                    txtvalortarjeta.Enabled = true ;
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

                    // Focusing the card amount first means leaving it triggers the remainder
                    // calculation before the other card boxes are used.
                    txtvalortarjeta.Focus();
                }

                // F3 selects wallet: enables the wallet cash, wallet card and wallet QR boxes and
                // focuses the wallet cash box.
                if (e.KeyCode == Keys.F3)
                {
                    esefectivo = "N";
                    estarjeta = "N";
                    eswallet =  "S";
                    esQR = "N";

                    txtefectivo.Text = "0.00";

                    txtefectivo.Enabled = false;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;
                    // The wallet value box stays disabled in wallet mode and is set to "0.00"
                    // below, yet the wallet Enter handlers still add its value into the total they
                    // check.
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

                    // From the wallet cash box the user moves on to the wallet card and QR boxes,
                    // where Enter runs the sum check.
                    txtwalletefectivo.Focus();
                }

                // F4 selects QR: enables the QR amount, QR cash and QR card boxes, which the
                // KeyPress handlers chain together on Enter.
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
                    // These three boxes form the QR group; Enter moves focus from txtvalorqr to
                    // txtefectivoqr to txtqrtarjeta.
                    txtvalorqr.Enabled = true;
                    txtefectivoqr.Enabled =true ;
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

                    // Focus lands on the first box of the QR Enter chain.
                    txtvalorqr.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any exception raised during the switch is shown as a message box and not
                // rethrown, so the key press itself is never cancelled.
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Filters typing in the QR amount box and moves focus to the QR cash box on Enter; the
        /// filter runs first, and Enter, being a control character, passes it untouched.
        /// </summary>
        private void txtvalorqr_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Allows Only control characters, digits, and a single decimal point 
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) &&
                    !(e.KeyChar == '.'))
                {
                    // Setting Handled stops the character from reaching the text box, so letters,
                    // signs and spaces never appear; backspace and other control characters still
                    // pass.
                    e.Handled = true;
                }
                // allows one decimal point 
                if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
                {
                    // The check looks at the whole current text, so "12.5" rejects a second '.',
                    // while a first '.' typed into "12" is allowed and gives "12.".
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // The Enter check sits in its own try so that an exception in the filter above does
            // not stop focus from moving.
            try
            {


                // Convert.ToChar(Keys.Return) is the carriage-return character that a KeyPress
                // carries for the Enter key.
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    // Moves along the QR group; no amount is validated or summed at this step.
                    txtefectivoqr.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same mode switch as txtvalorwallet_KeyDown, attached to the QR amount box, so the mode
        /// can be changed while typing a QR payment.
        /// </summary>
        private void txtvalorqr_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 to cash; the blocks below repeat the F2 card, F3 wallet and F4 QR settings
                // exactly as in the wallet handler.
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

                // F2 disables this very box and moves focus to the card amount.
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

                // F3 moves to wallet mode; the QR amounts entered so far are reset to "0.00".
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

                // F4 while already in QR mode still zeroes all three QR boxes, so it also serves
                // to restart the QR entry.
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
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same F1–F4 mode switch, attached to the QR cash box.
        /// </summary>
        private void txtefectivoqr_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Switching to cash discards whatever was typed in the QR boxes.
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

                // Card mode from the QR cash box: the QR boxes are locked and focus jumps to the
                // card amount.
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

                // Wallet mode from the QR cash box.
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

                // Re-selecting QR resets the group and puts focus back on its first box,
                // txtvalorqr.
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
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same numeric filter as txtvalorqr_KeyPress; on Enter it advances to the last QR box,
        /// txtqrtarjeta.
        /// </summary>
        private void txtefectivoqr_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Allows Only control characters, digits, and a single decimal point 
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) &&
                    !(e.KeyChar == '.'))
                {
                    // Rejects any character that is not a control character, a digit or '.'.
                    e.Handled = true;
                }
                // allows one decimal point 
                if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') > -1)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // If sender is not a TextBox, the as-cast gives null, the Text access throws, and
                // the message is shown here.
                MessageBox.Show(ex.Message);
            }

            try
            {


                // Enter is a control character, so it gets past the filter and reaches this check.
                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    // Last hop in the QR Enter chain; no sum check against the invoice total is
                    // made for the QR group here.
                    txtqrtarjeta.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs when Enter is pressed in the wallet QR field; other keys leave it to the typing.
        /// </summary>
        private void txtwalletqr_KeyPress(object sender, KeyPressEventArgs e)
        {
            // For the Enter key KeyChar is '\r', which equals (char)Keys.Return (13); any other
            // character returns at once and is left to normal typing.
            if (e.KeyChar != (char)Keys.Return)
                return;
            try
            {
                Double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                Double tarjeta = Math.Round(Convert.ToDouble(txtwallettarjeta.Text), 2);
                Double wallet = Math.Round(Convert.ToDouble(txtvalorwallet.Text), 2);
                Double efectivo = Math.Round(Convert.ToDouble(txtwalletefectivo.Text), 2);
                Double qr = Math.Round(Convert.ToDouble(txtwalletqr.Text), 2);
                // The wallet value box is part of the sum even though wallet mode keeps it
                // disabled, so it contributes only whatever value it holds, "0.00" after a mode
                // switch.
                Double totalwallet = wallet + efectivo + tarjeta + qr;
                // Rounding the sum removes floating-point drift before the exact comparison: 20.10
                // + 15.20 + 14.70 can come out a hair off 50.00 as a double, but rounds to 50.00
                // and equals a total of 50.00.
                totalwallet = Math.Round(totalwallet, 2);

                // The sum must equal the invoice total exactly, neither more nor less: with a
                // total of 50.00 and parts 0 + 20.00 + 15.50 + 14.50 the check passes, while parts
                // adding to 50.01 fail.
                if (totalwallet != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    txtwallettarjeta.Focus();
                    // On a mismatch the print button is disabled and focus goes back to the wallet
                    // card box; a match below does not re-enable it in this handler.
                    button1.Enabled = false;
                    return;
                }
                // On a match focus goes to button1, and then the authorization-box check runs.
                button1.Focus();
                CheckEnableAuthorizationTextBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Leaving the QR cash box does nothing; unlike the card amount, the QR group gets no
        /// automatic remainder.
        /// </summary>
        private void txtefectivoqr_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When focus leaves the card amount, the rest of the invoice total is written into the
        /// card's cash remainder box.
        /// </summary>
        private void txtvalortarjeta_Leave(object sender, EventArgs e)
        {
            try
            {
                // An empty card box is skipped, so no remainder is computed and no parse error is
                // shown.
                if (txtvalortarjeta.Text != "")
                {
                    // Unlike the wallet check, these values are not rounded before subtracting;
                    // only the result is.
                    Double tarjeta = Convert.ToDouble(txtvalortarjeta.Text);
                    Double totalventa = Convert.ToDouble(txttotalfactura.Text);
                    // Remainder = total − card: a total of 25.00 with 10.00 on the card gives
                    // 15.00 in cash, and a card amount equal to the total gives 0.
                    Double efectivo = totalventa - tarjeta;
                    efectivo = Math.Round(efectivo, 2);

                    // A card amount above the total shows a warning and returns before the
                    // remainder box is written, so that box keeps its previous value.
                    if (tarjeta > totalventa)
                    {
                        MessageBox.Show("El valor de la tarjeta no puede ser mayor a la factura");
                        return;
                    }
                    // Convert.ToString on a double drops trailing zeros, so 15.00 shows as "15"
                    // and 15.50 as "15.5", not as "15.00" or "15.50".
                    txtvalortarjetaefectivo.Text = Convert.ToString(efectivo);
                }

            }
            catch (Exception ex)
            {
                // A non-numeric card amount or invoice total throws a FormatException during
                // parsing, and only its message is shown.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same F1–F4 mode switch, attached to the card QR box.
        /// </summary>
        private void txttarjetaqr_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Leaving card mode with F1 clears the card amount and its computed remainder
                // along with all other boxes.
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

                // F2 while already in card mode resets the three card boxes and refocuses the card
                // amount.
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

                // Wallet mode from the card QR box.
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

                // QR mode from the card QR box; the card values entered so far are reset.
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
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same sum check as txtwalletqr_KeyPress, on the Enter key down. On a match it sends focus
        /// to the authorization number instead of the print button.
        /// </summary>
        private void txtwalletqr_KeyDown_1(object sender, KeyEventArgs e)
        {
            // The KeyDown version of the wallet check works on KeyCode and not on KeyChar; any key
            // other than Enter returns at once.
            if (e.KeyCode != Keys.Return)
                return;
            try
            {
                // Same parsing, rounding and summing as txtwalletqr_KeyPress: five values rounded
                // to two decimals, four of them added, and the sum rounded again.
                Double totalventa = Math.Round(Convert.ToDouble(txttotalfactura.Text), 2);
                Double tarjeta = Math.Round(Convert.ToDouble(txtwallettarjeta.Text), 2);
                Double wallet = Math.Round(Convert.ToDouble(txtvalorwallet.Text), 2);
                Double efectivo = Math.Round(Convert.ToDouble(txtwalletefectivo.Text), 2);
                Double qr = Math.Round(Convert.ToDouble(txtwalletqr.Text), 2);
                Double totalwallet = wallet + efectivo + tarjeta + qr;
                totalwallet = Math.Round(totalwallet, 2);

                // Same rule as the KeyPress version: the rounded sum must equal the rounded total
                // exactly, or a message is shown, focus returns to the wallet card box and button1
                // is disabled.
                if (totalwallet != totalventa)
                {
                    MessageBox.Show("Valores no concuerdan con el valor a facturar");
                    txtwallettarjeta.Focus();
                    button1.Enabled = false;
                    return;
                }
                // A matching sum sends focus to the authorization number box, where the KeyPress
                // version sends it to button1.
                numero_autorizacion.Focus();
                CheckEnableAuthorizationTextBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
