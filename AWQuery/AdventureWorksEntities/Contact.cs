namespace AdventureWorksEntities
{
    /// <summary>
    /// A row of Person.Contact.
    /// </summary>
    public class Contact
    {
        /// <summary>
        /// The key by EF Core convention; Employee.ContactID refers to it.
        /// </summary>
        public int ContactID { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }
    }
}
