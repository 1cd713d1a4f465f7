using FuzzyFramework.Members;

namespace OntologyIntegration
{
    /// <summary>
    /// A concept (class) of the ontology.
    /// </summary>
    public class Concept : IMember
    {
        /// <summary>
        /// Creates the concept of the given URI, the index-th of its ontology.
        /// </summary>
        public Concept(string uri, OntologyIntegrator parent, decimal index)
        {
            Uri = uri;
            // The load index is the member value, so fuzzy sets tell concepts apart by their order
            // in the file.
            Value = index;
        }

        /// <summary>
        /// The concept's URI.
        /// </summary>
        public string Uri { get; private set; }

        /// <summary>
        /// The concept's name: the part of the URI after '#'.
        /// </summary>
        public string Name
        {
            // IndexOf gives -1 when there is no '#', so the whole URI is the name; for example,
            // "base#Seller" gives "Seller".
            get { return Uri.Substring(Uri.IndexOf('#') + 1); }
        }

        /// <summary>
        /// The concept's index, which identifies it as a member of fuzzy sets.
        /// </summary>
        public decimal Value { get; private set; }
    }
}
