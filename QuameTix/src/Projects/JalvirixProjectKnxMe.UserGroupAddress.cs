/*
 * Pairs a group address string with controller, group and signal indices.
 */
namespace QuameTix.Projects
{
    public partial class JalvirixProjectKnxMe : IntesisProject
    {
        /// <summary>
        /// A struct, so assignments copy all fields.
        /// </summary>
        private struct UserGroupAddress
        {
            public string groupAddress;
            public int controllerIdx;
            public int groupIdx;
            public int signalIdx;
        }
    }
}
