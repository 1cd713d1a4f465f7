/*
 * Runs an external reasoner over the ontology file and turns its text answers into fuzzy concept
 * memberships. InferConcepts writes a query file of numeric property assertions and min-instance?
 * queries, starts the reasoner with the ontology and query paths, and reads all of its output. It
 * then deletes the file, gives every individual an empty DiscreteSet and fills those sets from the
 * matching answer lines. ontology.Concepts must be loaded first, as
 * OntologyIntegrator.UpdateOntology does before calling it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using FuzzyFramework.Sets;

namespace OntologyIntegration
{
    /// <summary>
    /// Asks the FuzzyDL reasoner which concepts the individuals belong to.
    /// </summary>
    public class FuzzyDlReasonerCommunicator
    {
        /// <summary>
        /// Gives every individual a DiscreteSet of the concepts the reasoner finds it belongs to, with their degrees.
        /// </summary>
        public void InferConcepts(OntologyIntegrator ontology)
        {
            // A fresh GUID name gives each call its own file in the temporary folder.
            string queryFile = Path.Combine(ontology.TemporaryFolder, Guid.NewGuid().ToString("D") + ".txt");

            using (StreamWriter writer = new StreamWriter(queryFile))
            {
                foreach (Individual individual in ontology.Individuals)
                {
                    foreach (MemberInfo member in individual.Class.IndividualPropertyMembers)
                    {
                        object value = RdfXmlOntologyCommunicator.getMemberValue(member, individual.Object);
                        // Only int and double members become assertions; strings, arrays, object
                        // references and fuzzy relations are left out of the query.
                        if (value is int || value is double)
                            writer.WriteLine(String.Format("(instance {0} (= {1} {2}))", individual.Name, member.Name, value is int ? RdfXmlOntologyCommunicator.valueToString((int)value) : RdfXmlOntologyCommunicator.valueToString((double)value)));
                    }

                    foreach (Concept concept in ontology.Concepts)
                        writer.WriteLine(String.Format("(min-instance? {0} {1})", individual.Name, concept.Name));
                }
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(ontology.PathToReasoner, String.Format("\"{0}\" \"{1}\"", ontology.PathToOntology, queryFile));
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;

            string answers;
            using (Process reasoner = Process.Start(startInfo))
            {
                // The output is read to its end before WaitForExit, because waiting first could
                // block if the reasoner fills the redirected output pipe.
                answers = reasoner.StandardOutput.ReadToEnd();
                reasoner.WaitForExit();
            }
            File.Delete(queryFile);

            foreach (Individual individual in ontology.Individuals)
                individual.Concepts = new DiscreteSet();

            // For example, the line "Is bob instance of Tall ? >= 0.75" gives the individual bob
            // degree 0.75 in the concept Tall; lines of any other form are ignored.
            foreach (Match answer in Regex.Matches(answers, @"Is (\S+) instance of (\S+) \? >= (\S+)"))
            {
                Individual individual = ontology.GetIndividualByName(answer.Groups[1].Value);
                Concept concept = ontology.Concepts.FirstOrDefault(c => c.Name == answer.Groups[2].Value);
                double degree = Double.Parse(answer.Groups[3].Value, CultureInfo.InvariantCulture);

                // Answers naming an unknown individual or concept, or giving a degree of 0 or
                // less, add nothing.
                if (individual != null && concept != null && degree > 0)
                    ((DiscreteSet)individual.Concepts).AddMember(concept, degree);
            }
        }
    }
}
