/*
 * DATE to CALENDARREF are 0 to 3; UNUSED stands apart at 255.
 */
namespace QuameTix.Protocols.BAC
{
    public enum ExceptionType
    {
        DATE = 0,
        DATERANGE = 1,
        WEEKNDAYS = 2,
        CALENDARREF = 3,
        UNUSED = 255
    }
}
