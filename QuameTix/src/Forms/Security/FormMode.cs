/*
 * Three password form modes valued 0 to 2; PWD_CONNECTION is the default.
 */
namespace QuameTix.Forms.Security
{
    public enum FormMode {
        PWD_CONNECTION,
        PWD_PROJECT,
        PWD_BACNET
    }
}
