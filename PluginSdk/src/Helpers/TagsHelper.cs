using System.Collections.Generic;
using Plugin.Sdk.Models;
using Sentry;

namespace Plugin.Sdk.Helpers
{
    public static class TagsHelper
    {
        /// <summary>
        /// Adds the host terminal's id and name.
        /// </summary>
        public static void AddIikoTags(this Dictionary<string, string> tags, GeneralTerminalInfo info)
        {
            tags["terminal_id"] = info.Id.ToString();
            tags["terminal_name"] = info.Name;
        }

        /// <summary>
        /// Sends the tags with every Sentry event.
        /// </summary>
        public static void AddDefaultTags(this SentryOptions options, Dictionary<string, string> tags)
        {
            foreach (var tag in tags)
            {
                options.DefaultTags[tag.Key] = tag.Value;
            }
        }
    }
}
