using AngleSharp.Dom;
using Newtonsoft.Json;
using System.Web;
using System.Windows.Forms;

namespace Obsalin
{
    public partial class FrmIndonetworkCoIdSetting : Sunny.UI.UIEditForm

    {

    }
}
