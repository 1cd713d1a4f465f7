// Replacement for SemWeb, which no registry serves: the members OntologyIntegration calls.
using System;
using System.Collections.Generic;
using VDS.RDF;

namespace SemWeb
{
    /// <summary>
    /// Collects statements and writes them to an RDF/XML file on Dispose, through dotNetRdf.
    /// </summary>
    public class RdfXmlWriter : IDisposable
    {
        private string _path;

        private Graph _graph = new Graph();

        private Dictionary<BNode, INode> _blankNodes = new Dictionary<BNode, INode>();

        /// <summary>
        /// Writes to the file at path.
        /// </summary>
        public RdfXmlWriter(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Adds one statement.
        /// </summary>
        public void Add(Statement statement)
        {
            _graph.Assert(toNode(statement.Subject), toNode(statement.Predicate), toNode(statement.Object));
        }

        private INode toNode(Resource resource)
        {
            Literal literal = resource as Literal;
            if (literal != null)
            {
                if (literal.DataType != null)
                    return _graph.CreateLiteralNode(literal.Value, new Uri(literal.DataType));
                return literal.Language == null ? _graph.CreateLiteralNode(literal.Value) : _graph.CreateLiteralNode(literal.Value, literal.Language);
            }

            if (resource.Uri != null)
                return _graph.CreateUriNode(new Uri(resource.Uri));

            INode blankNode;
            if (!_blankNodes.TryGetValue((BNode)resource, out blankNode))
            {
                blankNode = _graph.CreateBlankNode();
                _blankNodes.Add((BNode)resource, blankNode);
            }
            return blankNode;
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        public void Dispose()
        {
            new VDS.RDF.Writing.RdfXmlWriter().Save(_graph, _path);
        }
    }
}
