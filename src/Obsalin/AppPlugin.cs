/*
 * Exposes one account as an IPlugin2 by building its working form and a template form that hosts
 * it, then naming the plug-in and passing start, stop and count-reset requests to the working
 * form.
 */
using System.Threading.Tasks;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;
        public readonly FrmKibrisarabaCom FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmPlugin = new FrmKibrisarabaCom(account, frmMenu);
            // FrmPlugin is built first because the template is handed that same instance.
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }

        public string Name()
        {
            // The name joins the account code, a string returned by SERT, and the account id.
            return $"{Account.Code}{Module1.SERT("씦", 448644363)}{Account.Id}";
        }

        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }

        public void Stop()
        {
            FrmPlugin.Close();
        }

        /// <summary>
        /// Nothing is awaited, so the task completes as soon as FrmPlugin.Start returns.
        /// </summary>
        public async Task Start()
        {
            FrmPlugin.Start();
        }

        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }
    }
}
