// Does the host's part: Host.exe SITE_URL shows the plug-in's form under a Start, Reset count and Stop menu.
using Obsalin;
using System.Windows.Forms;

static class Program
{
    static void Main(string[] args)
    {
        var menu = new MenuStrip();
        var plugin = new AppPlugin(new Account { Id = 1, Code = "DEMO", Name = "Demo" }, menu);
        plugin.FrmPlugin.Session.Cfg.SiteUrl = args[0];
        var form = plugin.PluginForm();
        form.Text = plugin.Name();
        menu.Items.Add("Start", null, (s, e) => plugin.Start());
        menu.Items.Add("Reset count", null, (s, e) => plugin.ResetCount());
        menu.Items.Add("Stop", null, (s, e) => plugin.Stop());
        form.Controls.Add(menu);
        Application.Run(form);
    }
}
