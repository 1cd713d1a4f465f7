// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
using System;
using System.Collections.Generic;
using VDS.RDF;
using VDS.RDF.Parsing;

namespace SemWeb
{
    /// <summary>
    /// Reads the statements of an RDF/XML file, parsed by dotNetRdf.
    /// </summary>
    public class RdfXmlReader : IDisposable
    {
        private string _path;

        /// <summary>
        /// Opens the file at path.
        /// </summary>
        public RdfXmlReader(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Hands every statement of the file to the sink, the same BNode for the same blank node.
        /// </summary>
        public void Select(StatementSink sink)
        {
            Graph graph = new Graph();
            new RdfXmlParser().Load(graph, _path);

            Dictionary<INode, BNode> blankNodes = new Dictionary<INode, BNode>();
            foreach (Triple triple in graph.Triples)
            {
                sink.Add(new Statement((Entity)toResource(triple.Subject, blankNodes), (Entity)toResource(triple.Predicate, blankNodes), toResource(triple.Object, blankNodes)));
            }
        }

        private static Resource toResource(INode node, Dictionary<INode, BNode> blankNodes)
        {
            if (node is IUriNode)
                return new Entity((node as IUriNode).Uri.AbsoluteUri);

            ILiteralNode literal = node as ILiteralNode;
            if (literal != null)
            {
                if (!String.IsNullOrEmpty(literal.Language))
                    return new Literal(literal.Value, literal.Language, null);
                return new Literal(literal.Value, null, literal.DataType == null ? null : literal.DataType.AbsoluteUri);
            }

            BNode blankNode;
            if (!blankNodes.TryGetValue(node, out blankNode))
            {
                blankNode = new BNode();
                blankNodes.Add(node, blankNode);
            }
            return blankNode;
        }

        /// <summary>
        /// Nothing is held open.
        /// </summary>
        public void Dispose()
        { }
    }
}
