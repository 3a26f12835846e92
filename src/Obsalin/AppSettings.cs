/*
 * Holds run settings as mutable properties with defaults: text values that call SERT on
 * placeholder strings with a number, a fixed site address, one flag, and three Min/Max pairs of
 * integer intervals.
 */
namespace Obsalin;

public class AppSettings
{
    /// <summary>
    /// 629986548: PhoneFormat
    /// </summary>
    public string PhoneFormat { get; set; } = "%PhoneFormat%".SERT(629986548);

    /// <summary>
    /// 235098380: FilterPhoneInitial
    /// </summary>
    public string FilterPhoneInitial { get; set; } = "%FilterPhoneInitial%".SERT(235098380);

    public string Username { get; set; } = "%Username%".SERT(1351493);

    public string Password { get; set; } = "%Password%".SERT(60355903);

    public string SiteUrl { get; set; } = "https://kibrisaraba.com";

    public bool IsSaveOnlyHasPhone { get; set; } = false;

    /// <summary>
    /// Each Min/Max pair defaults to 1 and 5, and nothing here checks that Min stays at or below
    /// Max.
    /// </summary>
    public int IntervalListMin { get; set; } = 1;

    public int IntervalListMax { get; set; } = 5;

    public int IntervalNextPageMin { get; set; } = 1;

    public int IntervalNextPageMax { get; set; } = 5;

    public int IntervalDetailMin { get; set; } = 1;

    public int IntervalDetailMax { get; set; } = 5;

    public string FilterUrls { get; set; }

    public AppSettings()
    {
        // Property initializers run before this constructor body, so FilterUrls is set here only
        // after all other defaults.
        FilterUrls = "%FilterUrls%".SERT(1185428968);
    }
}
