using System;

namespace QuameTix.Common.Exceptions
{
    /// <summary>
    /// Error raised by the program itself (server answers, forced test errors), so the log can tell
    /// it apart from errors of the framework. A caller may give it a stack trace text of its own,
    /// e.g. the method that failed, for an exception that is logged without being thrown.
    /// </summary>
    public class JalvirixException : JalvirixExceptionBase
    {
        public JalvirixException(string message)
            : base(message)
        {
        }

        public new string StackTrace
        {
            get { return base.StackTrace; }
            set { AssignedStackTrace = value; }
        }
    }

    /// <summary>
    /// Lets the assigned text be read through Exception.StackTrace too, as the log does.
    /// </summary>
    public abstract class JalvirixExceptionBase : Exception
    {
        protected string AssignedStackTrace;

        protected JalvirixExceptionBase(string message)
            : base(message)
        {
        }

        public override string StackTrace
        {
            get { return AssignedStackTrace ?? base.StackTrace; }
        }
    }
}
