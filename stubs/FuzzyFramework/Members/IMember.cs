// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
namespace FuzzyFramework.Members
{
    /// <summary>
    /// A member of a discrete dimension.
    /// </summary>
    public interface IMember
    {
        /// <summary>
        /// The value that identifies the member within its dimension.
        /// </summary>
        decimal Value { get; }
    }
}
