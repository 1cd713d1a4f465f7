using System.Collections.Generic;

namespace OntologyIntegration
{
    /// <summary>
    /// Reads the concepts of an ontology and writes individuals into it.
    /// </summary>
    public interface IOntologyCommunicator
    {
        /// <summary>
        /// Loads the concepts from the ontology into memory.
        /// </summary>
        List<Concept> LoadConcepts(OntologyIntegrator parent);

        /// <summary>
        /// Stores the individuals of the integrator in its ontology; true if the file was modified.
        /// </summary>
        bool StoreIndividualsInOntology(OntologyIntegrator ontology);
    }
}
