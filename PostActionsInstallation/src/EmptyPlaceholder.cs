/*
 * Declares a public class whose only member is an empty constructor.
 */
namespace PostActionsInstallation
{
    public class EmptyPlaceholder
    {
        public EmptyPlaceholder()
        {
        }
    }
}
