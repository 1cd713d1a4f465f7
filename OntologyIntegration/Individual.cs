using System;
using FuzzyFramework;

namespace OntologyIntegration
{
    /// <summary>
    /// An object as an individual of the ontology.
    /// </summary>
    public class Individual
    {
        private OntologyIntegrator _parent;

        internal Individual(Object obj, IndividualClass cls, OntologyIntegrator parent)
        {
            // UpdateIndividuals replaces Object when a new object has the same name.
            Object = obj;
            Class = cls;
            _parent = parent;
        }

        /// <summary>
        /// The individual's name: the value of the member marked with IndividualNameAttribute.
        /// </summary>
        public string Name
        {
            // Read on each call, so the name follows the object's current value. A null value
            // gives "". A class with no IndividualNameAttribute member makes getMemberValue throw.
            get { return Convert.ToString(RdfXmlOntologyCommunicator.getMemberValue(Class.IndividualNameMember, Object)); }
        }

        /// <summary>
        /// The object the individual stands for.
        /// </summary>
        public Object Object { get; internal set; }

        /// <summary>
        /// The individual's class.
        /// </summary>
        public IndividualClass Class { get; private set; }

        /// <summary>
        /// The individual's URI.
        /// </summary>
        public string FullName
        {
            // For example, base "base" and name "Smith" give "base#Smith", the same URI
            // serializeIndividual writes.
            get { return String.Format("{0}#{1}", _parent.IndividualsUriBase, Name); }
        }

        /// <summary>
        /// The concepts the individual belongs to, a DiscreteSet of Concepts with their degrees.
        /// </summary>
        public FuzzyRelation Concepts { get; internal set; }

        /// <summary>
        /// Whether the individual is stored in the ontology.
        /// </summary>
        public bool Valid { get; private set; }

        /// <summary>
        /// Marks the individual as stored in the ontology.
        /// </summary>
        public void Validate()
        {
            // Only StoreIndividualsInOntology calls this, and nothing sets Valid back to false.
            Valid = true;
        }
    }
}
