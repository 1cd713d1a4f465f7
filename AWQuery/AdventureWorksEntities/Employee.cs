namespace AdventureWorksEntities
{
    /// <summary>
    /// A row of HumanResources.Employee.
    /// </summary>
    public class Employee
    {
        public int EmployeeID { get; set; }

        /// <summary>
        /// The foreign key of Contact, by EF Core naming convention.
        /// </summary>
        public int ContactID { get; set; }

        public string Title { get; set; }

        public Contact Contact { get; set; }
    }
}
