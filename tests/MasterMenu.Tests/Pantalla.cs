/*
 * Runs test bodies one at a time on a single STA thread fed by a blocking queue. A 50 ms WinForms
 * timer on that thread answers message boxes and hands other modal forms to a callback. Ejecutar
 * resets the recorded messages and both callbacks, then disposes every open form after the body.
 * The helpers raise a control's protected On* handlers by reflection, so key and leave events take
 * the same path as real input. Tests must pump with Esperar before they read Mensajes. Test
 * parallelization is switched off because all this state is static and shared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MasterMenu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MasterMenu.Tests
{
    /// <summary>
    /// Runs every test's screens on one UI thread, answers message boxes (recording their text)
    /// and raises the controls' own events as a cashier's keys and clicks would.
    /// </summary>
    public static class Pantalla
    {
        /// <summary>
        /// The test thread only adds to this queue; the UI thread takes the actions out and runs
        /// them in the order they were added.
        /// </summary>
        private static readonly BlockingCollection<Action> cola = new BlockingCollection<Action>();
        public static readonly List<string> Mensajes = new List<string>();
        /// <summary>Which button of a message box to press (0 = the first, OK).</summary>
        public static Func<string, int> Respuesta = texto => 0;
        /// <summary>Called once for each other modal window that opens.</summary>
        public static Action<Form> AlAbrirModal = f => f.Close();
        /// <summary>
        /// Forms already answered, so a box still visible on a later tick is not clicked twice;
        /// entries are never removed.
        /// </summary>
        private static readonly HashSet<Form> vistos = new HashSet<Form>();
        /// <summary>
        /// Created on the first Ejecutar so that it belongs to the UI thread, which is the thread
        /// that has to pump its ticks.
        /// </summary>
        private static System.Windows.Forms.Timer vigia;

        static Pantalla()
        {
            // The queue is never completed, so this loop runs for the life of the process;
            // IsBackground lets the process end anyway.
            var hilo = new Thread(() => { foreach (var accion in cola.GetConsumingEnumerable()) accion(); });
            // WinForms controls and modal dialogs need a single-threaded apartment.
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.IsBackground = true;
            hilo.Start();
        }

        public static void Ejecutar(Action prueba)
        {
            Exception error = null;
            var hecho = new ManualResetEventSlim();
            cola.Add(() =>
            {
                if (vigia == null)
                {
                    vigia = new System.Windows.Forms.Timer { Interval = 50 };
                    vigia.Tick += Vigilar;
                    vigia.Start();
                }
                // Earlier tests may have replaced the callbacks or left messages, so each test
                // starts from OK answers and closed modals.
                Mensajes.Clear();
                Respuesta = texto => 0;
                AlAbrirModal = f => f.Close();
                try { prueba(); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    // The list is copied first because disposing a form removes it from OpenForms
                    // during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                    hecho.Set();
                }
            });
            // If the wait runs out the UI thread may still be busy, and every test queued later
            // waits behind it.
            if (!hecho.Wait(TimeSpan.FromMinutes(2))) throw new TimeoutException("La pantalla no respondió");
            // Rethrowing through ExceptionDispatchInfo keeps the test's original stack trace.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static void Vigilar(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Visible || vistos.Contains(f)) continue;
                // The message box is found as a form of this type, and its text and buttons are
                // read from private fields by name. This works only with a MessageBox implemented
                // as a form with those fields.
                if (f.GetType().Name == "MessageBoxForm")
                {
                    vistos.Add(f);
                    string texto = (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    Mensajes.Add(texto);
                    var botones = (Button[])f.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    // Respuesta maps the text to a button index; the default 0 presses the first
                    // button.
                    botones[Respuesta(texto)].PerformClick();
                }
                else if (f.Modal)
                {
                    vistos.Add(f);
                    AlAbrirModal(f);
                }
            }
        }

        /// <summary>Pumps the screen's messages until the condition holds.</summary>
        public static void Esperar(Func<bool> condicion, string que)
        {
            var reloj = Stopwatch.StartNew();
            while (!condicion())
            {
                // After 20 seconds the timeout lists every recorded message, which shows what the
                // screen said instead.
                if (reloj.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("No se cumplió: " + que + ". Mensajes: " + string.Join(" | ", Mensajes));
                // The test body is holding the UI thread, so without DoEvents the timer would
                // never tick and Vigilar would never answer a box.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Matches a substring of any message recorded in this test, including earlier ones, so
        /// repeated texts need a count check.
        /// </summary>
        public static void EsperarMensaje(string parte) => Esperar(() => Mensajes.Any(m => m.Contains(parte)), "mensaje '" + parte + "'");

        /// <summary>
        /// Searches nested containers too; Single throws when the name matches no control or more
        /// than one.
        /// </summary>
        public static T Control<T>(Form forma, string nombre) where T : Control => (T)forma.Controls.Find(nombre, true).Single();

        public static TextBox Caja(Form forma, string nombre) => Control<TextBox>(forma, nombre);

        /// <summary>
        /// The overload is chosen by the exact runtime type of e, so a KeyEventArgs finds
        /// OnKeyDown(KeyEventArgs).
        /// </summary>
        private static void Evento(Control control, string metodo, EventArgs e) =>
            typeof(Control).GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

        public static void Tecla(Control control, Keys tecla) => Evento(control, "OnKeyDown", new KeyEventArgs(tecla));

        /// <summary>Raises KeyPress; true when the control let the character through.</summary>
        public static bool Caracter(Control control, char caracter)
        {
            var e = new KeyPressEventArgs(caracter);
            Evento(control, "OnKeyPress", e);
            // A handler that sets Handled has rejected the character.
            return !e.Handled;
        }

        /// <summary>Types the text key by key over the box's whole text, as after selecting it.</summary>
        public static void Escribir(TextBox caja, string texto)
        {
            // With the whole text selected, the first accepted character replaces it: "0.00" typed
            // over with "5" becomes "5". If every character is rejected, the old text stays.
            caja.SelectAll();
            foreach (char c in texto)
            {
                if (!Caracter(caja, c)) continue;
                caja.SelectedText = c.ToString();
                // Moving the caret to the end makes each later character append instead of
                // replacing the selection.
                caja.Select(caja.TextLength, 0);
            }
        }

        public static void Enter(Control control)
        {
            var e = new KeyEventArgs(Keys.Return);
            Evento(control, "OnKeyDown", e);
            // As with a real keyboard, a KeyDown that sets SuppressKeyPress gets no following '\r'
            // KeyPress.
            if (!e.SuppressKeyPress) Caracter(control, '\r');
        }

        public static void Salir(Control control) => Evento(control, "OnLeave", EventArgs.Empty);

        public static void Clic(Control control) => Evento(control, "OnClick", EventArgs.Empty);

        /// <summary>Saves with button1 and answers what the stand-in printer wrote.</summary>
        public static string Guardar(Form forma)
        {
            // Console output is captured only for the click and the wait, and restored in finally
            // even when the wait times out.
            var salida = new StringWriter();
            var anterior = Console.Out;
            Console.SetOut(salida);
            try
            {
                Control<Button>(forma, "button1").PerformClick();
                // Save is treated as finished once it hides the form.
                Esperar(() => !forma.Visible, "pantalla guardada y oculta");
            }
            finally
            {
                Console.SetOut(anterior);
            }
            return salida.ToString();
        }

        /// <summary>Sets login from the program's own settings file, as Program.Main does.</summary>
        public static void Sesion()
        {
            // Reads the config beside the program's assembly, not the test host's, so the tests
            // use the program's own URL and connection settings.
            var ajustes = ConfigurationManager.OpenExeConfiguration(typeof(forma_pagoventa).Assembly.Location).AppSettings.Settings;
            login.vApiUrl = ajustes["vApiUrl"].Value;
            login.cCadenaConeccion = ajustes["cCadenaConeccion"].Value;
            login.vusuariolog = ajustes["vusuariolog"].Value;
            login.vImpresorVentas = ajustes["vImpresorVentas"].Value;
        }

        /// <summary>Fills pos through the program's own start, then shows the payment screen.</summary>
        public static forma_pagoventa AbrirPago(string tipo, params string[] lineas)
        {
            Sesion();
            // For example AbrirPago("1", "7501;55;Cafe;2;1.5") passes "pagoventa", "1", "1001",
            // "7501;55;Cafe;2;1.5", plus the fixed "1", "1", "1".
            var argumentos = new[] { "pagoventa", tipo, "1001" }.Concat(lineas).ToArray();
            typeof(forma_pagoventa).Assembly.GetType("MasterMenu.Program")
                .GetMethod("CargarVenta", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { argumentos, "1", "1", "1" });
            var forma = new forma_pagoventa();
            forma.Show();
            // Gives the form's Load and Shown work a chance to run before the test reads its
            // controls.
            Application.DoEvents();
            return forma;
        }
    }

    /// <summary>
    /// Starts the stub service (REST API and SQL Server stand-in) from its build output for the
    /// tests that need it, and stops it afterwards.
    /// </summary>
    public class Servicio : IDisposable
    {
        private readonly Process proceso;
        public const string Api = "http://127.0.0.1:5080/api/";
        /// <summary>
        /// The screens load report templates from the reports folder beside the running program;
        /// under the test host that is the host's folder, so the blank templates are put there
        /// for the run.
        /// </summary>
        private readonly string plantillas = Path.Combine(Application.StartupPath, "reports");
        private readonly bool copiadas;

        public Servicio()
        {
            // Templates are copied only when the folder is missing, and copiadas records that so
            // Dispose deletes only a folder this class created.
            if (!Directory.Exists(plantillas))
            {
                Directory.CreateDirectory(plantillas);
                foreach (var archivo in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reports")))
                    File.Copy(archivo, Path.Combine(plantillas, Path.GetFileName(archivo)));
                copiadas = true;
            }
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(carpeta, "MasterMenu.sln"))) carpeta = Path.GetDirectoryName(carpeta);
            // The configuration is the parent of the output folder: from bin/Debug/<framework>/
            // this yields "Debug".
            string configuracion = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\')).Parent.Name;
            string dll = Path.Combine(carpeta, "stubs", "MasterMenuApi", "bin", configuracion, "net10.0", "MasterMenuApi.dll");
            proceso = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\"")
            {
                WorkingDirectory = Path.GetDirectoryName(dll),
                UseShellExecute = false,
            });
            using (var cliente = new HttpClient())
            {
                var reloj = Stopwatch.StartNew();
                while (true)
                {
                    // Gives up after 60 seconds, or at once if the process has already exited.
                    if (reloj.Elapsed > TimeSpan.FromSeconds(60) || proceso.HasExited)
                        throw new InvalidOperationException("El servicio sustituto no arrancó: " + dll);
                    try
                    {
                        // A refused connection surfaces from .Result as an AggregateException,
                        // which is swallowed so the loop retries every 200 ms.
                        if (cliente.GetAsync(Api + "sucursales/activas").Result.IsSuccessStatusCode) break;
                    }
                    catch (AggregateException)
                    {
                    }
                    Thread.Sleep(200);
                }
            }
        }

        public void Dispose()
        {
            // The process is killed only if it is still running, then the copied templates are
            // removed.
            if (!proceso.HasExited) proceso.Kill();
            if (copiadas) Directory.Delete(plantillas, true);
        }
    }

    /// <summary>
    /// xUnit creates one Servicio for every class marked [Collection("servicio")] and disposes it
    /// after the last of them.
    /// </summary>
    [CollectionDefinition("servicio")]
    public class ColeccionServicio : ICollectionFixture<Servicio>
    {
    }
}
