using System;

namespace OntologyIntegration
{
    /// <summary>
    /// Marks the property or field whose value names the individual.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class IndividualNameAttribute : Attribute
    { }
}
