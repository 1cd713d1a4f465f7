// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// A node of an RDF statement.
    /// </summary>
    public abstract class Resource
    {
        /// <summary>
        /// The node's URI; null for blank nodes and literals.
        /// </summary>
        public virtual string Uri
        {
            get { return null; }
        }
    }
}
