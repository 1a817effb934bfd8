using System.Configuration;

namespace Utils
{
    /// <summary>
    /// The server's addresses, built from the setting "server" in App.config, and the user who is
    /// logged in.
    /// </summary>
    public class HttpUtil
    {
        public static readonly string SERVER = ConfigurationManager.AppSettings["server"];
        public static readonly string METALK_LOGIN = SERVER + "user/login";
        public static readonly string SOCKET_NODES_URL = SERVER + "socket/nodes";
        public static readonly string ORG_MEMBERS = SERVER + "org/members";
        public static readonly string CREATE_QUN = SERVER + "group/create";
        public static readonly string GROUP_MEMBERS = SERVER + "group/members";
        public static readonly string ADD_MEMBERS = SERVER + "group/add";
        public static readonly string DELETE_MEMBERS = SERVER + "group/delete";

        /// <summary>
        /// The user code typed at login; the login answer is saved under it.
        /// </summary>
        public static string CURRENT_USER;
        public static string CURRENT_USER_ID;
        public static string CURRENT_USER_NAME;
    }
}
