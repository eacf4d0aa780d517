/*
 * Holds a start and end register and a signal's position in a signal list. CopyTo returns a new
 * object with the same three values, while CopyFrom and the copy constructor overwrite this
 * object's values from another one.
 */
namespace QuameTix.Protocols.MB
{
    public class PollingCandidate
    {
        public int StartRegister { get; set; }
        public int EndRegister { get; set; }
        public int SignalIndex { get; set; } // The index in the list of signals in the MBM - i.e. pRt[0].Signal[X]

        public PollingCandidate CopyTo()
        {
            return new PollingCandidate()
            {
                StartRegister = this.StartRegister,
                EndRegister = this.EndRegister,
                SignalIndex = this.SignalIndex
            };
        }

        /// <summary>
        /// A null baseObject throws NullReferenceException.
        /// </summary>
        public void CopyFrom(PollingCandidate baseObject)
        {
            this.StartRegister = baseObject.StartRegister;
            this.EndRegister = baseObject.EndRegister;
            this.SignalIndex = baseObject.SignalIndex;
        }

        public PollingCandidate(PollingCandidate baseObject)
        {
            CopyFrom(baseObject);
        }

        public PollingCandidate()
        { }
    }
}
