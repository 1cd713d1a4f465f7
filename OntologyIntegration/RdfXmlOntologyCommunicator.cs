using System;
using System.Collections.Generic;
using System.Linq;
using SemWeb;
using System.Reflection;
using FuzzyFramework;
using FuzzyFramework.Sets;
using System.IO;
using System.Globalization;

namespace OntologyIntegration
{
    /// <summary>
    /// This class takes an OntologyIntegrator instance and uses its contents to serialize the ontology individuals to RDF/XML.
    /// </summary>
    public class RdfXmlOntologyCommunicator : IOntologyCommunicator
    {
        /// <summary>
        /// The RDF namespace.
        /// </summary>
        public const string RDF = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";

        /// <summary>
        /// The RDFS namespace.
        /// </summary>
        public const string RDFS = "http://www.w3.org/2000/01/rdf-schema#";

        /// <summary>
        /// The OWL namespace.
        /// </summary>
        public const string OWL = "http://www.w3.org/2002/07/owl#";

        /// <summary>
        /// The XSD namespace.
        /// </summary>
        public const string XSD = "http://www.w3.org/2001/XMLSchema#";

        #region Class-internal enums and structs

            /// <summary>
            /// Flags that classify a member type. An array kind combines Array with one element
            /// flag, so String[] is Array | String = 9, and a test such as (flags &amp;
            /// DataTypes.Integer) &gt; 0 holds for both int and int[].
            /// </summary>
            [Flags]
            internal enum DataTypes
            {
                /// <summary>
                /// Unsupported member types resolve to None, which serializeClass rejects.
                /// </summary>
                None = 0,
                Array = 1,
                Integer = 2,
                Double = 4,
                String = 8,
                Object = 16,
                FuzzySet = 32
            }

            /// <summary>
            /// Value-type key that describes one fuzzy trapezoid together with the universe it
            /// lives in. The first two fields are the universe bounds and the other four are the
            /// corners that defineDatatype writes out.
            /// </summary>
            internal struct TrapezoidalNumber
            {
                /// <summary>
                /// The lowest possible support value.
                /// </summary>
                public decimal LowerBound;

                /// <summary>
                /// The largest possible support value.
                /// </summary>
                public decimal UpperBound;

                /// <summary>
                /// Support lower bound.
                /// </summary>
                public decimal MinSupport;

                /// <summary>
                /// Support upper bound.
                /// </summary>
                public decimal MaxSupport;

                /// <summary>
                /// Lower kernel bound.
                /// </summary>
                public decimal MinKernel;

                /// <summary>
                /// Upper kernel bound.
                /// </summary>
                public decimal MaxKernel;

                /// <summary>
                /// Stores the six values as given; no ordering between them is checked.
                /// </summary>
                public TrapezoidalNumber(decimal lowerBound, decimal upperBound, decimal minSupport, decimal maxSupport, decimal minKernel, decimal maxKernel)
                {
                    LowerBound = lowerBound;
                    UpperBound = upperBound;

                    MinSupport = minSupport;
                    MaxSupport = maxSupport;

                    MinKernel = minKernel;
                    MaxKernel = maxKernel;
                }

                /// <summary>
                /// Two trapezoids are equal only when all six decimals compare equal, universe
                /// bounds included, so the same shape on a different dimension gets its own
                /// datatype.
                /// </summary>
                public override bool Equals(object obj)
                {
                    if (!(obj is TrapezoidalNumber))
                        return false;

                    TrapezoidalNumber t = (TrapezoidalNumber)obj;
                    return (LowerBound == t.LowerBound && UpperBound == t.UpperBound && MinSupport == t.MinSupport && MaxSupport == t.MaxSupport && MinKernel == t.MinKernel && MaxKernel == t.MaxKernel);
                }

                public override int GetHashCode()
                {
                    return base.GetHashCode();
                }
            }

        #endregion

        #region Class-internal variables

            /// <summary>
            /// Maps each property member name to the DataTypes found for it by serializeClass, so a
            /// name reused in another class with a different type is rejected.
            /// </summary>
            private Dictionary<string, DataTypes> _propAttributes = new Dictionary<string, DataTypes>();

            /// <summary>
            /// Trapezoids already written as datatypes during the current store call, mapped to
            /// their generated names such as TrapezoidalSet1, so that equal fuzzy sets share one
            /// datatype.
            /// </summary>
            private Dictionary<TrapezoidalNumber, string> _trapezoidalDatatypes = new Dictionary<TrapezoidalNumber, string>();

            /// <summary>
            /// Upper-cased names of the fuzzy value classes already declared during the current
            /// store call, so each class and its restriction are written once, however many
            /// individuals use it.
            /// </summary>
            private List<string> _propertyAssignedToFuzzySetConcepts = new List<string>();

        #endregion

        #region Class-internal classes

        /// <summary>
        /// Statement sink that turns every subject declared rdf:type owl:Class into a Concept and
        /// numbers the concepts in the order the reader delivers them.
        /// </summary>
        protected class AddToConceptsCollection : StatementSink
            {
                
                #region Class-internal variables

                protected List<Concept> _collection;

                protected OntologyIntegrator _parent;

                /// <summary>
                /// Running number for the next Concept; it starts at 0 and increases by one for
                /// each concept added.
                /// </summary>
                protected decimal _index;

                #endregion

                internal AddToConceptsCollection(List<Concept> collection, OntologyIntegrator parent)
                {
                    _collection = collection;
                    _parent = parent;
                }

                #region StatementSink Members

                public bool Add(Statement assertion)
                {
                    // Only statements whose object is the owl:Class entity count, and subjects
                    // with a null Uri are skipped. The method returns true for every statement, so
                    // the reader goes through the whole file.
                    if (assertion.Object is Entity && assertion.Predicate.Uri.Equals(RDF + "type") && (assertion.Object as Entity).Uri.Equals(OWL + "Class") && assertion.Subject.Uri != null)
                        _collection.Add(new Concept(assertion.Subject.Uri, _parent, _index++));

                    return true;
                }

                #endregion

            }

            /// <summary>
            /// Statement sink that copies the existing ontology into the writer without the old
            /// individuals and remembers whether anything was dropped.
            /// </summary>
            protected class RemoveOldIndividuals : StatementSink
            {
                #region Class-internal variables

                protected RdfXmlWriter _writer;

                /// <summary>
                /// Set once any statement is dropped; StoreIndividualsInOntology treats that as a
                /// change to the file.
                /// </summary>
                protected bool _filtered;

                private OntologyIntegrator _ontology;

                #endregion

                internal RemoveOldIndividuals(OntologyIntegrator ontology, RdfXmlWriter writer)
                {
                    _ontology = ontology;
                    _writer = writer;
                }

                #region StatementSink Members

                public bool Add(Statement assertion)
                {
                    // Picks up the ontology's own URI from its rdf:type owl:Ontology statement, so
                    // statements read after it can expand the default alias against
                    // OntologyUriBase.
                    if (assertion.Object != null && assertion.Object is Entity && (assertion.Object as Entity).Uri != null && (assertion.Object as Entity).Uri.Equals(OWL + "Ontology") && assertion.Predicate.Uri.Equals(RDF + "type"))
                        _ontology.OntologyUriBase = assertion.Subject.Uri;

                    // Statements whose subject has no Uri, or whose subject lies outside
                    // IndividualsUriBase, are kept after alias expansion. Statements about the
                    // previous individuals and about the other resources this class writes under
                    // that base are dropped, so they can be written again.
                    if (assertion.Subject.Uri == null || !assertion.Subject.Uri.StartsWith(_ontology.IndividualsUriBase))
                    {
                        resolveNamespace(_ontology, ref assertion);
                        _writer.Add(assertion);
                    }
                    else
                    {
                        _filtered = true;
                    }

                    return true;
                }

                #endregion

                public bool Filtered
                {
                    get { return _filtered; }
                }
            }
        #endregion

        /// <summary>
        /// Expands an "&amp;alias;" prefix in the subject, predicate and object of a statement in
        /// place. Subject and predicate go through Resource locals because a ref Resource argument
        /// needs a variable of exactly that type; the Entity overload only ever replaces an entity
        /// with an entity, so the casts back hold.
        /// </summary>
        public static void resolveNamespace(OntologyIntegrator ontology, ref Statement statement)
        {
            Resource subject = statement.Subject;
            Resource predicate = statement.Predicate;
            resolveNamespace(ontology, ref subject);
            resolveNamespace(ontology, ref predicate);
            resolveNamespace(ontology, ref statement.Object);            
            statement.Subject = (Entity)subject;
            statement.Predicate = (Entity)predicate;
        }

        /// <summary>
        /// Replaces an entity with a new one when its Uri had an alias. A typed literal is replaced
        /// by a copy that keeps its value and language but carries the expanded datatype. Other
        /// resources are left as they are.
        /// </summary>
        protected static void resolveNamespace(OntologyIntegrator ontology, ref Resource resource)
        {
            if (resource is Entity && resource.Uri != null)
            {
                String uri = resource.Uri;
                bool namespaceResolved = resolveNamespace(ontology, ref uri);

                if (namespaceResolved)
                    resource = new Entity(uri);
            }
            else if (resource is Literal && (resource as Literal).DataType != null)
            {
                String dataType = (resource as Literal).DataType;
                bool namespaceResolved = resolveNamespace(ontology, ref dataType);

                if (namespaceResolved)
                    resource = new Literal((resource as Literal).Value, (resource as Literal).Language, dataType);
            }
        }

        /// <summary>
        /// Expands the first "&amp;alias;" in the string against a known base and reports whether
        /// it did so. For example, "&amp;xsd;double" becomes XSD + "double" and "&amp;owl;Thing"
        /// becomes OWL + "Thing"; a string with no ampersand is returned unchanged with false.
        /// </summary>
        public static bool resolveNamespace(OntologyIntegrator ontology, ref String ns)
        {
            int alias_loc_start = ns.IndexOf("&");

            if (alias_loc_start < 0)
                return false;

            // The alias is the text between the ampersand and the next semicolon.
            int alias_loc_end = ns.IndexOf(';', alias_loc_start + 1);
            String alias = ns.Substring(alias_loc_start + 1, alias_loc_end - alias_loc_start - 1);

            String uriBase;
            switch (alias)
            {
                case "owl":
                    uriBase = OWL;
                    break;
                case "XMLSchema":
                case "xsd":
                    uriBase = XSD;
                    break;
                default:
                    // The individuals alias and the default alias are accepted with or without an
                    // "owl" suffix, and "#" is appended to their URI base. With alias "ind", both
                    // "&ind;x" and "&indowl;x" map to IndividualsUriBase + "#x". Any other alias
                    // throws.
                    if (alias.Equals(ontology.IndividualsNamespaceAlias) || alias.Equals(ontology.IndividualsNamespaceAlias + "owl"))
                        uriBase = ontology.IndividualsUriBase + "#";
                    else if (alias.Equals(ontology.DefaultNamespaceAlias) || alias.Equals(ontology.DefaultNamespaceAlias + "owl"))
                        uriBase = ontology.OntologyUriBase + "#";
                    else
                        throw new OntologyIntegratorException("Unknown UriBase: " + ns);
                    break;
            }

            // Anything before the ampersand is dropped, and the text after the semicolon is
            // appended to the resolved base.
            ns = uriBase + ns.Substring(alias_loc_end + 1);
            return true;
        }

        /// <summary>
        /// Writes one individual: first its owl:NamedIndividual type, then an isClass string
        /// literal for each class name unless string attributes are ignored, then statements for
        /// each reflected property member, chosen by its DataTypes flags.
        /// </summary>
        private void serializeIndividual(Individual individual, RdfXmlWriter writer, OntologyIntegrator ontology)
        {
            Entity individualUri = new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, individual.Name));
            writer.Add(new Statement(individualUri, new Entity(RDF + "type"), new Entity(OWL + "NamedIndividual")));

            if (!ontology.IgnoreStringAttributes)
            {
                List<string> classes = individual.Class.FullClassNames;
                foreach (string typeName in classes)
                {
                    writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, individual.Name)), new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, "isClass")), new Literal(typeName, "en", XSD + "string")));
                }
            }

            Type type;
            string xsdRange;
            DataTypes adjustedDataType;
            Entity propertyName;


            // Members are classified again here. A member of an unsupported type resolves to None,
            // matches no branch and writes nothing; the error for it is raised later by
            // serializeClass.
            foreach (MemberInfo member in individual.Class.IndividualPropertyMembers)
            {
                // We fetch the type of the member.
                type = getTypeOfMember(member);

                // We get the data type of the member from C# and attempt to find a defined mapping with an RDF type in the resolveTypeAndRange method.
                adjustedDataType = resolveTypeAndRange(type, out xsdRange);

               
                // Each property is named by its member name under the individuals base, the same
                // URI that serializeClass declares.
                propertyName = new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name));

                // The scalar branches fill this array with lexical forms, which are written as
                // literals after the branches. Fuzzy and object members write their own statements
                // and leave the array empty.
                string[] parsedStringValues = new string[] { };

                // When string attributes are ignored, string members skip this branch and match no
                // other, so they write nothing.
                if (!ontology.IgnoreStringAttributes && (adjustedDataType & DataTypes.String) > 0)
                {
                    if ((adjustedDataType & DataTypes.Array) == 0)
                    {
                        // A null string becomes a one-element array holding null, which the final
                        // loop skips.
                        string term = (string)getMemberValue(member, individual.Object);
                        parsedStringValues = new string[] { term };
                    }
                    else
                    {
                        // A null array is treated as empty.
                        parsedStringValues = (string[])getMemberValue(member, individual.Object) ?? new string[] { };
                    }
                }
                else if ((adjustedDataType & DataTypes.Integer) > 0)
                {
                    if ((adjustedDataType & DataTypes.Array) == 0)
                    {
                        int term = (int)getMemberValue(member, individual.Object);
                        // Numbers go through valueToString so they use the en-US form with a
                        // period as the decimal separator.
                        parsedStringValues = new string[] { valueToString(term) };
                    }
                    else
                    {
                        int[] terms = (int[])getMemberValue(member, individual.Object) ?? new int[] { };
                        parsedStringValues = new string[terms.Length];
                        for (int j = 0; j < terms.Length; j++)
                        {
                            parsedStringValues[j] = valueToString(terms[j]);
                        }
                    }
                }
                else if ((adjustedDataType & DataTypes.Double) > 0)
                {
                    if ((adjustedDataType & DataTypes.Array) == 0)
                    {
                        double term = (double)getMemberValue(member, individual.Object);

                        parsedStringValues = new string[] { valueToString(term) };
                    }
                    else
                    {
                        double[] terms = (double[])getMemberValue(member, individual.Object) ?? new double[] { };
                        parsedStringValues = new string[terms.Length];

                        for (int j = 0; j < terms.Length; j++)
                        {
                            parsedStringValues[j] = valueToString(terms[j]);
                        }
                    }
                }
                else if ((adjustedDataType & DataTypes.FuzzySet) > 0)
                {
                    // The declared type is exactly FuzzyRelation, so any subclass instance can
                    // come back. A null value writes nothing for this member.
                    FuzzyRelation fs = (FuzzyRelation)getMemberValue(member, individual.Object);

                    if (fs == null)
                        continue;

                    // Only one dimension is accepted, because a trapezoid describes a single axis.
                    if (fs.Dimensions.Length > 1)
                        throw new OntologyIntegratorException(String.Format("Member {1} Individual {0} returns a fuzzy relation defined against several dimensions. Multidimensional relations are not supported.", individual.Name, member.Name));

                    decimal universeMin, universeMax;

                    // Continuous dimensions supply the universe bounds. For any other dimension
                    // the universe is taken as 0 up to decimal.MaxValue.
                    if (fs.Dimensions[0] is FuzzyFramework.Dimensions.IContinuousDimension)
                    {
                        universeMin = (fs.Dimensions[0] as FuzzyFramework.Dimensions.IContinuousDimension).MinValue;
                        universeMax = (fs.Dimensions[0] as FuzzyFramework.Dimensions.IContinuousDimension).MaxValue;
                    }
                    else
                    {
                        universeMin = 0;
                        universeMax = decimal.MaxValue;
                    }

                    // Trapezoidal sets keep their own corners. An empty set is encoded as support
                    // over the whole universe with the kernel collapsed to the lower bound, and
                    // the universe set as support and kernel both equal to the universe. For a
                    // universe of 0 to 100 this gives (0,100,0,100,0,0) and (0,100,0,100,0,100).
                    TrapezoidalNumber trapezoid;

                    if (fs is TrapezoidalSet)
                    {
                        TrapezoidalSet set = fs as TrapezoidalSet;
                        trapezoid = new TrapezoidalNumber(universeMin, universeMax, set.SupportMin, set.SupportMax, set.KernelMin, set.KernelMax);
                    }
                    else if (fs is EmptySet)
                    {
                        trapezoid = new TrapezoidalNumber(universeMin, universeMax, universeMin, universeMax, universeMin, universeMin);
                    }
                    else if (fs is UniverseSet)
                    {
                        trapezoid = new TrapezoidalNumber(universeMin, universeMax, universeMin, universeMax, universeMin, universeMax);
                    }
                    else
                        throw new OntologyIntegratorException(String.Format("Member {1} Individual {0} returns an unsupported fuzzy set. At this moment, only UniverseSet, EmptySet, LeftLinearSet, RightLinearSet, TriangularSet, and TrapezoidalSet are supported.", individual.Name, member.Name));

                    

                    string datatypeName;
                    // A trapezoid equal to one already seen reuses its generated name; the keys
                    // are scanned with Equals rather than looked up by hash.
                    if (_trapezoidalDatatypes.Keys.Count(t => t.Equals(trapezoid)) > 0)
                    {
                        var trapez = _trapezoidalDatatypes.Keys.First(t => t.Equals(trapezoid));
                        datatypeName = _trapezoidalDatatypes[trapez];
                    }
                    else
                    {
                        // A new name is the runtime type name plus the first free counter, for
                        // example TrapezoidalSet1 and then TrapezoidalSet2 for the next distinct
                        // trapezoid. The datatype is written to the output before the name is
                        // recorded.
                        int datatypeId = 0;
                        do
                        {
                            datatypeName = fs.GetType().Name + (++datatypeId).ToString();
                        } while (_trapezoidalDatatypes.Values.Contains(datatypeName));

                        defineDatatype(writer, ontology, datatypeName, trapezoid);
                        _trapezoidalDatatypes.Add(trapezoid, datatypeName);
                    }
                    // The value class name joins the member name and the datatype name and is
                    // upper-cased, so member Age with TrapezoidalSet1 gives AGETRAPEZOIDALSET1.
                    string valueTypeName = member.Name + datatypeName;

                    valueTypeName = valueTypeName.ToUpper();

                    // The class is declared once per store call as equivalent to an anonymous
                    // restriction: some value of this member's property lies in the generated
                    // datatype.
                    if (!_propertyAssignedToFuzzySetConcepts.Contains(valueTypeName))
                    {
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, valueTypeName)), new Entity(RDF + "type"), new Entity(OWL + "Class")));

                        BNode restriction = new BNode();

                        writer.Add(new Statement(restriction, new Entity(RDF + "type"), new Entity(OWL + "Restriction")));
                        writer.Add(new Statement(restriction, new Entity(OWL + "onProperty"), new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name))));
                        writer.Add(new Statement(restriction, new Entity(OWL + "someValuesFrom"), new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, datatypeName))));
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, valueTypeName)), new Entity(OWL + "equivalentClass"), restriction));
                        
                        _propertyAssignedToFuzzySetConcepts.Add(valueTypeName);
                    }

                    // An individual with this fuzzy value is typed with the class instead of being
                    // given a literal value.
                    writer.Add(new Statement(individualUri, new Entity(RDF + "type"), new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, valueTypeName))));
                }
                else if ((adjustedDataType & DataTypes.Object) > 0)
                {
                    object[] refersTo = new object[] { };

                    if ((adjustedDataType & DataTypes.Array) == 0)
                    {
                        refersTo = new object[] { getMemberValue(member, individual.Object) };
                    }
                    else
                    {
                        // A null array is treated as empty.
                        refersTo = (object[])getMemberValue(member, individual.Object) ?? new object[] { };
                    }

                    // Each non-null referenced object must map to an Individual that
                    // FindIndividual can return. The link uses that individual's FullName, and a
                    // missing one aborts the whole store with an exception.
                    for (int j = 0; j < refersTo.Length; j++)
                    {
                        if (refersTo[j] != null)
                        {
                            Individual ind = ontology.FindIndividual(refersTo[j]);

                            if (ind == null)
                            {
                                throw new OntologyIntegratorException(String.Format("Individual {0} points to Individual \"{1}\" via property {2}. However, the second individual does not exist in the list of defined individuals yet.", individual.Name, refersTo[j].ToString(), member.Name));
                            }

                            writer.Add(new Statement(individualUri, propertyName, new Entity(ind.FullName)));
                        }
                    }
                }

                // Null and empty lexical forms are skipped. Each remaining form becomes a literal
                // tagged "en" whose datatype is the member's XSD range.
                for (int j = 0; j < parsedStringValues.Length; j++)
                    if (!String.IsNullOrEmpty(parsedStringValues[j]))
                        writer.Add(new Statement(individualUri, propertyName, new Literal(parsedStringValues[j], "en", xsdRange)));
            }
        }

        /// <summary>
        /// Writes a named double datatype limited to the universe bounds, links it by
        /// owl:equivalentClass, and attaches a fuzzyLabel literal that carries the trapezoid
        /// corners.
        /// </summary>
        internal void defineDatatype(RdfXmlWriter writer, OntologyIntegrator ontology, string name, TrapezoidalNumber definition)
        {
            BNode node = new BNode();
            BNode node2 = new BNode();
            BNode node3 = new BNode();
            BNode node4 = new BNode();
            BNode node5 = new BNode();
            BNode node6 = new BNode();
            BNode node7 = new BNode();
            BNode node8 = new BNode();
            BNode node10 = new BNode();

            // The datatype itself is named under OntologyUriBase, while the equivalence and the
            // label below are stated under IndividualsUriBase.
            writer.Add(new Statement(new Entity(ontology.OntologyUriBase + "#" + name), new Entity(RDF + "type"), new Entity(RDFS + "Datatype")));
            // node is the intersection of the list node8 = [node2, node3], where node2 is double
            // with minInclusive LowerBound and node3 is double with maxInclusive UpperBound;
            // node10 carries the second list item.
            writer.Add(new Statement(node, new Entity(RDF + "type"), new Entity(RDFS + "Datatype")));
            writer.Add(new Statement(node2, new Entity(RDF + "type"), new Entity(RDFS + "Datatype")));
            writer.Add(new Statement(node2, new Entity(OWL + "onDatatype"), new Entity(XSD + "double")));
            writer.Add(new Statement(node6, new Entity(XSD + "minInclusive"), new Literal(RdfXmlOntologyCommunicator.valueToString(definition.LowerBound), "en", XSD + "double")));
            writer.Add(new Statement(node4, new Entity(RDF + "first"), node6));
            writer.Add(new Statement(node4, new Entity(RDF + "rest"), new Entity(RDF + "nil")));
            writer.Add(new Statement(node2, new Entity(OWL + "withRestrictions"), node4));
            writer.Add(new Statement(node8, new Entity(RDF + "first"), node2));
            writer.Add(new Statement(node8, new Entity(RDF + "rest"), node10));
            writer.Add(new Statement(node3, new Entity(RDF + "type"), new Entity(RDFS + "Datatype")));
            writer.Add(new Statement(node3, new Entity(OWL + "onDatatype"), new Entity(XSD + "double")));
            writer.Add(new Statement(node7, new Entity(XSD + "maxInclusive"), new Literal(RdfXmlOntologyCommunicator.valueToString(definition.UpperBound), "en", XSD + "double")));
            writer.Add(new Statement(node5, new Entity(RDF + "first"), node7));
            writer.Add(new Statement(node5, new Entity(RDF + "rest"), new Entity(RDF + "nil")));
            writer.Add(new Statement(node3, new Entity(OWL + "withRestrictions"), node5));
            writer.Add(new Statement(node10, new Entity(RDF + "first"), node3));
            writer.Add(new Statement(node10, new Entity(RDF + "rest"), new Entity(RDF + "nil")));
            writer.Add(new Statement(node, new Entity(OWL + "intersectionOf"), node8));
            writer.Add(new Statement(new Entity(ontology.IndividualsUriBase + "#" + name), new Entity(OWL + "equivalentClass"), node));
            // The corners map as a = MinSupport, b = MinKernel, c = MaxKernel and d = MaxSupport.
            // A TrapezoidalSet with support 10 to 40 and kernel 20 to 30 therefore gives a="10"
            // b="20" c="30" d="40".
            writer.Add(new Statement(new Entity(ontology.IndividualsUriBase + "#" + name), new Entity(ontology.IndividualsUriBase + "#fuzzyLabel"), new Literal(String.Format("<fuzzyOwl2 fuzzyType=\"datatype\">\r\n<Datatype type=\"trapezoidal\" a=\"{0}\" b=\"{1}\" c=\"{2}\" d=\"{3}\" />\r\n</fuzzyOwl2>", RdfXmlOntologyCommunicator.valueToString(definition.MinSupport), RdfXmlOntologyCommunicator.valueToString(definition.MinKernel), RdfXmlOntologyCommunicator.valueToString(definition.MaxKernel), RdfXmlOntologyCommunicator.valueToString(definition.MaxSupport)))));
        }

        /// <summary>
        /// Formats with the en-US culture so the decimal separator is a period whatever the thread
        /// culture is. "R" keeps enough digits to parse back to the same double, so 0.1 stays
        /// "0.1".
        /// </summary>
        internal static string valueToString(double value)
        {
            return value.ToString("R", CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// "G" keeps the decimal's scale, so 2.50m is written as "2.50".
        /// </summary>
        internal static string valueToString(decimal value)
        {
            return value.ToString("G", CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// "D" writes plain digits with a leading minus for negatives, for example -3 becomes "-3".
        /// </summary>
        internal static string valueToString(int value)
        {
            return value.ToString("D", CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Reads a field or property value by reflection. Any other kind of MemberInfo throws.
        /// </summary>
        internal static object getMemberValue(MemberInfo member, object obj)
        {
            if (member is FieldInfo)
                return (member as FieldInfo).GetValue(obj);
            else if (member is PropertyInfo)
                return (member as PropertyInfo).GetValue(obj, null);
            else
                throw new ApplicationException("Unexpected member");
        }

        /// <summary>
        /// Returns the declared type of a field or property; any other kind of MemberInfo throws.
        /// </summary>
        internal static Type getTypeOfMember(MemberInfo member)
        {
            if (member is FieldInfo)
                return (member as FieldInfo).FieldType;
            else if (member is PropertyInfo)
                return (member as PropertyInfo).PropertyType;
            else
                throw new ApplicationException("Unexpected member");
        }

        /// <summary>
        /// Maps a member type to DataTypes flags and to an XSD or OWL range by its exact full name.
        /// Other numeric types, generic collections and subclasses, including subclasses of
        /// FuzzyRelation, fall to None with a null range.
        /// </summary>
        internal static DataTypes resolveTypeAndRange(Type type, out string range)
        {
            DataTypes adjustedDataType;

            switch (type.FullName)
            {
                case "System.String":
                    adjustedDataType = DataTypes.String;
                    range = XSD + "string";
                    break;

                case "System.String[]":
                    adjustedDataType = DataTypes.Array | DataTypes.String;
                    range = XSD + "string";
                    break;

                case "System.Int32":
                    adjustedDataType = DataTypes.Integer;
                    range = XSD + "integer";
                    break;

                case "System.Int32[]":
                    adjustedDataType = DataTypes.Array | DataTypes.Integer;
                    range = XSD + "integer";
                    break;

                case "System.Double":
                    adjustedDataType = DataTypes.Double;
                    range = XSD + "double";
                    break;

                case "System.Double[]":
                    adjustedDataType = DataTypes.Array | DataTypes.Double;
                    range = XSD + "double";
                    break;

                case "System.Object":
                    adjustedDataType = DataTypes.Object;
                    range = OWL + "Thing";
                    break;

                case "System.Object[]":
                    adjustedDataType = DataTypes.Array | DataTypes.Object;
                    range = OWL + "Thing";
                    break;

                // Fuzzy members are given a double range.
                case "FuzzyFramework.FuzzyRelation":
                    adjustedDataType = DataTypes.FuzzySet;
                    range = XSD + "double";
                    break;

                default:
                    adjustedDataType = DataTypes.None;
                    range = null;
                    break;
            }

            return adjustedDataType;
        }

        /// <summary>
        /// Declares the properties of one class. It runs after all individuals are written, and it
        /// throws on an unsupported member type or on a member name whose DataTypes differs from
        /// the same name in an earlier class.
        /// </summary>
        private void serializeClass(IndividualClass cls, RdfXmlWriter writer, OntologyIntegrator ontology)
        {
            DataTypes adjustedDataType;
            Type type;
            string xsdRange;

            foreach (MemberInfo member in cls.IndividualPropertyMembers)
            {
                type = getTypeOfMember(member);
                adjustedDataType = resolveTypeAndRange(type, out xsdRange);

                if (adjustedDataType == DataTypes.None)
                    throw new OntologyIntegratorException(String.Format("Member {0} defined within class {1} is marked as a property, yet it is of unsupported type {2}. See the documentation for IndividualPropertyAttribute for the list of supported data types.", member.Name, cls.FullClassName, type.FullName));

                // The first class to use a member name fixes its DataTypes; later classes must
                // match it exactly, arrays included.
                if (_propAttributes.ContainsKey(member.Name))
                {
                    if (_propAttributes[member.Name] != adjustedDataType)
                        throw new OntologyIntegratorException(String.Format("Member {0} is defined in several classes, and its data type among these classes does not match.", member.Name));
                }
                else
                {
                    _propAttributes.Add(member.Name, adjustedDataType);
                }

                // String properties are left undeclared when string attributes are ignored, which
                // matches serializeIndividual writing no values for them.
                if ((adjustedDataType & DataTypes.String) == 0 || !ontology.IgnoreStringAttributes)
                {
                    // Numeric, string and fuzzy members become datatype properties, and object
                    // members become object properties. The domain of each property is owl:Thing.
                    writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name)), new Entity(RDF + "type"), new Entity(OWL + (((adjustedDataType & DataTypes.Double) > 0 || (adjustedDataType & DataTypes.Integer) > 0 || (adjustedDataType & DataTypes.String) > 0 || (adjustedDataType & DataTypes.FuzzySet) > 0) ? "DatatypeProperty" : "ObjectProperty"))));
                    writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name)), new Entity(RDFS + "domain"), new Entity(OWL + "Thing")));

                    // Integer and double ranges become bounded datatypes through addRange, with
                    // the Int32 limits written as "-2147483648.0" and "2147483647.0" for doubles.
                    // Other ranges are referenced directly. xsdRange is not null here because None
                    // was rejected above.
                    if (xsdRange.Equals(XSD + "integer"))
                    {
                        addRange(member.Name, xsdRange, Int32.MinValue.ToString(), Int32.MaxValue.ToString(), writer, ontology);
                    }
                    else if (xsdRange.Equals(XSD + "double"))
                    {
                        addRange(member.Name, xsdRange, Int32.MinValue + ".0", Int32.MaxValue + ".0", writer, ontology);
                    }
                    else
                    {
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name)), new Entity(RDFS + "range"), new Entity(xsdRange)));
                    }

                    // Only scalar members are declared functional, since array members can carry
                    // several values.
                    if ((adjustedDataType & DataTypes.Array) == 0)
                    {
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, member.Name)), new Entity(RDF + "type"), new Entity(OWL + "FunctionalProperty")));
                    }
                }
            }
        }

        /// <summary>
        /// Writes the range of the named property as the intersection of two restrictions on the
        /// same datatype, one with minInclusive min and one with maxInclusive max, built from blank
        /// nodes as RDF lists.
        /// </summary>
        protected void addRange(string memberName, string range, string min, string max, RdfXmlWriter writer, OntologyIntegrator ontology)
        {
            BNode node = new BNode();     
            BNode node2 = new BNode();
            BNode node3 = new BNode();
            BNode node4 = new BNode();
            BNode node5 = new BNode();
            BNode node6 = new BNode();
            BNode node7 = new BNode();
            BNode node8 = new BNode();
            BNode node9 = new BNode();

            Entity RDF_TYPE = new Entity(RDF + "type");
            Entity RDFS_DATATYPE = new Entity(RDFS + "Datatype");
            Entity OWL_ON_DATATYPE = new Entity(OWL + "onDatatype");
            Entity DT = new Entity(range);
            Entity RDF_FIRST = new Entity(RDF + "first");
            Entity RDF_REST = new Entity(RDF + "rest");
            Entity RDF_NIL = new Entity(RDF + "nil");
            Entity OWL_WITH_RESTRICTIONS = new Entity(OWL + "withRestrictions");

            // node3 is the range datatype, node2 carries the lower bound and node carries the
            // upper bound; node6 and node9 form the two-item list [node2, node] that node3
            // intersects.
            writer.Add(new Statement(node3, RDF_TYPE, RDFS_DATATYPE));
            writer.Add(new Statement(node2, RDF_TYPE, RDFS_DATATYPE));
            writer.Add(new Statement(node2, OWL_ON_DATATYPE, DT));            
            writer.Add(new Statement(node4, new Entity(XSD + "minInclusive"), new Literal(min, "en", range)));
            writer.Add(new Statement(node5, RDF_FIRST, node4));
            writer.Add(new Statement(node5, RDF_REST, RDF_NIL));
            writer.Add(new Statement(node2, OWL_WITH_RESTRICTIONS, node5));
            writer.Add(new Statement(node6, RDF_FIRST, node2));

            writer.Add(new Statement(node, RDF_TYPE, RDFS_DATATYPE));
            writer.Add(new Statement(node, OWL_ON_DATATYPE, DT));
            writer.Add(new Statement(node7, new Entity(XSD + "maxInclusive"), new Literal(max, "en", range)));
            writer.Add(new Statement(node8, RDF_FIRST, node7));
            writer.Add(new Statement(node8, RDF_REST, RDF_NIL));
            writer.Add(new Statement(node, OWL_WITH_RESTRICTIONS, node8));
            writer.Add(new Statement(node9, RDF_FIRST, node));
            writer.Add(new Statement(node9, RDF_REST, RDF_NIL));
            writer.Add(new Statement(node6, RDF_REST, node9));

            writer.Add(new Statement(node3, new Entity(OWL + "intersectionOf"), node6));
            // The range triple uses the property URI under IndividualsUriBase, the same one
            // serializeClass declares.
            writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, memberName)), new Entity(RDFS + "range"), node3));            
        }

        /// <summary>
        /// Loads the concepts from the ontology into memory.
        /// </summary>
        /// <returns>An instance of ConceptList representing the concepts in the ontology.</returns>
        public List<Concept> LoadConcepts(OntologyIntegrator parent)
        {
            // Streams every statement of the ontology file through the collecting sink; the reader
            // is disposed before the list is returned.
            List<Concept> concepts = new List<Concept>();

            using (RdfXmlReader reader = new RdfXmlReader(parent.PathToOntology))
            {
                reader.Select(new AddToConceptsCollection(concepts, parent));
            }

            return concepts;
        }

        /// <summary>
        /// Stores the contents of a specified ontology instance.
        /// </summary>
        /// <param name="ontology">The ontology instance whose individuals are to be serialized.</param>
        /// <returns>True if the file was modified, false otherwise.</returns>
        public bool StoreIndividualsInOntology(OntologyIntegrator ontology)
        {
            // filtered records that old individual statements were dropped and changes records
            // that some individual was written. Either one makes the file count as modified.
            bool filtered = false, changes = false;

            // Distinct classes in order of first appearance, including classes whose individuals
            // are not stored, so their properties are still declared.
            List<IndividualClass> classesPresented = new List<IndividualClass>();

            // A fresh GUID name in the temporary folder keeps the rewrite away from the ontology
            // file until it is complete.
            string tmpFile = Path.Combine(ontology.TemporaryFolder, Guid.NewGuid().ToString("D") + ".owl");

            using (RdfXmlReader reader = new RdfXmlReader(ontology.PathToOntology))
            {
                using (RdfXmlWriter writer = new RdfXmlWriter(tmpFile))
                {
                    RemoveOldIndividuals filter = new RemoveOldIndividuals(ontology, writer);
                    // Copying the existing ontology comes first because it sets OntologyUriBase,
                    // which namespace expansion and defineDatatype use.
                    reader.Select(filter);

                    filtered = filter.Filtered;

                    foreach (Individual individual in ontology.Individuals)
                    {
                        if (!classesPresented.Contains(individual.Class))
                            classesPresented.Add(individual.Class);

                        // Only individuals of classes flagged StoreInOntology are written, and
                        // Validate is called on each one after it is serialized.
                        if (individual.Class.StoreInOntology)
                        {
                            changes = true;
                            serializeIndividual(individual, writer, ontology);
                            individual.Validate();
                        }
                    }

                    // Declares the isClass property used by the class-name literals that
                    // serializeIndividual writes.
                    if (!ontology.IgnoreStringAttributes)
                    {
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, "isClass")), new Entity(RDF + "type"), new Entity(OWL + "DatatypeProperty")));
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, "isClass")), new Entity(RDFS + "domain"), new Entity(OWL + "Thing")));
                        writer.Add(new Statement(new Entity(String.Format("{0}#{1}", ontology.IndividualsUriBase, "isClass")), new Entity(RDFS + "range"), new Entity(XSD + "string")));
                    }

                    // The per-call state is cleared after the individuals and before the classes.
                    // The next call starts with no shared datatype or fuzzy-class names, and
                    // _propAttributes starts empty for the cross-class type check.
                    _propAttributes.Clear();
                    _trapezoidalDatatypes.Clear();
                    _propertyAssignedToFuzzySetConcepts.Clear();

                    foreach (IndividualClass cls in classesPresented)
                    {
                        serializeClass(cls, writer, ontology);
                    }
                }
            }

            // Both using blocks have closed the writer and the reader by now, so the temporary
            // file is complete before it is deleted or copied.
            if (!(filtered || changes))
                File.Delete(tmpFile);
            else
            {
                if (ontology.BackupOntologyWhenModified)
                {
                    // The extension loses its leading dots. The DateTime format leaves "{0}" and
                    // "{1}" as literal text for String.Format, so onto.owl becomes onto_ followed
                    // by a timestamp to the millisecond and .owl, placed in BackupFolder.
                    string fileName = Path.GetFileNameWithoutExtension(ontology.PathToOntology);
                    string ext = Path.GetExtension(ontology.PathToOntology);
                    while (ext.Length > 0 && ext.Substring(0, 1).Equals("."))
                        ext = ext.Substring(1);
                    string backupFilePath = Path.Combine(ontology.BackupFolder, String.Format(DateTime.Now.ToString("{0}_yyyy-MM-dd-HH-mm-ss.fff.{1}"), fileName, ext));
                    // The original is moved or deleted before the copy because File.Copy without
                    // overwrite fails when the target already exists.
                    File.Move(ontology.PathToOntology, backupFilePath);
                }
                else
                    File.Delete(ontology.PathToOntology);
                
                File.Copy(tmpFile, ontology.PathToOntology);
            }
            
            
            // True whenever the ontology file was replaced.
            return (filtered || changes);
        }

    }
}
