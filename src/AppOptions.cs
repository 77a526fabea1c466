namespace Drarivel
{
    /// <summary>
    /// The database server and login that classSQL connects with, read from the "AppOptions"
    /// section of appsettings.json.
    /// </summary>
    class AppOptions
    {
        public string Host { get; set; }
        public string Database { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }
    }
}
