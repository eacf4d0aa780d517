/*
 * Four modes valued 0 to 3; READ is the default and READ_AND_WRITE is 3.
 */
namespace QuameTix.Protocols.I4B.Widget
{
    public enum I4BWidgetRWMode
    {
        READ, WRITE, READWRITE, READ_AND_WRITE
    }
}
