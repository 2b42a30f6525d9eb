using System;

namespace Plugin.Sdk.Models
{
    /// <summary>
    /// The host terminal that the plugin runs on.
    /// </summary>
    public class GeneralTerminalInfo
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
