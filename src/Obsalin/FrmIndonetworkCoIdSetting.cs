using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : Sunny.UI.UIEditForm

    {
        public FrmIndonetworkCoIdSetting(AppSettings cfg)
        {
            Text = "Setting";
            var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = cfg };
            Controls.Add(grid);
            grid.BringToFront();
        }
    }
}
