using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;

namespace OntologyIntegration
{
    /// <summary>
    /// Maps .NET objects to the individuals of a fuzzy ontology and learns the concepts they belong to.
    /// </summary>
    public class OntologyIntegrator
    {
        #region Class-internal variables

        private string _backupFolder;

        /// <summary>
        /// One IndividualClass per runtime type, built once by reflection and then reused.
        /// </summary>
        private Dictionary<Type, IndividualClass> _classes = new Dictionary<Type, IndividualClass>();

        #endregion

        /// <summary>
        /// Creates the integrator with the settings of the program's appSettings.
        /// </summary>
        public OntologyIntegrator()
        {
            // Settings are read once here; later changes to the configuration do not reach this
            // instance.
            NameValueCollection settings = ConfigurationManager.AppSettings;
            // Relative paths are taken from the program's base folder. Path.Combine keeps a rooted
            // path as it is.
            PathToOntology = fullPath(settings["PathToOntology"]);
            PathToReasoner = fullPath(settings["PathToReasoner"]);
            // Without a TemporaryFolder setting, the system temp folder is used.
            TemporaryFolder = fullPath(settings["TemporaryFolder"]) ?? Path.GetTempPath();
            _backupFolder = fullPath(settings["BackupFolder"]);
            // Convert.ToBoolean(null) is false, so a missing flag is off.
            BackupOntologyWhenModified = Convert.ToBoolean(settings["BackupOntologyWhenModified"]);
            IgnoreStringAttributes = Convert.ToBoolean(settings["IgnoreStringAttributes"]);
            IndividualsUriBase = settings["IndividualsUriBase"];
            IndividualsNamespaceAlias = settings["IndividualsNamespaceAlias"];
            DefaultNamespaceAlias = settings["DefaultNamespaceAlias"];
            Individuals = new List<Individual>();
            Concepts = new List<Concept>();
        }

        #region Settings

        /// <summary>
        /// The ontology file.
        /// </summary>
        public string PathToOntology { get; set; }

        /// <summary>
        /// The FuzzyDL reasoner program.
        /// </summary>
        public string PathToReasoner { get; set; }

        /// <summary>
        /// The folder for temporary files.
        /// </summary>
        public string TemporaryFolder { get; set; }

        /// <summary>
        /// The folder of the ontology's backups; the ontology's folder unless set.
        /// </summary>
        public string BackupFolder
        {
            // Resolved on each read, so it follows PathToOntology until a folder is set.
            get { return _backupFolder ?? Path.GetDirectoryName(PathToOntology); }
            set { _backupFolder = value; }
        }

        /// <summary>
        /// Whether the ontology is kept as a backup when it is modified.
        /// </summary>
        public bool BackupOntologyWhenModified { get; set; }

        /// <summary>
        /// Whether string members and class names are left out of the ontology.
        /// </summary>
        public bool IgnoreStringAttributes { get; set; }

        /// <summary>
        /// The URI base of the individuals and their properties.
        /// </summary>
        public string IndividualsUriBase { get; set; }

        /// <summary>
        /// The entity alias standing for IndividualsUriBase.
        /// </summary>
        public string IndividualsNamespaceAlias { get; set; }

        /// <summary>
        /// The entity alias standing for OntologyUriBase.
        /// </summary>
        public string DefaultNamespaceAlias { get; set; }

        /// <summary>
        /// The URI of the ontology, read from its file.
        /// </summary>
        public string OntologyUriBase { get; set; }

        #endregion

        /// <summary>
        /// The individuals.
        /// </summary>
        public List<Individual> Individuals { get; private set; }

        /// <summary>
        /// The concepts of the ontology, as last loaded.
        /// </summary>
        public List<Concept> Concepts { get; private set; }

        /// <summary>
        /// Raised as UpdateOntology goes.
        /// </summary>
        public event EventHandler<UpdateOntologyProgressChangedEventArgs> UpdateOntologyProgressChanged;

        /// <summary>
        /// Adds an individual for each object, or gives the individual of the same name its new object.
        /// </summary>
        public void UpdateIndividuals(IEnumerable collection)
        {
            foreach (Object obj in collection)
            {
                IndividualClass cls;
                // Keyed by the runtime type, so a subclass gets its own IndividualClass and its
                // own member list.
                if (!_classes.TryGetValue(obj.GetType(), out cls))
                {
                    cls = new IndividualClass(obj.GetType());
                    _classes.Add(obj.GetType(), cls);
                }

                // The new Individual is built only to read the name. An existing individual of
                // that name keeps its concepts and Valid flag and only takes the new object. Each
                // object costs a linear search.
                Individual individual = new Individual(obj, cls, this);
                Individual known = GetIndividualByName(individual.Name);
                if (known == null)
                    Individuals.Add(individual);
                else
                    known.Object = obj;
            }
        }

        /// <summary>
        /// The individual of the object, or null.
        /// </summary>
        public Individual FindIndividual(Object obj)
        {
            // Uses the object's own Equals, so an overridden Equals decides the match; the first
            // match is returned.
            return Individuals.FirstOrDefault(i => Object.Equals(i.Object, obj));
        }

        /// <summary>
        /// The individual of the given name, or null.
        /// </summary>
        public Individual GetIndividualByName(string name)
        {
            // The first individual with that name; UpdateIndividuals never adds a second
            // individual under a name that already exists.
            return Individuals.FirstOrDefault(i => i.Name == name);
        }

        /// <summary>
        /// Stores the individuals in the ontology if asked, loads its concepts, and infers the individuals' concepts if asked.
        /// </summary>
        public void UpdateOntology(bool storeIndividuals, bool inferConcepts)
        {
            // A new communicator per run, so its datatype and property caches start empty.
            IOntologyCommunicator communicator = new RdfXmlOntologyCommunicator();

            // The order matters: stored individuals must be in the file before concepts are loaded
            // from it, and concepts must be loaded before inference queries them.
            if (storeIndividuals)
            {
                reportProgress(0, "Storing individuals");
                communicator.StoreIndividualsInOntology(this);
            }

            reportProgress(30, "Loading concepts");
            // Concepts are replaced as a whole on every run, even when nothing is inferred.
            Concepts = communicator.LoadConcepts(this);

            if (inferConcepts)
            {
                reportProgress(60, "Inferring concepts");
                new FuzzyDlReasonerCommunicator().InferConcepts(this);
            }

            reportProgress(100, "Done");
        }

        private void reportProgress(int percentage, string operation)
        {
            // Handlers run on the calling thread; with none attached, progress is dropped.
            if (UpdateOntologyProgressChanged != null)
                UpdateOntologyProgressChanged(this, new UpdateOntologyProgressChangedEventArgs(percentage, operation));
        }

        private static string fullPath(string path)
        {
            // Null stays null so that callers can apply their own defaults.
            return path == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }
    }
}
