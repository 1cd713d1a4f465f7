/*
 * Tests OntologyIntegrator against throwaway OWL files. Each test writes a small RDF/XML ontology
 * into a new temp folder, passes attribute-marked objects to UpdateIndividuals and calls
 * UpdateOntology. It then checks the integrator's Concepts and Individuals, or the triples re-read
 * from the saved file with dotNetRdf. The marked classes supply the individuals: Item spans
 * strings, numbers, arrays, references and fuzzy sets, Unsupported and Dangling each hold a value
 * that must be refused, and Player carries a score for fuzzy inference.
 */
using System;
using System.IO;
using System.Linq;
using FuzzyFramework;
using FuzzyFramework.Dimensions;
using FuzzyFramework.Sets;
using OntologyIntegration;
using VDS.RDF;
using VDS.RDF.Parsing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Partner is expected to be stored as the URI of the referenced individual, as the assertion
    /// on A's Partner shows with B.
    /// </summary>
    [Individual]
    public class Item
    {
        [IndividualName]
        public string Name;

        [IndividualProperty]
        public string Label;

        [IndividualProperty]
        public int Count;

        [IndividualProperty]
        public double[] Values;

        [IndividualProperty]
        public object Partner;

        [IndividualProperty]
        public string[] Tags;

        [IndividualProperty]
        public int[] Counts;

        [IndividualProperty]
        public object[] Partners;

        [IndividualProperty]
        public FuzzyRelation Size;
    }

    /// <summary>
    /// Its long field is expected to be refused with "unsupported type System.Int64".
    /// </summary>
    [Individual]
    public class Unsupported
    {
        [IndividualName]
        public string Name = "U";

        [IndividualProperty]
        public long Big;
    }

    /// <summary>
    /// Partner points to an object never passed to UpdateIndividuals, so storing it is expected to
    /// fail as an undefined individual.
    /// </summary>
    [Individual]
    public class Dangling
    {
        [IndividualName]
        public string Name = "D";

        [IndividualProperty]
        public object Partner = new object();
    }

    [Individual]
    public class Player
    {
        [IndividualName]
        public string Name;

        [IndividualProperty]
        public int Score;
    }

    public class OntologyIntegratorTests
    {
        /// <summary>
        /// Subject names in objects() are prefixed with this namespace before matching.
        /// </summary>
        private const string Individuals = "http://www.example.org/SalesPersons.owl#";

        private static OntologyIntegrator integrator(string body)
        {
            // A new GUID-named folder per call keeps each test's ontology and backup files apart.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("D"));
            Directory.CreateDirectory(folder);
            OntologyIntegrator oi = new OntologyIntegrator();
            oi.PathToOntology = Path.Combine(folder, "test.owl");
            // The default namespace and xml:base make rdf:about="#Person" resolve inside the t#
            // namespace; body goes between the ontology header and the closing tag.
            File.WriteAllText(oi.PathToOntology, "<rdf:RDF xmlns=\"http://example.org/t#\" xml:base=\"http://example.org/t\" xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\" xmlns:owl=\"http://www.w3.org/2002/07/owl#\"><owl:Ontology rdf:about=\"\"/>" + body + "</rdf:RDF>");
            return oi;
        }

        private static string[] objects(Graph graph, string subject, string predicate)
        {
            // Subjects match exactly but predicates only by suffix, so "" matches every predicate.
            // Literals give their lexical value, other nodes their ToString, and the sort makes
            // file order irrelevant.
            return graph.Triples.Where(t => t.Subject.ToString() == Individuals + subject && t.Predicate.ToString().EndsWith(predicate))
                .Select(t => t.Object is ILiteralNode ? ((ILiteralNode)t.Object).Value : t.Object.ToString()).OrderBy(o => o).ToArray();
        }

        [Fact]
        public void LoadsTheNamedClassesAsConcepts()
        {
            // Person's equivalent class is anonymous, so only the two named classes are expected
            // as concepts.
            OntologyIntegrator oi = integrator("<owl:Class rdf:about=\"#Person\"><owl:equivalentClass><owl:Class/></owl:equivalentClass></owl:Class><owl:Class rdf:about=\"#Place\"/>");
            oi.UpdateOntology(false, false);

            Assert.Equal(new[] { "Person", "Place" }, oi.Concepts.Select(c => c.Name).OrderBy(n => n));
        }

        [Fact]
        public void StoresIndividualsInPlaceOfTheOldOnes()
        {
            OntologyIntegrator oi = integrator(String.Format("<owl:NamedIndividual rdf:about=\"{0}Old\"/>", Individuals));
            oi.BackupOntologyWhenModified = true;
            Item b = new Item { Name = "B", Size = new EmptySet(new ContinuousDimension(0, 10)) };
            oi.UpdateIndividuals(new[] { new Item { Name = "A" }, b, new Item { Name = "C" } });
            // This call holds only A, yet three individuals are expected afterwards: A is replaced
            // with the fuller object while B and C remain.
            oi.UpdateIndividuals(new[] { new Item { Name = "A", Label = "first", Count = 7, Values = new[] { 1.5, 2.5 }, Partner = b, Size = new TrapezoidalSet(new ContinuousDimension(0, 10), 1, 2, 3, 4) } });
            oi.UpdateOntology(true, false);

            Graph graph = new Graph();
            new RdfXmlParser().Load(graph, oi.PathToOntology);
            Assert.Equal(3, oi.Individuals.Count);
            Assert.Equal(new[] { "first" }, objects(graph, "A", "#Label"));
            Assert.Equal(new[] { "7" }, objects(graph, "A", "#Count"));
            Assert.Equal(new[] { "1.5", "2.5" }, objects(graph, "A", "#Values"));
            Assert.Equal(new[] { Individuals + "B" }, objects(graph, "A", "#Partner"));
            // A's trapezoid with 1, 2, 3, 4 is expected as type SIZETRAPEZOIDALSET1, a concept of
            // that name, and a fuzzyLabel on TrapezoidalSet1.
            Assert.Contains(Individuals + "SIZETRAPEZOIDALSET1", objects(graph, "A", "#type"));
            Assert.Contains("<Datatype type=\"trapezoidal\" a=\"1\" b=\"2\" c=\"3\" d=\"4\" />", objects(graph, "TrapezoidalSet1", "#fuzzyLabel").Single());
            Assert.Contains("SIZETRAPEZOIDALSET1", oi.Concepts.Select(c => c.Name));
            Assert.NotEmpty(objects(graph, "C", ""));
            Assert.Empty(objects(graph, "Old", ""));
            // With BackupOntologyWhenModified set, exactly one test_*.owl backup is expected.
            Assert.Single(Directory.GetFiles(oi.BackupFolder, "test_*.owl"));
        }

        [Theory]
        [InlineData(typeof(Unsupported), "unsupported type System.Int64")]
        [InlineData(typeof(Dangling), "does not exist in the list of defined individuals")]
        public void RefusesWhatCannotBeStored(Type type, string message)
        {
            OntologyIntegrator oi = integrator("");
            oi.UpdateIndividuals(new[] { Activator.CreateInstance(type) });

            // The failure is expected from UpdateOntology, not from the earlier UpdateIndividuals
            // call.
            Assert.Contains(message, Assert.Throws<OntologyIntegratorException>(() => oi.UpdateOntology(true, false)).Message);
        }

        [Fact]
        public void InfersTheDegreesOfTheConcepts()
        {
            // Trapezoid 0, 10, 20, 30: score 25 lies on the falling edge, (30 - 25) / (30 - 20) =
            // 0.5, and score 40 lies past 30, giving 0.
            OntologyIntegrator oi = integrator("<owl:Class rdf:about=\"#Good\"><owl:equivalentClass><owl:Restriction><owl:onProperty rdf:resource=\"#Score\"/><owl:someValuesFrom rdf:resource=\"#GoodScore\"/></owl:Restriction></owl:equivalentClass></owl:Class>"
                + "<owl:Datatype rdf:about=\"#GoodScore\"><fuzzyLabel>&lt;fuzzyOwl2 fuzzyType=\"datatype\"&gt;&lt;Datatype type=\"trapezoidal\" a=\"0\" b=\"10\" c=\"20\" d=\"30\" /&gt;&lt;/fuzzyOwl2&gt;</fuzzyLabel></owl:Datatype>");
            oi.UpdateIndividuals(new[] { new Player { Name = "P", Score = 25 }, new Player { Name = "Q", Score = 40 } });
            oi.UpdateOntology(false, true);

            Concept good = oi.Concepts.Single();
            Assert.Equal(0.5, ((DiscreteSet)oi.GetIndividualByName("P").Concepts).IsMember(good));
            Assert.Equal(0, ((DiscreteSet)oi.GetIndividualByName("Q").Concepts).IsMember(good));
        }
    }
}
