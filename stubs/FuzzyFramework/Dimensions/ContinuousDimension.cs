// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
namespace FuzzyFramework.Dimensions
{
    /// <summary>
    /// A continuous dimension between MinValue and MaxValue.
    /// </summary>
    public class ContinuousDimension : IContinuousDimension
    {
        /// <summary>
        /// Creates the dimension between the two bounds.
        /// </summary>
        public ContinuousDimension(decimal minValue, decimal maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }

        /// <summary>
        /// The lowest value of the universe.
        /// </summary>
        public decimal MinValue { get; private set; }

        /// <summary>
        /// The highest value of the universe.
        /// </summary>
        public decimal MaxValue { get; private set; }
    }
}
