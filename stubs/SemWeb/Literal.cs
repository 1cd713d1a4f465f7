// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
namespace SemWeb
{
    /// <summary>
    /// A literal value, with an optional language and data type.
    /// </summary>
    public class Literal : Resource
    {
        /// <summary>
        /// Creates a plain literal.
        /// </summary>
        public Literal(string value)
            : this(value, null, null)
        { }

        /// <summary>
        /// Creates a literal; language and dataType may be null.
        /// </summary>
        public Literal(string value, string language, string dataType)
        {
            Value = value;
            Language = language;
            DataType = dataType;
        }

        /// <summary>
        /// The lexical value.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// The language tag, or null.
        /// </summary>
        public string Language { get; private set; }

        /// <summary>
        /// The data type URI, or null.
        /// </summary>
        public string DataType { get; private set; }
    }
}
