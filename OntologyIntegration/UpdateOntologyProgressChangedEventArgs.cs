using System.ComponentModel;

namespace OntologyIntegration
{
    /// <summary>
    /// The progress of OntologyIntegrator.UpdateOntology.
    /// </summary>
    public class UpdateOntologyProgressChangedEventArgs : ProgressChangedEventArgs
    {
        /// <summary>
        /// Creates the progress report.
        /// </summary>
        public UpdateOntologyProgressChangedEventArgs(int progressPercentage, string currentOperationDesc)
            : base(progressPercentage, currentOperationDesc)
        { }

        /// <summary>
        /// What is being done.
        /// </summary>
        public string CurrentOperationDesc
        {
            // UserState holds the description given to the base constructor, so this cast never
            // fails; a null description comes back as null.
            get { return (string)UserState; }
        }
    }
}
