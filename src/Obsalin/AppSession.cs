/*
 * Holds the state of one collection session: its identity, search inputs, paging and scroll
 * position, stop flags, collected leads and logs, and insert, update and ignore counters. The
 * constructor gives every member a start value and stores the given settings, and SetData later
 * swaps in new result and log lists and stamps the update time.
 */
using Obsalin.Components;
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {

        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }

        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }
        public bool IsLoadImage { get; set; }


        public int Page { get; set; }
        public int ScrollKe { get; set; }

        /// <summary>
        ///  False = Ada data Queue , True : Sudah kosong
        /// </summary>
        public bool IsProcessing { get; set; }


        /// <summary>
        /// True bila page terakhir atau telah menyentuh limit
        /// </summary>
        public bool IsStopScroll { get; set; }


        public AppSettings Cfg { get; set; }

        /// <summary>
        /// Key Search
        /// </summary>
        public List<LeadTarget> Targets { get; set; }


        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }

        /// <summary>
        ///  Untuk Jaga-Jaga kemungkinan ada tipe string ngawur , cukup gagal tp hindari crash
        /// </summary>
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }

        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }



        public DateTime LastUpdate { get; set; }


        /// <summary>
        /// Starts at page 1 and scroll 1 with a limit of 10, all flags false and all counters zero;
        /// every list is created empty, so callers can add to them without null checks.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";

            SearchKeyword = "";
            // The default category comes from Module1.SERT rather than a literal, so its value is
            // only known at run time.
            Category = Module1.SERT("提揣揰揳揰", 1601856401);

            TargetLimit = 10;

            IsDebug = false;
            IsLoadImage = false;

            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;

            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();

            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;


            // LastUpdate is kept in UTC, here and in SetData, so it should be compared with UTC
            // times.
            LastUpdate = DateTime.UtcNow;
        }


        /// <summary>
        /// Replaces both lists rather than merging into them; Targets, the id lists and the
        /// counters are left unchanged, and passing null leaves Results or Logs null.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }

    }
}
