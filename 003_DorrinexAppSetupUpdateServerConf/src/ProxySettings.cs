/*
 * Plain holder for one proxy configuration, filled by the constructor and editable afterwards.
 * Enabled is a plain int rather than ProxyMode.
 */
namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class ProxySettings
    {
        public int Enabled { get; set; }
        
        public string Server { get; set; }
        
        public string User { get; set; }
        
        public string Password { get; set; }
        
        public string Override { get; set; }

        public ProxySettings(int enabled, string server, string user, string password, string overrides)
        {
            Enabled = enabled;
            Server = server;
            User = user;
            Password = password;
            Override = overrides;
        }
    }
}
