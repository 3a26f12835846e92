// Stand-in for the host program's types that the plug-in uses; the host is not here.
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>
    /// Imitates the host's plug-in interface, account type and a form embedding plug-in forms.
    /// </summary>
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        void Stop();
        Task Start();
        void ResetCount();
    }

    public class Account
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form frmPlugin)
        {
            Text = $"{account.Code} {account.Name}";
            Size = new System.Drawing.Size(800, 500);
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }
}
