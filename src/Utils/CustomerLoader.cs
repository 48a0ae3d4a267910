using System.Drawing;
using System.Windows.Forms;

namespace MasterMenu.Utils
{
    /// <summary>
    /// A "Cargando..." panel laid over a form while it waits for the API.
    /// </summary>
    public class CustomerLoader
    {
        private readonly Panel panel;

        public CustomerLoader(Form form)
        {
            panel = new Panel { Dock = DockStyle.Fill, Visible = false, BackColor = Color.WhiteSmoke };
            panel.Controls.Add(new Label { Text = "Cargando...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            form.Controls.Add(panel);
        }

        public void show()
        {
            panel.Visible = true;
            panel.BringToFront();
        }

        public void hide()
        {
            panel.Visible = false;
        }
    }
}
