/// <summary>
/// Announces the begin, continue and end phases of a special ability use, carrying the type.
/// </summary>
public class SpecialTypeBroadcast : GenericBroadcast<SpecialTypeBroadcast.Content>
{
    public enum Id
    {
        BeginUse,
        ContinueUse,
        EndUse
    };

    /// <summary>
    /// Contents of the Special Type broadcast.
    /// Type BeginUse  Beginning a Use
    /// Type ContinueUse (optional) Continuing with (possibly more) use
    /// Type EndUse (most likely will use next method), Ending the use (for this activation)
    /// </summary>
    public struct Content
    {
        /// <summary>
        /// Content of the message.
        /// It might be unclear what Id or SpecialType when we get the message but pass them on anyway in case.
        /// </summary>
        /// <param name="id">Message Identifier</param>
        /// <param name="specialType">Which type of special</param>
        public Content(Id id, CarPartData.specialType specialType)
        {
            m_Id = id;
            m_SpecialType = specialType;
        }
        public Id m_Id;                                 //< Message identifier
        public CarPartData.specialType m_SpecialType;   //< SpecialType of message
    };

    public SpecialTypeBroadcast(Content content)
        : base(content)
    {
    }
};
