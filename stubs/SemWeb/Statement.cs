// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// An RDF triple.
    /// </summary>
    public struct Statement
    {
        /// <summary>
        /// The subject.
        /// </summary>
        public Entity Subject;

        /// <summary>
        /// The predicate.
        /// </summary>
        public Entity Predicate;

        /// <summary>
        /// The object.
        /// </summary>
        public Resource Object;

        /// <summary>
        /// Creates the triple.
        /// </summary>
        public Statement(Entity subject, Entity predicate, Resource obj)
        {
            Subject = subject;
            Predicate = predicate;
            Object = obj;
        }
    }
}
