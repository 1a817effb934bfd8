using System;

namespace Entities
{
    /// <summary>
    /// A member of a group chat, in the form the server's memberList uses.
    /// </summary>
    [Serializable]
    public class GroupMember
    {
        public string uid { get; set; }
        public string userName { get; set; }
        public string nickName { get; set; }
    }
}
