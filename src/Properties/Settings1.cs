/*
 * Keeps the user-scoped ZrzutKatalog setting behind one shared instance; the example host sets it
 * from its command line, and procesujPliki scans that folder only when it is not empty.
 */
namespace DokumentLibrary.Properties
{
    /// <summary>
    /// User settings: ZrzutKatalog is the folder whose files the file schemes import.
    /// </summary>
    public sealed partial class Settings1 : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that reads and writes through Default are
        /// thread-safe.
        /// </summary>
        private static Settings1 defaultInstance = ((Settings1)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings1())));

        public static Settings1 Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ZrzutKatalog
        {
            get { return ((string)(this["ZrzutKatalog"])); }
            set { this["ZrzutKatalog"] = value; }
        }
    }
}
