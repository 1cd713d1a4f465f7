// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
using FuzzyFramework.Dimensions;

namespace FuzzyFramework
{
    /// <summary>
    /// A fuzzy relation over one or more dimensions; the base of the fuzzy sets.
    /// </summary>
    public abstract class FuzzyRelation
    {
        /// <summary>
        /// Creates the relation over the given dimensions.
        /// </summary>
        protected FuzzyRelation(params IDimension[] dimensions)
        {
            Dimensions = dimensions;
        }

        /// <summary>
        /// The dimensions the relation is defined over.
        /// </summary>
        public IDimension[] Dimensions { get; private set; }
    }
}
