/*
 * Collects how a sale is paid. On load it shows the document total read from pos, clears the
 * customer fields, zeroes every amount box and enables customer fields according to
 * pos.vtipodocumento. The operator then picks one payment method with F1 (cash), F2 (card), F3
 * (wallet) or F4 (QR) from any of four input boxes. Each key sets exactly one of the public flags
 * esefectivo, estarjeta, eswallet and esQR to "S", enables only that method's boxes, zeroes all
 * amounts and the change, and moves focus. Other members disable or re-enable button1 based on
 * idle time and on a background probe of the UI thread, and button3 sets pos.seguardo to "N" and
 * hides the form.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {

        /// <summary>
        /// A WinForms timer, so its Tick handler runs on the UI thread; ProcessingTimer_Tick
        /// disables button1 on every tick while the timer runs.
        /// </summary>
        private Timer processingTimer;
        /// <summary>
        /// Only ResetInactivityTimer writes this; InactiveTimer_Tick measures idle time from it.
        /// Until the first reset it holds DateTime.MinValue, so the idle check sees an elapsed time
        /// far above the threshold.
        /// </summary>
        private DateTime lastUIInteraction;
      
        /// <summary>
        /// Idle limit used by InactiveTimer_Tick. The comparison is strictly greater, so an idle
        /// time of exactly 5 seconds keeps button1 enabled and 5.001 seconds disables it.
        /// </summary>
        private const int freezeThresholdSeconds = 5;
        private Button button3;
        /// <summary>
        /// Its Enabled state is written by ProcessingTimer_Tick, InactiveTimer_Tick and
        /// ResetInactivityTimer, and the last writer wins.
        /// </summary>
        private Button button1;
        private GroupBox grpefectivo;
        /// <summary>
        /// Change display. It is reset to 0.00 on load and by every F-key branch below.
        /// </summary>
        private TextBox txtcambio;
        private Label label3;
        private TextBox txtefectivo;
        private Label label2;
        /// <summary>
        /// Filled in forma_pagoventa_Load from pos.veltotaldocuemnto as a two-decimal string.
        /// </summary>
        private TextBox txttotalfactura;
        private Label label11;
        private GroupBox tarjeta;
        private TextBox txtvalortarjetaefectivo;
        private Label label4;
        private TextBox txtvalortarjeta;
        private Label label5;
        private GroupBox groupBox1;
        private TextBox txtwalletefectivo;
        private Label label1;
        private TextBox txtvalorwallet;
        private Label label6;
        private Label label7;
        private Label label14;
        private Label label13;
        private Label label12;
        private TextBox txtwallettarjeta;
        private Label label8;
        private TextBox txtnombrecliente;
        private TextBox txtcodcliente;
        private Label label9;
        private TextBox txtsaldowallet;
        private Label label10;
        private TextBox txttelefono;
        private Label label15;
        private TextBox txtdireccion;
        private Label label16;
        private TextBox txtnit;
        private Label label17;
        private TextBox txtdui;
        private Label label18;
        private TextBox txtgiro;
        private Label label19;
        private GroupBox Qr;
        private Label label20;
        private TextBox txtefectivoqr;
        private Label label21;
        private TextBox txtvalorqr;
        private Label label22;
        private TextBox txttarjetaqr;
        private TextBox txtwalletqr;
        private Label label24;
        private TextBox txtqrtarjeta;
        private TextBox numero_autorizacion;
        private Label label25;
        private NotifyIcon notifyIcon1;
        private CheckBox checkBox1;
        private TextBox textBox1;
        private TextBox txtcorreo;
        private Label label26;
        private Button button2;
        private Label label27;
        private ListBox listBox1;
        private ListBox listBox2;
        private CheckBox checkBox2;
        private ProgressBar progressBar1;
        private CheckBox checkBox3;
        private ComboBox comboBox1;
        private bool isProcessing = false; // Flag to show processing state
        /// <summary>
        /// 1440 minutes is 24 hours.
        /// </summary>
        private TimeSpan creditNoteTimeLimit = TimeSpan.FromMinutes(1440);
        /// <summary>
        /// Payment-method flags take the values "S" or "N". All four start as "N", and after any
        /// F-key switch exactly one is "S". They are public so that other code can read the chosen
        /// method.
        /// </summary>
        public string esefectivo = "N";
        public string estarjeta = "N";
        public string eswallet = "N";
        public string esQR = "N";
        /// <summary>
        /// Reset to empty on load together with the now hidden comboBox1.
        /// </summary>
        public string idventaref = "";
        /// <summary>
        /// This flag and clienteEsKey are reset to "N" on every load.
        /// </summary>
        private string clienteEsEmpleado = "N";
        private string clienteEsKey = "N";
        /// <summary>
        /// Written by the background task in CheckSystemResponsiveness, by ResetInactivityTimer and
        /// by the idle branch of InactiveTimer_Tick. Only InactiveTimer_Tick reads it, to decide
        /// whether button1 may be re-enabled.
        /// </summary>
        private bool systemIsResponsive = true;
        private IContainer components = null;
        public forma_pagoventa()
        {
            // The designer controls must exist before any handler below can touch button1 or the
            // text boxes.
            InitializeComponent();
            // Initialize the timer
            processingTimer = new Timer();
            // One tick per second.
            processingTimer.Interval = 1000; // 1000ms = 1 second
            // This only attaches the handler; ticks fire only after the timer is enabled or
            // started.
            processingTimer.Tick += new EventHandler(ProcessingTimer_Tick);
            
        }

        /// <summary>
        /// Holds button1 disabled for as long as the timer runs. The guard skips ticks that arrive
        /// before the form's handle has been created or after the form has been disposed.
        /// </summary>
        private void ProcessingTimer_Tick(object sender, EventArgs e)
        {
            if (!IsDisposed && Created)
            {
                
                    button1.Enabled = false;
               
               
            }
        }

        /// <summary>
        /// Leaves the form without taking a payment. The instance is hidden, not closed, so it
        /// stays alive.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // This is set before hiding, so code that reads pos.seguardo once the form is gone
            // finds "N".
            pos.seguardo = "N";
            // Hide keeps the instance alive, and Form.Load fires only before the first show.
            // Showing this same instance again does not repeat the resets in forma_pagoventa_Load.
            this.Hide();
        }

        /// <summary>
        /// Sets button1's state on each tick. It first starts a background probe of the UI thread
        /// and then compares idle time with freezeThresholdSeconds. The probe finishes
        /// asynchronously, so the systemIsResponsive read below is the value left by an earlier
        /// probe or by ResetInactivityTimer, not the result of this call.
        /// </summary>
        private void InactiveTimer_Tick(object sender, EventArgs e)
        {
            CheckSystemResponsiveness();
            // Example: a last interaction at 10:00:00 and a tick at 10:00:06 give 6 s > 5 s, so
            // button1 is disabled. A tick at 10:00:03 takes the else branch.
            if ((DateTime.Now - lastUIInteraction) > TimeSpan.FromSeconds(freezeThresholdSeconds))
            {
               
                // The flag is cleared here, so later ticks that fall inside the threshold leave
                // button1 disabled until a successful probe or ResetInactivityTimer sets it back
                // to true.
                systemIsResponsive = false;

                button1.Enabled = false;
                

            }
            else
            {
                // Inside the threshold, button1 is re-enabled only if the flag is true; otherwise
                // it keeps whatever state it has.
                if (systemIsResponsive)
                {
                    button1.Enabled = true;
                    
                    
                }

            }
        }
        /// <summary>
        /// Probes the UI thread from a thread-pool task by marshalling an empty delegate to it.
        /// Invoke blocks the task until the UI thread runs that delegate. When the call comes from
        /// a UI-thread timer tick, the delegate can run only after that tick returns, so the result
        /// always arrives after the calling tick has finished.
        /// </summary>
        private void CheckSystemResponsiveness()
        {
            Task.Run(() =>
            {
                try
                {
                    // Invoke throws when the form's handle has not been created or has been
                    // disposed, and that case lands in the catch. If the UI thread never processes
                    // the delegate, this call stays blocked and neither assignment runs.
                    this.Invoke((MethodInvoker)(() => { }));
                    systemIsResponsive = true; // If the Invoke succeeds, the main thread is responsive
                }
                catch (Exception)
                {
                    systemIsResponsive = false; // If the Invoke fails (e.g., due to an exception), the thread is likely frozen
                }
            });
        }
        /// <summary>
        /// Stores the current time as the last interaction and re-enables button1 at once. This
        /// overrides both the idle check and any failed probe until the next InactiveTimer_Tick.
        /// </summary>
        private void ResetInactivityTimer()
        {
            lastUIInteraction = DateTime.Now;
            systemIsResponsive = true;
            button1.Enabled = true;
           
        }

        /// <summary>
        /// Runs once, before the form is first shown. The try block shows the total, clears the
        /// customer fields, zeroes all amounts and resets the reference and customer flags. The
        /// document-type rules sit outside the try, so they still apply if a reset step throws.
        /// </summary>
        private void forma_pagoventa_Load(object sender, EventArgs e)
        {

            try
            {
                decimal totalApagar;
                // The string is parsed with the current culture. Null, empty or non-numeric values
                // take the else branch instead of throwing.
                if (decimal.TryParse(pos.veltotaldocuemnto, out totalApagar))
                {
                    // Math.Round with no mode argument uses banker's rounding, so 12.345 becomes
                    // 12.34 and 12.355 becomes 12.36. "F2" then pads to two decimals, so 15.5
                    // shows as 15.50.
                    txttotalfactura.Text = Math.Round(totalApagar, 2).ToString("F2");
                }
                else
                {
                    // An unparseable total is shown as 0.00 and loading continues.
                    txttotalfactura.Text = "0.00";
                }
                // Customer identity fields start empty on each first load; txtcodcliente is where
                // focus is requested below.
                txtcodcliente.Text = "";
                txtnombrecliente.Text = "";
                txtdui.Text = "";
                txtnit.Text = "";
                txtgiro.Text = "";
                txtdireccion.Text = "";
                txttelefono.Text = "";
                // Wallet balance and change start at 0.00.
                txtsaldowallet.Text = "0.00";
                txtcambio.Text = "0.00";


                // These are the same eleven amount boxes that every F-key branch zeroes, so the
                // form starts in the same cleared state a method switch produces.
                txtefectivo.Text = "0.00";
                txtvalortarjeta.Text = "0.00";
                txtvalortarjetaefectivo.Text = "0.00";
                txtvalorwallet.Text = "0.00";
                txtwalletefectivo.Text = "0.00";
                txtwallettarjeta.Text = "0.00";
                txtvalorqr.Text = "0.00";
                txtefectivoqr.Text = "0.00";
                txtwalletqr.Text = "0.00";
                txttarjetaqr.Text = "0.00";
                txtqrtarjeta.Text = "0.00";
                txtcodcliente.Focus();
                // ComboBox de referencias ya no se usa
                comboBox1.Visible = false;
                // comboBox1 is hidden and emptied, and idventaref is cleared with it, so no
                // reference from an earlier sale survives into this one.
                comboBox1.Items.Clear();
                idventaref = "";
                clienteEsEmpleado = "N";
                clienteEsKey = "N";
            }
            catch (Exception ex)
            {
                // Any failure during the resets is reported by its message only, and execution
                // continues to the document-type rules.
                MessageBox.Show(ex.Message);
            }

            // Types "2", "3" and "4" apply the same rule: name, DUI and NIT are editable and the
            // customer code is locked. Any other value leaves the designer's Enabled settings
            // untouched. The three checks are separate equality tests, so at most one matches.
            if (pos.vtipodocumento == "2")
            {
                txtnombrecliente.Enabled = true;
                txtdui.Enabled = true;
                txtcodcliente.Enabled = false;
                txtnit.Enabled = true;
            }
            if (pos.vtipodocumento == "3")
            {

                txtnombrecliente.Enabled = true;
                txtdui.Enabled = true;
                txtcodcliente.Enabled = false;
                txtnit.Enabled = true;

            }

            if (pos.vtipodocumento == "4")
            {
                txtnombrecliente.Enabled = true;
                txtdui.Enabled = true;
                txtnit.Enabled = true;
                txtcodcliente.Enabled = false;
            }

           
        }

        /// <summary>
        /// Switches the payment method from the wallet cash box. The same four branches are
        /// repeated in txtwallettarjeta_KeyDown, txtefectivo_KeyDown and txtvalortarjeta_KeyDown,
        /// so any change to the switching rules must be made in all four to keep them consistent.
        /// Keys other than F1 to F4 match no branch and change nothing.
        /// </summary>
        private void txtwalletefectivo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 selects cash: txtefectivo is the only amount box left enabled.
                if (e.KeyCode == Keys.F1)
                {
                    // The four flags are always written together, one "S" and three "N", so no
                    // earlier choice remains set.
                    esefectivo = "S";
                    estarjeta = "N";
                    eswallet = "N";
                    esQR = "N";

                    // Each branch zeroes txtefectivo first, so switching methods always discards
                    // cash already typed.
                    txtefectivo.Text = "0.00";

                    txtefectivo.Enabled = true;
                    txtvalortarjeta.Enabled = false;
                    txtvalortarjetaefectivo.Enabled = false;
                    txttarjetaqr.Enabled = false;

                    // txtvalorwallet is disabled in every branch of all four handlers, including
                    // F3, so these switches never open it for editing.
                    txtvalorwallet.Enabled = false;
                    txtwalletefectivo.Enabled = false;
                    txtwallettarjeta.Enabled = false;
                    txtwalletqr.Enabled = false;

                    // The QR group is disabled unless F4 is pressed.
                    txtvalorqr.Enabled = false;
                    txtefectivoqr.Enabled = false;
                    txtqrtarjeta.Enabled = false;

                    // All amount boxes are zeroed, whether or not they belong to the chosen
                    // method, so no amount carries over. For example, 20.00 typed as cash followed
                    // by F2 leaves every box, txtefectivo included, at 0.00.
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



                    // The change display is cleared along with the amounts.
                    txtcambio.Text = "0.00";
                    // Focus goes to the single box this method enables.
                    txtefectivo.Focus();

                }

                // F2 selects card. The card group is txtvalortarjeta, txtvalortarjetaefectivo and
                // txttarjetaqr, and all three are enabled below.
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
                    // Focus lands on the first card box.
                    txtvalortarjeta.Focus();

                }
                //wallet
                if (e.KeyCode == Keys.F3)
                {
                    // F3 selects wallet. It enables the wallet cash, card and QR boxes but leaves
                    // txtvalorwallet disabled, which is why focus goes to txtwalletefectivo.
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
                    // These three are the only wallet boxes that F3 enables.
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


                // F4 selects QR. It enables txtvalorqr, txtefectivoqr and txtqrtarjeta;
                // txtwalletqr and txttarjetaqr stay disabled because they belong to the wallet and
                // card groups.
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

                    // These three are the only boxes enabled in the QR branch.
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
                // Any exception from a branch is shown in a message box. Flags, Enabled states and
                // texts already assigned before the failure stay as they were left.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Same F1 to F4 switching as txtwalletefectivo_KeyDown, attached to the wallet card box.
        /// Pressing F3 here zeroes this box too and moves focus to txtwalletefectivo.
        /// </summary>
        private void txtwallettarjeta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 from the wallet card box switches to cash with the same resets as every other
                // handler.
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

                    // After this the wallet card box is disabled, so it receives no more keys
                    // until F3 is pressed from another handler's box.
                    txtefectivo.Focus();

                }

                // F2 enables the three card boxes and disables this one.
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

                // F3 re-selects wallet and also clears the wallet amounts already entered.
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


                // F4 moves to QR, whose boxes have no handler in this class.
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
                // Errors are shown by message only, as in the other handlers.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Switching handler for the cash box. Pressing F1 while cash is already selected runs the
        /// full reset anyway, zeroing txtefectivo and the change, so F1 also acts as a way to clear
        /// a cash entry.
        /// </summary>
        private void txtefectivo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Cash branch: the same flags, Enabled states and zeroing as in the other three
                // handlers.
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

                // F2 disables this cash box, so further switching has to come from the card value
                // box, whose handler is txtvalortarjeta_KeyDown.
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
                //wallet
                if (e.KeyCode == Keys.F3)
                {
                    // Wallet branch: txtwalletefectivo gets focus, and its own handler can switch
                    // again from there.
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


                // QR branch: identical to the F4 branches of the other handlers.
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
                // Any exception from a branch is reported by its message.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Switching handler for the card value box. Pressing F2 while card is already selected
        /// zeroes all three card boxes, which acts as a reset of a card entry.
        /// </summary>
        private void txtvalortarjeta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 disables this box and enables only txtefectivo, whose handler takes over
                // later switching.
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

                // Card branch: re-enables the card group and zeroes it, including any amount typed
                // here.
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
                //wallet
                if (e.KeyCode == Keys.F3)
                {
                    // Wallet branch: same enable pattern as the other handlers, with
                    // txtvalorwallet kept disabled.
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


                // QR branch: after it, none of the four handled boxes is enabled.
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
                // Errors are shown by message only, and the state assigned before the failure is
                // kept.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
