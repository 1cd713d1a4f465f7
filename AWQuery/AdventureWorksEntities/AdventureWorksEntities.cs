/*
 * Entity Framework Core context over a PostgreSQL database, reached through Npgsql, that maps the
 * three entity classes to schema-qualified tables and reads its connection string from the
 * application's configuration file.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace AdventureWorksEntities
{
    /// <summary>
    /// The AdventureWorks database, reached through the connection string AdventureWorksEntities.
    /// </summary>
    public class AdventureWorksEntities : DbContext
    {
        /// <summary>
        /// The sales people.
        /// </summary>
        public DbSet<SalesPerson> SalesPersons { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["AdventureWorksEntities"].ConnectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // One-to-one link in which SalesPersonID is both the key of SalesPerson and its
            // foreign key to Employee, with no navigation back from Employee.
            modelBuilder.Entity<SalesPerson>().ToTable("SalesPerson", "Sales").HasOne(s => s.Employee).WithOne().HasForeignKey<SalesPerson>(s => s.SalesPersonID);
            modelBuilder.Entity<Employee>().ToTable("Employee", "HumanResources");
            modelBuilder.Entity<Contact>().ToTable("Contact", "Person");
        }
    }
}
