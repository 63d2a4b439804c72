namespace DustinHorne.Json.Examples
{
    /// <summary>
    /// Explicit values keep each member's number fixed if members are reordered.
    /// </summary>
    public enum JNObjectType
    {
        /// <summary>
        /// The parent class for Deserialization as SubClass
        /// </summary>
        BaseClass = 0,

        /// <summary>
        /// The SubClass for Deserialization as SubClass
        /// </summary>
        SubClass = 1
    }
}
