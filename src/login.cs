namespace MasterMenu
{
    /// <summary>
    /// Session values the screens read. Program.Main fills them from App.config.
    /// </summary>
    public class login
    {
        public static string vApiUrl;
        public static string cCadenaConeccion;
        public static string vusuariolog;
        public static string vImpresorVentas;
    }
}
