// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine), a report
// renderer that cannot be had here. It renders nothing: PrintToPrinter writes the report file
// name, the printer and the data source's rows as text to standard output.
using System;
using System.Data;
using System.IO;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class PrintOptions
    {
        public string PrinterName { get; set; } = "";
    }

    public class ReportDocument : IDisposable
    {
        public string FileName { get; private set; }
        public DataTable DataSource { get; private set; }
        public PrintOptions PrintOptions { get; } = new PrintOptions();

        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("No se pudo cargar el reporte.", filename);
            FileName = filename;
        }

        public void SetDataSource(DataTable dataTable)
        {
            DataSource = dataTable;
        }

        public void Refresh()
        {
        }

        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            Console.WriteLine("REPORTE " + Path.GetFileName(FileName) + " IMPRESORA " + PrintOptions.PrinterName);
            if (DataSource == null) return;
            foreach (DataRow row in DataSource.Rows)
            {
                var valores = new string[DataSource.Columns.Count];
                for (int i = 0; i < valores.Length; i++)
                    valores[i] = DataSource.Columns[i].ColumnName + "=" + row[i];
                Console.WriteLine(string.Join(";", valores));
            }
        }

        public void Dispose()
        {
            DataSource = null;
        }
    }
}
