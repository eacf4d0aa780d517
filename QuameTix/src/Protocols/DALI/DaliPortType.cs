/*
 * Two ports: A is 0 and the default, B is 1.
 */
namespace QuameTix.Protocols.DALI
{
    public enum DaliPortType {
        A, B
    }
}
