namespace Dorbevio.API.Utilities.Utility.WebService
{
    /// <summary>
    /// Represents what direction a method parameter for a webservices can have
    /// </summary>
    public enum WebServiceParameterDirectionType
    {
        /// <summary>
        /// Default direction.
        /// </summary>
        In= 0x1,
        /// <summary>
        /// Only the server can write to this parameter. "out"
        /// </summary>
        Out = 0x2,
        /// <summary>
        /// Both the client and server can write to this parameter. "ref"
        /// </summary>
        InOut = 0x3,
        /// <summary>
        /// The return value of the method.
        /// </summary>
        RetVal = 0x4,
    }
}
