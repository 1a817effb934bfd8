/*
 * Kinds of message a push names in its MsgType field.
 */
namespace Entities
{
    public enum MsgType
    {
        TEXT,
        STARTUPGROUP
    }
}
