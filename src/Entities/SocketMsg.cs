namespace Entities
{
    /// <summary>
    /// A message pushed over the socket.
    /// </summary>
    public class SocketMsg
    {
        public Msg Msg { get; set; }
    }
}
