/*
 * Decides whether the customer's wallet alone pays the sale. realizaPago reads eleven amount boxes
 * into a MontosPago value, one parse flag and one number per box. EsSoloPagoWallet answers true
 * only when the wallet amount parsed and is above zero while each of the other ten boxes is empty,
 * unparsable, zero or negative. The boxes are parsed with the machine's current culture.
 */
using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        /// <summary>
        /// True when the wallet alone pays the sale: the eleven amount boxes, judged by
        /// EsSoloPagoWallet.
        /// </summary>
        private bool realizaPago()
        {
            MontosPago montos = new MontosPago();
            // On a failed parse, such as empty text or letters, TryParse sets the flag to false
            // and the amount to 0. EsSoloPagoWallet treats that box as unused. Passing struct
            // fields as out arguments works because montos is a local variable, not a copy
            // returned by a property.
            montos.isValorWalletValid = double.TryParse(txtvalorwallet.Text, out montos.valorwallet);
            montos.isEfectivoValid = double.TryParse(txtefectivo.Text, out montos.efectivo);
            montos.isEfectivoQRValid = double.TryParse(txtefectivoqr.Text, out montos.efectivoQR);
            montos.isValorTarjetaEfectivoValid = double.TryParse(txtvalortarjetaefectivo.Text, out montos.valorTarjetaEfectivo);
            montos.isWalletEfectivoValid = double.TryParse(txtwalletefectivo.Text, out montos.walletEfectivo);
            montos.isValortarjetaValid = double.TryParse(txtvalortarjeta.Text, out montos.valortarjeta);
            montos.isTarjetaqrValid = double.TryParse(txttarjetaqr.Text, out montos.tarjetaqr);
            montos.isWallettarjetaValid = double.TryParse(txtwallettarjeta.Text, out montos.wallettarjeta);
            montos.isWalletqrValid = double.TryParse(txtwalletqr.Text, out montos.walletqr);
            montos.isValorqrValid = double.TryParse(txtvalorqr.Text, out montos.valorqr);
            montos.isQrtarjetaValid = double.TryParse(txtqrtarjeta.Text, out montos.qrtarjeta);
            // Passing by ref hands over the struct without copying it. EsSoloPagoWallet only reads
            // montos and never writes to it.
            return EsSoloPagoWallet(ref montos);
        }

        /// <summary>
        /// The nesting equals a single test: the wallet is valid and above 0, and every other box
        /// is not both valid and above 0. The checks have no side effects, so their order does not
        /// change the result, and the first other box holding a positive amount decides false.
        /// Example: wallet "10", efectivo "" and tarjeta "0" give true. Wallet "10" with efectivo
        /// "2.5" gives false. Wallet "abc" gives false whatever the others hold.
        /// </summary>
        private static bool EsSoloPagoWallet(ref MontosPago montos)
        {
            bool result;
            // The double negation means this branch is entered only when the wallet text parsed
            // and its value is above zero.
            if (!(!montos.isValorWalletValid || montos.valorwallet <= 0.0))
            {
                if (!montos.isEfectivoValid || montos.efectivo <= 0.0)
                {
                    if (!montos.isEfectivoQRValid || montos.efectivoQR <= 0.0)
                    {
                        if (!montos.isValorTarjetaEfectivoValid || montos.valorTarjetaEfectivo <= 0.0)
                        {
                            if (!montos.isWalletEfectivoValid || montos.walletEfectivo <= 0.0)
                            {
                                if (!montos.isValortarjetaValid || montos.valortarjeta <= 0.0)
                                {
                                    if (!montos.isTarjetaqrValid || montos.tarjetaqr <= 0.0)
                                    {
                                        if (!montos.isWallettarjetaValid || montos.wallettarjeta <= 0.0)
                                        {
                                            if (!montos.isWalletqrValid || montos.walletqr <= 0.0)
                                            {
                                                if (!montos.isValorqrValid || montos.valorqr <= 0.0)
                                                {
                                                    // Reached only when the nine boxes before it are all
                                                    // unused, so the QR-card box alone settles the
                                                    // answer.
                                                    result = (!montos.isQrtarjetaValid || montos.qrtarjeta <= 0.0);
                                                }
                                                else
                                                {
                                                    result = false;
                                                }
                                            }
                                            else
                                            {
                                                result = false;
                                            }
                                        }
                                        else
                                        {
                                            result = false;
                                        }
                                    }
                                    else
                                    {
                                        result = false;
                                    }
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                result = false;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // An unparsable, zero or negative wallet amount makes the answer false before any
                // other box is looked at.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Holds one flag and one amount for each of the eleven boxes, in the order realizaPago
        /// reads them. The amount is 0 whenever its flag is false.
        /// </summary>
        private struct MontosPago
        {
            public bool isValorWalletValid;

            public double valorwallet;

            public bool isEfectivoValid;

            public double efectivo;

            public bool isEfectivoQRValid;

            public double efectivoQR;

            public bool isValorTarjetaEfectivoValid;

            public double valorTarjetaEfectivo;

            public bool isWalletEfectivoValid;

            public double walletEfectivo;

            public bool isValortarjetaValid;

            public double valortarjeta;

            public bool isTarjetaqrValid;

            public double tarjetaqr;

            public bool isWallettarjetaValid;

            public double wallettarjeta;

            public bool isWalletqrValid;

            public double walletqr;

            public bool isValorqrValid;

            public double valorqr;

            public bool isQrtarjetaValid;

            public double qrtarjeta;
        }
    }
}
