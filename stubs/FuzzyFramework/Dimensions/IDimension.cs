// Replacement for FuzzyFramework, which no registry serves: the members OntologyIntegration and AWQuery call.
namespace FuzzyFramework.Dimensions
{
    /// <summary>
    /// A universe that fuzzy sets are defined over.
    /// </summary>
    public interface IDimension
    { }
}
