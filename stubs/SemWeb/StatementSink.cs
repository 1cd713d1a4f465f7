// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// Receives the statements a reader selects.
    /// </summary>
    public interface StatementSink
    {
        /// <summary>
        /// Takes one statement.
        /// </summary>
        bool Add(Statement statement);
    }
}
