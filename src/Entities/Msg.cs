namespace Entities
{
    public class Msg
    {
        /// <summary>
        /// The Id of the group the message belongs to.
        /// </summary>
        public string ChatRoomName { get; set; }
        public string Content { get; set; }
        public string FromDisplayName { get; set; }
        public MsgType MsgType { get; set; }
    }
}
