using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Utils
{
    public class FileUtil
    {
        /// <summary>
        /// The program's files sit in the user's application data folder.
        /// </summary>
        public static readonly string DATA_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dalrarel");

        public static void writeFile(string content, string user, string name)
        {
            string dir = Path.Combine(DATA_PATH, user);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name), content, Encoding.UTF8);
        }

        public static string getToken()
        {
            return readLogin()["token"].ToString();
        }

        public static string getUid()
        {
            return readLogin()["uid"].ToString();
        }

        /// <summary>
        /// The login answer that SocketConnect.metalkLogin saved for the current user.
        /// </summary>
        private static JObject readLogin()
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(DATA_PATH, HttpUtil.CURRENT_USER, "metalkLogin"), Encoding.UTF8));
        }
    }
}
