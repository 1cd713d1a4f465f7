using System;

namespace OntologyIntegration
{
    /// <summary>
    /// Raised when objects or an ontology can't be integrated.
    /// </summary>
    public class OntologyIntegratorException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public OntologyIntegratorException(string message)
            : base(message)
        { }
    }
}
