using System.Collections.Generic;
using Entities;
using Newtonsoft.Json.Linq;

namespace Utils
{
    /// <summary>
    /// A group's members on the server.
    /// </summary>
    public class HandelUtil
    {
        public static List<GroupMember> getGroupMember(GroupChat group)
        {
            JObject result = post(HttpUtil.GROUP_MEMBERS, group, new List<GroupMember>());
            // A group that the server refuses has no members to show.
            return (result["memberList"] ?? new JArray()).ToObject<List<GroupMember>>();
        }

        public static bool deleteGroupMember(GroupChat group, List<GroupMember> members)
        {
            return "0".Equals(post(HttpUtil.DELETE_MEMBERS, group, members)["baseResponse"]["ret"].ToString());
        }

        public static bool addGroupMember(GroupChat group, List<GroupMember> members)
        {
            return "0".Equals(post(HttpUtil.ADD_MEMBERS, group, members)["baseResponse"]["ret"].ToString());
        }

        /// <summary>
        /// Posts in the request style of creating a group: the saved login's uid and token, the
        /// group's ChatRoomName and a member list.
        /// </summary>
        private static JObject post(string url, GroupChat group, List<GroupMember> members)
        {
            JObject request = new JObject(
                new JProperty("baseRequest", new JObject(
                    new JProperty("uid", FileUtil.getUid()),
                    new JProperty("deviceID", "e907195984764735"),
                    new JProperty("deviceType", "android"),
                    new JProperty("token", FileUtil.getToken()))),
                new JProperty("ChatRoomName", group.Id),
                new JProperty("memberCount", members.Count),
                new JProperty("memberList", JArray.FromObject(members)));
            return JObject.Parse(RequestUtil.HttpPost(url, request.ToString(), null));
        }
    }
}
