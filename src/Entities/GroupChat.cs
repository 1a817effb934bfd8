using System;
using System.Collections.Generic;

namespace Entities
{
    /// <summary>
    /// A group chat; Id is the ChatRoomName that the server gave it. Saved in the local group list.
    /// </summary>
    [Serializable]
    public class GroupChat
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<GroupMember> MemberList { get; set; }
    }
}
