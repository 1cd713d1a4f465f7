// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
using FuzzyFramework.Dimensions;

namespace FuzzyFramework.Sets
{
    /// <summary>
    /// The fuzzy set holding every value with degree 1 of its dimension.
    /// </summary>
    public class UniverseSet : FuzzyRelation
    {
        /// <summary>
        /// Creates the set over the dimension.
        /// </summary>
        public UniverseSet(IDimension dimension)
            : base(dimension)
        { }
    }
}
