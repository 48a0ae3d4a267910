using System.Data;

namespace MasterMenu
{
    /// <summary>
    /// The sale that the sale screen hands to forma_pagoventa, and the answer it gets back in
    /// seguardo ("S" saved, "N" not saved).
    /// </summary>
    public class pos
    {
        public static string seguardo;
        public static string veltotaldocuemnto;
        public static string vtipodocumento;
        public static string vsucursal;
        public static string vpunto;
        public static string vbodega;
        public static string vfecha;
        public static string vnumerodocumento;
        public static DataTable detalledelgrid;
    }
}
