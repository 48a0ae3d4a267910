using System.Windows.Forms;

namespace MasterMenu
{
    public partial class forma_pagoventa : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label11 = new System.Windows.Forms.Label();
            this.txttotalfactura = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtcodcliente = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.txtnombrecliente = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.txtdui = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtnit = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.txtgiro = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtdireccion = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txttelefono = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtcorreo = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtsaldowallet = new System.Windows.Forms.TextBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.label27 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.grpefectivo = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtefectivo = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtcambio = new System.Windows.Forms.TextBox();
            this.tarjeta = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtvalortarjeta = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtvalortarjetaefectivo = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txttarjetaqr = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtvalorwallet = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtwalletefectivo = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtwallettarjeta = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtwalletqr = new System.Windows.Forms.TextBox();
            this.Qr = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtvalorqr = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtefectivoqr = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.txtqrtarjeta = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.numero_autorizacion = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.grpefectivo.SuspendLayout();
            this.tarjeta.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.Qr.SuspendLayout();
            this.SuspendLayout();
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 15);
            this.label11.Name = "label11";
            this.label11.Text = "Total a pagar:";
            this.label11.AutoSize = true;
            this.label11.TabIndex = 0;
            // 
            // txttotalfactura
            // 
            this.txttotalfactura.Location = new System.Drawing.Point(130, 12);
            this.txttotalfactura.Name = "txttotalfactura";
            this.txttotalfactura.Size = new System.Drawing.Size(150, 20);
            this.txttotalfactura.ReadOnly = true;
            this.txttotalfactura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txttotalfactura.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(12, 50);
            this.label9.Name = "label9";
            this.label9.Text = "Código cliente:";
            this.label9.AutoSize = true;
            this.label9.TabIndex = 2;
            // 
            // txtcodcliente
            // 
            this.txtcodcliente.Location = new System.Drawing.Point(130, 47);
            this.txtcodcliente.Name = "txtcodcliente";
            this.txtcodcliente.Size = new System.Drawing.Size(100, 20);
            this.txtcodcliente.TabIndex = 3;
            this.txtcodcliente.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtcodcliente_KeyPress);
            this.txtcodcliente.TextChanged += new System.EventHandler(this.txtcodcliente_TextChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(240, 44);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(120, 26);
            this.button2.Text = "Nuevo cliente";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.TabIndex = 4;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 80);
            this.label8.Name = "label8";
            this.label8.Text = "Nombre:";
            this.label8.AutoSize = true;
            this.label8.TabIndex = 5;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(130, 98);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(290, 95);
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Visible = false;
            this.listBox1.TabIndex = 6;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // txtnombrecliente
            // 
            this.txtnombrecliente.Location = new System.Drawing.Point(130, 77);
            this.txtnombrecliente.Name = "txtnombrecliente";
            this.txtnombrecliente.Size = new System.Drawing.Size(290, 20);
            this.txtnombrecliente.Enabled = false;
            this.txtnombrecliente.TabIndex = 7;
            this.txtnombrecliente.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtnombrecliente_KeyDown);
            this.txtnombrecliente.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtnombrecliente_KeyPress);
            this.txtnombrecliente.TextChanged += new System.EventHandler(this.txtnombrecliente_TextChanged);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(12, 110);
            this.label18.Name = "label18";
            this.label18.Text = "DUI/NRC:";
            this.label18.AutoSize = true;
            this.label18.TabIndex = 8;
            // 
            // listBox2
            // 
            this.listBox2.Location = new System.Drawing.Point(130, 128);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(150, 95);
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Visible = false;
            this.listBox2.TabIndex = 9;
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
            // 
            // txtdui
            // 
            this.txtdui.Location = new System.Drawing.Point(130, 107);
            this.txtdui.Name = "txtdui";
            this.txtdui.Size = new System.Drawing.Size(150, 20);
            this.txtdui.Enabled = false;
            this.txtdui.TabIndex = 10;
            this.txtdui.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtdui_KeyDown);
            this.txtdui.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtdui_KeyPress);
            this.txtdui.TextChanged += new System.EventHandler(this.txtdui_TextChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(12, 140);
            this.label17.Name = "label17";
            this.label17.Text = "NIT:";
            this.label17.AutoSize = true;
            this.label17.TabIndex = 11;
            // 
            // txtnit
            // 
            this.txtnit.Location = new System.Drawing.Point(130, 137);
            this.txtnit.Name = "txtnit";
            this.txtnit.Size = new System.Drawing.Size(150, 20);
            this.txtnit.Enabled = false;
            this.txtnit.TabIndex = 12;
            this.txtnit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtnit_KeyDown);
            this.txtnit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtnit_KeyPress);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(12, 170);
            this.label19.Name = "label19";
            this.label19.Text = "Giro:";
            this.label19.AutoSize = true;
            this.label19.TabIndex = 13;
            // 
            // txtgiro
            // 
            this.txtgiro.Location = new System.Drawing.Point(130, 167);
            this.txtgiro.Name = "txtgiro";
            this.txtgiro.Size = new System.Drawing.Size(290, 20);
            this.txtgiro.TabIndex = 14;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(12, 200);
            this.label16.Name = "label16";
            this.label16.Text = "Dirección:";
            this.label16.AutoSize = true;
            this.label16.TabIndex = 15;
            // 
            // txtdireccion
            // 
            this.txtdireccion.Location = new System.Drawing.Point(130, 197);
            this.txtdireccion.Name = "txtdireccion";
            this.txtdireccion.Size = new System.Drawing.Size(290, 20);
            this.txtdireccion.TabIndex = 16;
            this.txtdireccion.TextChanged += new System.EventHandler(this.txtdireccion_TextChanged);
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(12, 230);
            this.label15.Name = "label15";
            this.label15.Text = "Teléfono:";
            this.label15.AutoSize = true;
            this.label15.TabIndex = 17;
            // 
            // txttelefono
            // 
            this.txttelefono.Location = new System.Drawing.Point(130, 227);
            this.txttelefono.Name = "txttelefono";
            this.txttelefono.Size = new System.Drawing.Size(150, 20);
            this.txttelefono.TabIndex = 18;
            this.txttelefono.TextChanged += new System.EventHandler(this.txttelefono_TextChanged);
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(12, 260);
            this.label26.Name = "label26";
            this.label26.Text = "Correo:";
            this.label26.AutoSize = true;
            this.label26.TabIndex = 19;
            // 
            // txtcorreo
            // 
            this.txtcorreo.Location = new System.Drawing.Point(130, 257);
            this.txtcorreo.Name = "txtcorreo";
            this.txtcorreo.Size = new System.Drawing.Size(290, 20);
            this.txtcorreo.Enabled = false;
            this.txtcorreo.TabIndex = 20;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 290);
            this.label10.Name = "label10";
            this.label10.Text = "Saldo wallet:";
            this.label10.AutoSize = true;
            this.label10.TabIndex = 21;
            // 
            // txtsaldowallet
            // 
            this.txtsaldowallet.Location = new System.Drawing.Point(130, 287);
            this.txtsaldowallet.Name = "txtsaldowallet";
            this.txtsaldowallet.Size = new System.Drawing.Size(100, 20);
            this.txtsaldowallet.ReadOnly = true;
            this.txtsaldowallet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtsaldowallet.TabIndex = 22;
            // 
            // checkBox2
            // 
            this.checkBox2.Location = new System.Drawing.Point(130, 315);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(200, 24);
            this.checkBox2.Text = "Ingresar datos del cliente";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.TabIndex = 23;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox3
            // 
            this.checkBox3.Location = new System.Drawing.Point(12, 345);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(300, 24);
            this.checkBox3.Text = "Referencia para nota de crédito";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.TabIndex = 24;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(12, 378);
            this.label27.Name = "label27";
            this.label27.Text = "Documento:";
            this.label27.AutoSize = true;
            this.label27.TabIndex = 25;
            // 
            // comboBox1
            // 
            this.comboBox1.Location = new System.Drawing.Point(130, 375);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(290, 21);
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Visible = false;
            this.comboBox1.TabIndex = 26;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(12, 405);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(200, 24);
            this.checkBox1.Text = "Venta con vale";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.TabIndex = 27;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 438);
            this.label14.Name = "label14";
            this.label14.Text = "Código vale:";
            this.label14.AutoSize = true;
            this.label14.TabIndex = 28;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(130, 435);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(150, 20);
            this.textBox1.Enabled = false;
            this.textBox1.TabIndex = 29;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(12, 470);
            this.label13.Name = "label13";
            this.label13.Text = "F1 Efectivo    F2 Tarjeta    F3 Wallet    F4 QR";
            this.label13.AutoSize = true;
            this.label13.TabIndex = 30;
            // 
            // grpefectivo
            // 
            this.grpefectivo.Controls.Add(this.label2);
            this.grpefectivo.Controls.Add(this.txtefectivo);
            this.grpefectivo.Controls.Add(this.label3);
            this.grpefectivo.Controls.Add(this.txtcambio);
            this.grpefectivo.Location = new System.Drawing.Point(450, 12);
            this.grpefectivo.Name = "grpefectivo";
            this.grpefectivo.Size = new System.Drawing.Size(200, 90);
            this.grpefectivo.Text = "Efectivo (F1)";
            this.grpefectivo.TabStop = false;
            this.grpefectivo.TabIndex = 31;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 25);
            this.label2.Name = "label2";
            this.label2.Text = "Efectivo:";
            this.label2.AutoSize = true;
            this.label2.TabIndex = 32;
            // 
            // txtefectivo
            // 
            this.txtefectivo.Location = new System.Drawing.Point(85, 22);
            this.txtefectivo.Name = "txtefectivo";
            this.txtefectivo.Size = new System.Drawing.Size(100, 20);
            this.txtefectivo.Enabled = false;
            this.txtefectivo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtefectivo.TabIndex = 33;
            this.txtefectivo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtefectivo_KeyDown);
            this.txtefectivo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtefectivo_KeyPress);
            this.txtefectivo.Leave += new System.EventHandler(this.txtefectivo_Leave);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 55);
            this.label3.Name = "label3";
            this.label3.Text = "Cambio:";
            this.label3.AutoSize = true;
            this.label3.TabIndex = 34;
            // 
            // txtcambio
            // 
            this.txtcambio.Location = new System.Drawing.Point(85, 52);
            this.txtcambio.Name = "txtcambio";
            this.txtcambio.Size = new System.Drawing.Size(100, 20);
            this.txtcambio.ReadOnly = true;
            this.txtcambio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtcambio.TabIndex = 35;
            // 
            // tarjeta
            // 
            this.tarjeta.Controls.Add(this.label5);
            this.tarjeta.Controls.Add(this.txtvalortarjeta);
            this.tarjeta.Controls.Add(this.label4);
            this.tarjeta.Controls.Add(this.txtvalortarjetaefectivo);
            this.tarjeta.Controls.Add(this.label22);
            this.tarjeta.Controls.Add(this.txttarjetaqr);
            this.tarjeta.Location = new System.Drawing.Point(660, 12);
            this.tarjeta.Name = "tarjeta";
            this.tarjeta.Size = new System.Drawing.Size(210, 120);
            this.tarjeta.Text = "Tarjeta (F2)";
            this.tarjeta.TabStop = false;
            this.tarjeta.TabIndex = 36;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 25);
            this.label5.Name = "label5";
            this.label5.Text = "Tarjeta:";
            this.label5.AutoSize = true;
            this.label5.TabIndex = 37;
            // 
            // txtvalortarjeta
            // 
            this.txtvalortarjeta.Location = new System.Drawing.Point(95, 22);
            this.txtvalortarjeta.Name = "txtvalortarjeta";
            this.txtvalortarjeta.Size = new System.Drawing.Size(100, 20);
            this.txtvalortarjeta.Enabled = false;
            this.txtvalortarjeta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtvalortarjeta.TabIndex = 38;
            this.txtvalortarjeta.Click += new System.EventHandler(this.txtvalortarjeta_Click);
            this.txtvalortarjeta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtvalortarjeta_KeyDown);
            this.txtvalortarjeta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtvalortarjeta_KeyPress);
            this.txtvalortarjeta.Leave += new System.EventHandler(this.txtvalortarjeta_Leave);
            this.txtvalortarjeta.TextChanged += new System.EventHandler(this.txtvalortarjeta_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 55);
            this.label4.Name = "label4";
            this.label4.Text = "Efectivo:";
            this.label4.AutoSize = true;
            this.label4.TabIndex = 39;
            // 
            // txtvalortarjetaefectivo
            // 
            this.txtvalortarjetaefectivo.Location = new System.Drawing.Point(95, 52);
            this.txtvalortarjetaefectivo.Name = "txtvalortarjetaefectivo";
            this.txtvalortarjetaefectivo.Size = new System.Drawing.Size(100, 20);
            this.txtvalortarjetaefectivo.Enabled = false;
            this.txtvalortarjetaefectivo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtvalortarjetaefectivo.TabIndex = 40;
            this.txtvalortarjetaefectivo.Click += new System.EventHandler(this.txtvalortarjetaefectivo_Click);
            this.txtvalortarjetaefectivo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtvalortarjetaefectivo_KeyDown);
            this.txtvalortarjetaefectivo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtvalortarjetaefectivo_KeyPress);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(10, 85);
            this.label22.Name = "label22";
            this.label22.Text = "QR:";
            this.label22.AutoSize = true;
            this.label22.TabIndex = 41;
            // 
            // txttarjetaqr
            // 
            this.txttarjetaqr.Location = new System.Drawing.Point(95, 82);
            this.txttarjetaqr.Name = "txttarjetaqr";
            this.txttarjetaqr.Size = new System.Drawing.Size(100, 20);
            this.txttarjetaqr.Enabled = false;
            this.txttarjetaqr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txttarjetaqr.TabIndex = 42;
            this.txttarjetaqr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txttarjetaqr_KeyDown);
            this.txttarjetaqr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txttarjetaqr_KeyPress);
            this.txttarjetaqr.Leave += new System.EventHandler(this.txttarjetaqr_Leave);
            this.txttarjetaqr.TextChanged += new System.EventHandler(this.txttarjetaqr_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtvalorwallet);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtwalletefectivo);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtwallettarjeta);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.txtwalletqr);
            this.groupBox1.Location = new System.Drawing.Point(450, 140);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 150);
            this.groupBox1.Text = "Wallet (F3)";
            this.groupBox1.TabStop = false;
            this.groupBox1.TabIndex = 43;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 25);
            this.label6.Name = "label6";
            this.label6.Text = "Wallet:";
            this.label6.AutoSize = true;
            this.label6.TabIndex = 44;
            // 
            // txtvalorwallet
            // 
            this.txtvalorwallet.Location = new System.Drawing.Point(85, 22);
            this.txtvalorwallet.Name = "txtvalorwallet";
            this.txtvalorwallet.Size = new System.Drawing.Size(100, 20);
            this.txtvalorwallet.Enabled = false;
            this.txtvalorwallet.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtvalorwallet.TabIndex = 45;
            this.txtvalorwallet.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtvalorwallet_KeyDown);
            this.txtvalorwallet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtvalorwallet_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 55);
            this.label1.Name = "label1";
            this.label1.Text = "Efectivo:";
            this.label1.AutoSize = true;
            this.label1.TabIndex = 46;
            // 
            // txtwalletefectivo
            // 
            this.txtwalletefectivo.Location = new System.Drawing.Point(85, 52);
            this.txtwalletefectivo.Name = "txtwalletefectivo";
            this.txtwalletefectivo.Size = new System.Drawing.Size(100, 20);
            this.txtwalletefectivo.Enabled = false;
            this.txtwalletefectivo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtwalletefectivo.TabIndex = 47;
            this.txtwalletefectivo.Click += new System.EventHandler(this.txtwalletefectivo_Click);
            this.txtwalletefectivo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtwalletefectivo_KeyDown);
            this.txtwalletefectivo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtwalletefectivo_KeyPress);
            this.txtwalletefectivo.Leave += new System.EventHandler(this.txtwalletefectivo_Leave);
            this.txtwalletefectivo.TextChanged += new System.EventHandler(this.txtwalletefectivo_TextChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 85);
            this.label7.Name = "label7";
            this.label7.Text = "Tarjeta:";
            this.label7.AutoSize = true;
            this.label7.TabIndex = 48;
            // 
            // txtwallettarjeta
            // 
            this.txtwallettarjeta.Location = new System.Drawing.Point(85, 82);
            this.txtwallettarjeta.Name = "txtwallettarjeta";
            this.txtwallettarjeta.Size = new System.Drawing.Size(100, 20);
            this.txtwallettarjeta.Enabled = false;
            this.txtwallettarjeta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtwallettarjeta.TabIndex = 49;
            this.txtwallettarjeta.Click += new System.EventHandler(this.txtwallettarjeta_Click);
            this.txtwallettarjeta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtwallettarjeta_KeyDown);
            this.txtwallettarjeta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtwallettarjeta_KeyPress);
            this.txtwallettarjeta.Leave += new System.EventHandler(this.txtwallettarjeta_Leave);
            this.txtwallettarjeta.TextChanged += new System.EventHandler(this.txtwallettarjeta_TextChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(10, 115);
            this.label12.Name = "label12";
            this.label12.Text = "QR:";
            this.label12.AutoSize = true;
            this.label12.TabIndex = 50;
            // 
            // txtwalletqr
            // 
            this.txtwalletqr.Location = new System.Drawing.Point(85, 112);
            this.txtwalletqr.Name = "txtwalletqr";
            this.txtwalletqr.Size = new System.Drawing.Size(100, 20);
            this.txtwalletqr.Enabled = false;
            this.txtwalletqr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtwalletqr.TabIndex = 51;
            this.txtwalletqr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtwalletqr_KeyPress_1);
            this.txtwalletqr.Leave += new System.EventHandler(this.txtwalletqr_Leave);
            this.txtwalletqr.TextChanged += new System.EventHandler(this.txtwalletqr_TextChanged);
            // 
            // Qr
            // 
            this.Qr.Controls.Add(this.label21);
            this.Qr.Controls.Add(this.txtvalorqr);
            this.Qr.Controls.Add(this.label20);
            this.Qr.Controls.Add(this.txtefectivoqr);
            this.Qr.Controls.Add(this.label24);
            this.Qr.Controls.Add(this.txtqrtarjeta);
            this.Qr.Location = new System.Drawing.Point(660, 140);
            this.Qr.Name = "Qr";
            this.Qr.Size = new System.Drawing.Size(210, 120);
            this.Qr.Text = "QR (F4)";
            this.Qr.TabStop = false;
            this.Qr.TabIndex = 52;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(10, 25);
            this.label21.Name = "label21";
            this.label21.Text = "Valor QR:";
            this.label21.AutoSize = true;
            this.label21.TabIndex = 53;
            // 
            // txtvalorqr
            // 
            this.txtvalorqr.Location = new System.Drawing.Point(95, 22);
            this.txtvalorqr.Name = "txtvalorqr";
            this.txtvalorqr.Size = new System.Drawing.Size(100, 20);
            this.txtvalorqr.Enabled = false;
            this.txtvalorqr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtvalorqr.TabIndex = 54;
            this.txtvalorqr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtvalorqr_KeyDown);
            this.txtvalorqr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtvalorqr_KeyPress);
            this.txtvalorqr.TextChanged += new System.EventHandler(this.txtvalorqr_TextChanged);
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(10, 55);
            this.label20.Name = "label20";
            this.label20.Text = "Efectivo:";
            this.label20.AutoSize = true;
            this.label20.TabIndex = 55;
            // 
            // txtefectivoqr
            // 
            this.txtefectivoqr.Location = new System.Drawing.Point(95, 52);
            this.txtefectivoqr.Name = "txtefectivoqr";
            this.txtefectivoqr.Size = new System.Drawing.Size(100, 20);
            this.txtefectivoqr.Enabled = false;
            this.txtefectivoqr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtefectivoqr.TabIndex = 56;
            this.txtefectivoqr.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtefectivoqr_KeyDown);
            this.txtefectivoqr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtefectivoqr_KeyPress);
            this.txtefectivoqr.Leave += new System.EventHandler(this.txtefectivoqr_Leave);
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(10, 85);
            this.label24.Name = "label24";
            this.label24.Text = "Tarjeta:";
            this.label24.AutoSize = true;
            this.label24.TabIndex = 57;
            // 
            // txtqrtarjeta
            // 
            this.txtqrtarjeta.Location = new System.Drawing.Point(95, 82);
            this.txtqrtarjeta.Name = "txtqrtarjeta";
            this.txtqrtarjeta.Size = new System.Drawing.Size(100, 20);
            this.txtqrtarjeta.Enabled = false;
            this.txtqrtarjeta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtqrtarjeta.TabIndex = 58;
            this.txtqrtarjeta.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtqrtarjeta_KeyDown);
            this.txtqrtarjeta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtqrtarjeta_KeyPress);
            this.txtqrtarjeta.Leave += new System.EventHandler(this.txtqrtarjeta_Leave);
            this.txtqrtarjeta.TextChanged += new System.EventHandler(this.txtqrtarjeta_TextChanged);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(450, 305);
            this.label25.Name = "label25";
            this.label25.Text = "No. autorización:";
            this.label25.AutoSize = true;
            this.label25.TabIndex = 59;
            // 
            // numero_autorizacion
            // 
            this.numero_autorizacion.Location = new System.Drawing.Point(580, 302);
            this.numero_autorizacion.Name = "numero_autorizacion";
            this.numero_autorizacion.Size = new System.Drawing.Size(150, 20);
            this.numero_autorizacion.Enabled = false;
            this.numero_autorizacion.TabIndex = 60;
            this.numero_autorizacion.KeyDown += new System.Windows.Forms.KeyEventHandler(this.numero_autorizacion_KeyDown);
            this.numero_autorizacion.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numero_autorizacion_KeyPress);
            this.numero_autorizacion.Leave += new System.EventHandler(this.numero_autorizacion_Leave);
            this.numero_autorizacion.TextChanged += new System.EventHandler(this.numero_autorizacion_TextChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(450, 335);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(420, 20);
            this.progressBar1.Visible = false;
            this.progressBar1.TabIndex = 61;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(450, 370);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(130, 45);
            this.button1.Text = "Guardar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.TabIndex = 62;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(600, 370);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(130, 45);
            this.button3.Text = "Cancelar";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.TabIndex = 63;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "MasterMenu";
            this.notifyIcon1.Visible = false;
            // 
            // forma_pagoventa
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 500);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txttotalfactura);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtcodcliente);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.txtnombrecliente);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.txtdui);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.txtnit);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.txtgiro);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.txtdireccion);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.txttelefono);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.txtcorreo);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtsaldowallet);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.grpefectivo);
            this.Controls.Add(this.tarjeta);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Qr);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.numero_autorizacion);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "forma_pagoventa";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Forma de pago";
            this.Load += new System.EventHandler(this.forma_pagoventa_Load);
            this.grpefectivo.ResumeLayout(false);
            this.grpefectivo.PerformLayout();
            this.tarjeta.ResumeLayout(false);
            this.tarjeta.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Qr.ResumeLayout(false);
            this.Qr.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
