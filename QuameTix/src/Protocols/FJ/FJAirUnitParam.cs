namespace QuameTix.Protocols.FJ
{
    /// <summary>
    /// One named parameter of an air unit, as read from the default parameter list or found in a
    /// bus scan. It is a value type: DefaultAirUnit.LoadDefaultParams copies the list, and a unit
    /// changing its copy leaves the defaults as they were.
    /// </summary>
    public struct FJAirUnitParam
    {
        public string ParamName { get; set; }
        public int Value { get; set; }
        /// <summary>
        /// True for a parameter of indoor units, false for one of outdoor units.
        /// </summary>
        public bool IsIndoor { get; set; }
    }
}
