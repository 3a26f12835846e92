/*
 * Scrapes user leads from a site into a grid. Start walks numbered search pages for the entered
 * keyword and category and queues each user id it finds. It then reads each id's details from the
 * site's JSON API and files the user as new, repeated or ignored. All state lives in Session,
 * which the text boxes, the settings dialog and callers read and write, so counts and seen ids
 * carry over between runs. The page loop ends on an empty page, on reaching TargetLimit results,
 * or once the form is disposed, and each processed user refreshes the grid and counters.
 */
using AngleSharp.Html.Parser;
using Newtonsoft.Json;
using Obsalin.Components;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace Obsalin
{
    public class FrmKibrisarabaCom : Form
    {
        public readonly AppSession Session;
        private readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Label LblCount = new Label { Dock = DockStyle.Bottom };
        private readonly Random Rnd = new Random();

        public FrmKibrisarabaCom(Account account, dynamic frmMenu)
        {
            // Each form gets its own session with a fresh AppSettings; callers set SiteUrl and the
            // intervals on Session.Cfg afterwards.
            Session = new AppSession(account.Code, account.Name, new AppSettings());
            var keyword = new TextBox();
            keyword.TextChanged += (s, e) => Session.SearchKeyword = keyword.Text;
            var category = new TextBox { Text = Session.Category };
            category.TextChanged += (s, e) => Session.Category = category.Text;
            var setting = new Button { Text = "Setting" };
            // The dialog is handed Session.Cfg, the same object Start reads its URL, pauses and
            // phone filter from.
            setting.Click += (s, e) => new FrmIndonetworkCoIdSetting(Session.Cfg).ShowDialog();
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { new Label { Text = "Keyword", AutoSize = true }, keyword, new Label { Text = "Category", AutoSize = true }, category, setting });
            // Grid comes first in the collection so WinForms docks it last, letting it fill the
            // space the top panel and the count label leave.
            Controls.AddRange(new Control[] { Grid, top, LblCount });
            ShowResults();
        }

        public async Task Start()
        {
            var cfg = Session.Cfg;
            // Only the page and stop flag restart; Targets, ListIds, Results and the counters are
            // kept, so ids saved in an earlier run count as updates, and a run after one that
            // reached TargetLimit adds no results.
            Session.Page = 1;
            Session.IsStopScroll = false;
            using (var web = new WebClient())
                while (!Session.IsStopScroll && !IsDisposed)
                {
                    var doc = new HtmlParser().ParseDocument(await web.DownloadStringTaskAsync(
                        $"{cfg.SiteUrl}/search?q={HttpUtility.UrlEncode(Session.SearchKeyword)}&category={HttpUtility.UrlEncode(Session.Category)}&page={Session.Page}"));
                    var users = doc.QuerySelectorAll("[data-user]");
                    // An empty page ends the run, but its pass still finishes: queued targets are
                    // drained and Page is still incremented.
                    Session.IsStopScroll = users.Length == 0;
                    foreach (var user in users)
                        Session.Targets.Add(new LeadTarget { Id = user.GetAttribute("data-user") });
                    // Targets are taken first in, first out until none remain or Results reaches
                    // TargetLimit; ids still queued when the limit is hit stay in Session.Targets.
                    while (Session.Targets.Count > 0 && Session.Results.Count < Session.TargetLimit && !IsDisposed)
                    {
                        var id = Session.Targets[0].Id;
                        Session.Targets.RemoveAt(0);
                        await Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                        var data = JsonConvert.DeserializeObject<IndonetworkUser>(await web.DownloadStringTaskAsync($"{cfg.SiteUrl}/api/users/{id}")).data;
                        // The phone filter is checked before the duplicate test, so a repeat
                        // without a phone counts as ignored; an update changes nothing in Results.
                        if (cfg.IsSaveOnlyHasPhone && string.IsNullOrEmpty(data.phone))
                            Session.JmlIgnored++;
                        else if (Session.ListIds.Contains(id))
                            Session.JmlUpdate++;
                        else
                        {
                            Session.ListIds.Add(id);
                            Session.Results.Add(new Lead { Id = id, Name = data.name, Phone = data.phone });
                            Session.JmlInsert++;
                        }
                        // Every processed id is logged, whatever its outcome.
                        Session.Logs.Add(new Log { Message = $"{id} {data.name}" });
                        ShowResults();
                    }
                    // Setting the flag instead of breaking lets the page increment and pause below
                    // run once more.
                    if (Session.Results.Count >= Session.TargetLimit)
                        Session.IsStopScroll = true;
                    Session.Page++;
                    await Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                }
        }

        public void ResetCount()
        {
            // Only the counters are cleared; saved results and ids stay, so known ids still count
            // as updates afterwards.
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            ShowResults();
        }

        /// <summary>
        /// Random.Next excludes its upper bound, hence max + 1: min 2, max 5 gives 2 to 5 seconds,
        /// and 0, 0 gives no delay; min above max + 1, such as 3 and 1, makes Next throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Task Wait(int min, int max) => Task.Delay(Rnd.Next(min, max + 1) * 1000);

        private void ShowResults()
        {
            // Clearing DataSource first makes the grid drop and rebuild its rows from
            // Session.Results, so rows added since the last call appear.
            Grid.DataSource = null;
            Grid.DataSource = Session.Results;
            LblCount.Text = $"Insert: {Session.JmlInsert}  Update: {Session.JmlUpdate}  Ignored: {Session.JmlIgnored}";
        }
    }
}
