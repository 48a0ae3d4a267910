using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        /// <summary>
        /// True when the wallet alone pays the sale: the same eleven amount boxes button1_Click
        /// parses, judged by EsSoloPagoWallet.
        /// </summary>
        private bool realizaPago()
        {
            MontosPago montos = new MontosPago();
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
            return EsSoloPagoWallet(ref montos);
        }

        private static bool EsSoloPagoWallet(ref MontosPago montos)
        {
            bool result;
            if (!(!montos.isValorWalletValid || montos.valorwallet <= 0.0))
            {
                bool flag5;
                if (!montos.isEfectivoValid || montos.efectivo <= 0.0)
                {
                    bool flag4;
                    if (!montos.isEfectivoQRValid || montos.efectivoQR <= 0.0)
                    {
                        bool flag3;
                        if (!montos.isValorTarjetaEfectivoValid || montos.valorTarjetaEfectivo <= 0.0)
                        {
                            bool flag2;
                            if (!montos.isWalletEfectivoValid || montos.walletEfectivo <= 0.0)
                            {
                                bool flag;
                                if (!montos.isValortarjetaValid || montos.valortarjeta <= 0.0)
                                {
                                    bool flag6;
                                    if (!montos.isTarjetaqrValid || montos.tarjetaqr <= 0.0)
                                    {
                                        bool flag7;
                                        if (!montos.isWallettarjetaValid || montos.wallettarjeta <= 0.0)
                                        {
                                            bool flag8;
                                            if (!montos.isWalletqrValid || montos.walletqr <= 0.0)
                                            {
                                                bool flag9;
                                                if (!montos.isValorqrValid || montos.valorqr <= 0.0)
                                                {
                                                    result = (!montos.isQrtarjetaValid || montos.qrtarjeta <= 0.0);
                                                }
                                                else
                                                {
                                                    flag9 = false;
                                                    result = flag9;
                                                }
                                            }
                                            else
                                            {
                                                flag8 = false;
                                                result = flag8;
                                            }
                                        }
                                        else
                                        {
                                            flag7 = false;
                                            result = flag7;
                                        }
                                    }
                                    else
                                    {
                                        flag6 = false;
                                        result = flag6;
                                    }
                                }
                                else
                                {
                                    flag = false;
                                    result = flag;
                                }
                            }
                            else
                            {
                                flag2 = false;
                                result = flag2;
                            }
                        }
                        else
                        {
                            flag3 = false;
                            result = flag3;
                        }
                    }
                    else
                    {
                        flag4 = false;
                        result = flag4;
                    }
                }
                else
                {
                    flag5 = false;
                    result = flag5;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        [StructLayout(LayoutKind.Auto)]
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
