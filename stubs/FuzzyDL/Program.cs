// Stand-in for the FuzzyDL reasoner, a Java program that can't be had here. It answers min-instance? queries
// for concepts equivalent to a restriction "some values of property P in fuzzy datatype D" (FuzzyOWL2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VDS.RDF;
using VDS.RDF.Parsing;

namespace FuzzyDL
{
    /// <summary>
    /// FuzzyDL.exe "ontology.owl" "queries.txt": prints "Is a instance of C ? >= degree" for each (min-instance? a C).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Answers the queries of the query file against the ontology.
        /// </summary>
        public static void Main(string[] args)
        {
            Graph ontology = new Graph();
            new RdfXmlParser().Load(ontology, args[0]);

            Dictionary<string, double> values = new Dictionary<string, double>();
            foreach (string line in File.ReadAllLines(args[1]))
            {
                Match instance = Regex.Match(line, @"^\(instance (\S+) \(= (\S+) (\S+)\)\)");
                if (instance.Success)
                    values[instance.Groups[1].Value + " " + instance.Groups[2].Value] = Double.Parse(instance.Groups[3].Value, CultureInfo.InvariantCulture);

                Match query = Regex.Match(line, @"^\(min-instance\? (\S+) (\S+)\)");
                if (query.Success)
                    Console.WriteLine(String.Format(CultureInfo.InvariantCulture, "Is {0} instance of {1} ? >= {2}", query.Groups[1].Value, query.Groups[2].Value, degree(ontology, values, query.Groups[1].Value, query.Groups[2].Value)));
            }
        }

        private static double degree(Graph ontology, Dictionary<string, double> values, string individual, string concept)
        {
            foreach (Triple equivalence in ontology.Triples.Where(t => localName(t.Predicate) == "equivalentClass" && localName(t.Subject) == concept))
            {
                INode property = objectOf(ontology, equivalence.Object, "onProperty");
                ILiteralNode label = objectOf(ontology, objectOf(ontology, equivalence.Object, "someValuesFrom"), "fuzzyLabel") as ILiteralNode;
                double value;
                if (property != null && label != null && values.TryGetValue(individual + " " + localName(property), out value))
                    return membership(XElement.Parse(label.Value).Element("Datatype"), value);
            }
            // Every other case gives degree 0 here, even for an individual asserted in the
            // ontology to belong to the concept, whereas the FuzzyDL reasoner derives degrees from
            // the whole ontology.
            return 0;
        }

        private static INode objectOf(Graph ontology, INode subject, string predicate)
        {
            return ontology.Triples.Where(t => t.Subject.Equals(subject) && localName(t.Predicate) == predicate).Select(t => t.Object).FirstOrDefault();
        }

        private static string localName(INode node)
        {
            string uri = node is IUriNode ? (node as IUriNode).Uri.AbsoluteUri : "";
            return uri.Substring(uri.IndexOf('#') + 1);
        }

        private static double membership(XElement function, double x)
        {
            Func<string, double> p = name => Double.Parse(function.Attribute(name).Value, CultureInfo.InvariantCulture);
            switch (function.Attribute("type").Value)
            {
                case "trapezoidal":
                    return trapezoid(x, p("a"), p("b"), p("c"), p("d"));
                case "triangular":
                    return trapezoid(x, p("a"), p("b"), p("b"), p("c"));
                case "leftshoulder":
                    return trapezoid(x, Double.NegativeInfinity, Double.NegativeInfinity, p("a"), p("b"));
                case "rightshoulder":
                    return trapezoid(x, p("a"), p("b"), Double.PositiveInfinity, Double.PositiveInfinity);
                default:
                    return 0;
            }
        }

        private static double trapezoid(double x, double a, double b, double c, double d)
        {
            if (x <= a || x >= d)
                return 0;
            if (x < b)
                return (x - a) / (b - a);
            if (x <= c)
                return 1;
            return (d - x) / (d - c);
        }
    }
}
