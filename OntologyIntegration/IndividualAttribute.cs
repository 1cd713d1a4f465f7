using System;

namespace OntologyIntegration
{
    /// <summary>
    /// Marks a class whose instances are individuals of the ontology.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IndividualAttribute : Attribute
    {
        /// <summary>
        /// Marks the class; its individuals are stored in the ontology.
        /// </summary>
        public IndividualAttribute()
        {
            // Defaults to true, so individuals are stored unless the attribute sets
            // StoreInOntology = false.
            StoreInOntology = true;
        }

        /// <summary>
        /// Whether the individuals are written into the ontology.
        /// </summary>
        public bool StoreInOntology { get; set; }
    }
}
