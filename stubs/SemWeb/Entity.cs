// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// A node named by a URI.
    /// </summary>
    public class Entity : Resource
    {
        private string _uri;

        /// <summary>
        /// Creates the node of the given URI.
        /// </summary>
        public Entity(string uri)
        {
            _uri = uri;
        }

        /// <summary>
        /// The node's URI.
        /// </summary>
        public override string Uri
        {
            get { return _uri; }
        }
    }
}
