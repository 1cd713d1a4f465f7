using System;

namespace OntologyIntegration
{
    /// <summary>
    /// Marks a property or field stored as a property of the individual. Supported types: String, Int32, Double,
    /// their arrays, Object and Object[] (referring to other individuals), and FuzzyRelation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IndividualPropertyAttribute : Attribute
    { }
}
