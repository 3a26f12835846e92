namespace Obsalin.Components
{
    public class Lead
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
    }

    /// <summary>
    /// A user id found on a search page, queued until its details are read.
    /// </summary>
    public class LeadTarget
    {
        public string Id { get; set; }
    }

    public class Log
    {
        public string Message { get; set; }
    }
}
