/*
 * Entity for Sales.SalesPerson, whose key doubles as the foreign key to its Employee row.
 */
namespace AdventureWorksEntities
{
    /// <summary>
    /// A row of Sales.SalesPerson.
    /// </summary>
    public class SalesPerson
    {
        public int SalesPersonID { get; set; }

        public decimal SalesLastYear { get; set; }

        public decimal CommissionPct { get; set; }

        public Employee Employee { get; set; }
    }
}
