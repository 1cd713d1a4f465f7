// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
namespace FuzzyFramework.Dimensions
{
    /// <summary>
    /// A dimension of real numbers between two bounds.
    /// </summary>
    public interface IContinuousDimension : IDimension
    {
        /// <summary>
        /// The lowest value of the universe.
        /// </summary>
        decimal MinValue { get; }

        /// <summary>
        /// The highest value of the universe.
        /// </summary>
        decimal MaxValue { get; }
    }
}
