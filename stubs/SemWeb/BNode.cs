// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// A blank node: an Entity without URI, each instance a node of its own.
    /// </summary>
    public class BNode : Entity
    {
        /// <summary>
        /// Creates a new blank node.
        /// </summary>
        public BNode()
            : base(null)
        { }
    }
}
