/*
 * Holds one server's URL, login and password; ServerName returns the name set for it, or ServerUrl
 * while that name is null.
 */
namespace OperatorApp.UI.ViewModels
{
    public class AccessServer
    {
        private string _name;

        public string ServerUrl { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public string ServerName
        {
            get
            {
                return _name ?? ServerUrl;
            }
            set
            {
                _name = value;
            }
        }
    }
}
