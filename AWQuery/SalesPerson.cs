/*
 * Holds one salesperson's name parts, title and sales figures as copied from the database. Its
 * attributed properties present it as an ontology individual, with a name built from the three
 * name parts and two numeric properties converted from Decimal to Double.
 */
using System;
using OntologyIntegration;
using System.Text.RegularExpressions;

namespace AWQuery
{
    [Individual(StoreInOntology = false)]
    public class SalesPerson
    {
        internal String firstName;
        internal String middleName;
        internal String lastName;
        internal String title;
        internal Decimal salesLastYear;
        internal Decimal commissionPct;

        internal SalesPerson()
        { }

        [IndividualName()]
        public String Name
        {
            get
            {
                // Every character outside A–Z, a–z and 0–9 is removed, spaces included, so "Ann B
                // Lee" gives "AnnBLee". A null middle name formats as empty, so that row also
                // gives "AnnBLee" only if the letters match.
                return Regex.Replace(String.Format("{0} {1} {2}", firstName, middleName, lastName), "[^a-zA-Z0-9]", "");
            }
        }

        [IndividualProperty]
        public Double SalesLastYear
        {
            get
            {
                return Convert.ToDouble(salesLastYear);
            }
        }

        [IndividualProperty]
        public Double CommissionPct
        {
            get
            {
                return Convert.ToDouble(commissionPct);
            }
        }
    }
}
