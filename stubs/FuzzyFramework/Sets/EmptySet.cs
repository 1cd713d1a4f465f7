// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
using FuzzyFramework.Dimensions;

namespace FuzzyFramework.Sets
{
    /// <summary>
    /// The fuzzy set holding no member of its dimension.
    /// </summary>
    public class EmptySet : FuzzyRelation
    {
        /// <summary>
        /// Creates the set over the dimension.
        /// </summary>
        public EmptySet(IDimension dimension)
            : base(dimension)
        { }
    }
}
