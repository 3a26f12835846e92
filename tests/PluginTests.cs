/*
 * Runs the plug-in end to end against a local site served by a Python script. The Site fixture
 * starts that script on a free port once for the whole class. Each test builds a plug-in aimed at
 * it, with keyword oak, category furniture and zero pauses. The tests check the members the host
 * calls, a full scrape with its counts and final page, the phone filter switched on through the
 * Setting dialog, and an early stop at TargetLimit.
 */
using Obsalin;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

public sealed class Site : IDisposable
{
    public readonly string Url;
    private readonly Process Server;

    public Site()
    {
        // Keeps WinForms from installing its synchronization context when the forms are created,
        // so the awaits inside Start do not wait on a message loop the tests do not run.
        WindowsFormsSynchronizationContext.AutoInstall = false;
        // Binding port 0 makes the OS pick a free port, which is read and then released for the
        // server to take.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Url = $"http://127.0.0.1:{port}";
        // The script path is four directories above the test build output, and the port is its
        // only argument.
        Server = Process.Start(new ProcessStartInfo("python3", $"{AppDomain.CurrentDomain.BaseDirectory}/../../../../stubs/site.py {port}") { UseShellExecute = false });
        // Polls the API until the server answers: each WebException waits 100 ms, and the
        // exception filter lets the failure at i = 50 escape, so the fixture gives up after about
        // 5 seconds.
        for (var i = 0; ; i++)
            try { new WebClient().DownloadString(Url + "/api/users/11"); break; }
            catch (WebException) when (i < 50) { System.Threading.Thread.Sleep(100); }
    }

    public void Dispose() => Server.Kill();
}

public class PluginTests : IClassFixture<Site>
{
    private readonly Site Site;

    public PluginTests(Site site) => Site = site;

    private AppPlugin Plugin()
    {
        var plugin = new AppPlugin(new Account { Id = 7, Code = "AC", Name = "Account" }, null);
        var session = plugin.FrmPlugin.Session;
        session.SearchKeyword = "oak";
        session.Category = "furniture";
        var cfg = session.Cfg;
        cfg.SiteUrl = Site.Url;
        // Zero intervals make Wait call Rnd.Next(0, 1), which is always 0, so no test pauses
        // between requests.
        cfg.IntervalDetailMin = cfg.IntervalDetailMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
        return plugin;
    }

    private static async Task<AppSession> Run(AppPlugin plugin)
    {
        var session = plugin.FrmPlugin.Session;
        await plugin.Start();
        // After Start's task completes, polls IsStopScroll for at most 200 × 50 ms = 10 s before
        // asserting that the run stopped.
        for (var i = 0; i < 200 && !session.IsStopScroll; i++)
            await Task.Delay(50);
        Assert.True(session.IsStopScroll);
        return session;
    }

    [Fact]
    public void Name_PluginForm_and_Stop_serve_the_host()
    {
        var plugin = Plugin();
        // Name is expected to begin with the account code and end with the account id.
        Assert.StartsWith("AC", plugin.Name());
        Assert.EndsWith("7", plugin.Name());
        // PluginForm must host the scraping form as one of its child controls.
        Assert.Contains(plugin.FrmPlugin, plugin.PluginForm().Controls.Cast<Control>());
        // Stop is expected to dispose the scraping form, which is also what ends Start's loops.
        plugin.Stop();
        Assert.True(plugin.FrmPlugin.IsDisposed);
    }

    [Fact]
    public async Task Start_collects_leads_over_pages_and_ResetCount_zeroes_the_counts()
    {
        var plugin = Plugin();
        var session = await Run(plugin);
        // Ids come back in insertion order; with one update counted, some id was met twice but
        // stored once.
        Assert.Equal(new[] { "11", "12", "13" }, session.Results.Select(l => l.Id));
        Assert.Equal(("Mehmet Kaya", "+90 542 444 5566"), (session.Results[1].Name, session.Results[1].Phone));
        // Page 4 means three passes of the page loop, since Start sets Page to 1 and adds one
        // after every page, including the last.
        Assert.Equal((3, 1, 0, 4), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored, session.Page));
        plugin.ResetCount();
        Assert.Equal((0, 0, 0), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored));
    }

    [Fact]
    public async Task IsSaveOnlyHasPhone_set_in_the_Setting_dialog_ignores_the_user_without_phone()
    {
        var plugin = Plugin();
        // The Setting button opens the dialog with ShowDialog, which blocks the PerformClick
        // below; this timer fires inside the dialog's modal loop to switch the filter on and press
        // the dialog's only button.
        var timer = new Timer { Interval = 100, Enabled = true };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<FrmIndonetworkCoIdSetting>().Single();
            ((AppSettings)dialog.Controls.OfType<PropertyGrid>().Single().SelectedObject).IsSaveOnlyHasPhone = true;
            // Disposed before the click so the tick runs only once.
            timer.Dispose();
            dialog.Controls.OfType<Button>().Single().PerformClick();
        };
        // Shown first because Button.PerformClick does nothing when the button cannot be selected,
        // and a control on a hidden form cannot be.
        plugin.PluginForm().Show();
        plugin.FrmPlugin.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single().PerformClick();
        var session = await Run(plugin);
        Assert.Equal(new[] { "11", "12" }, session.Results.Select(l => l.Id));
        // Compared with the full run, the user without a phone moves from inserted to ignored,
        // while the repeated id still counts as an update.
        Assert.Equal((2, 1, 1), (session.JmlInsert, session.JmlUpdate, session.JmlIgnored));
    }

    [Fact]
    public async Task TargetLimit_stops_early()
    {
        var plugin = Plugin();
        plugin.FrmPlugin.Session.TargetLimit = 1;
        var session = await Run(plugin);
        Assert.Equal(new[] { "11" }, session.Results.Select(l => l.Id));
        // The first page fills the one-result limit, IsStopScroll is set, and Page is still
        // incremented once before the loop ends.
        Assert.Equal(2, session.Page);
    }
}
