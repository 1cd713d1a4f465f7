/*
 * Fills the sales tables with two people through raw SQL, opens SalesPersonsForm and checks its
 * grid. The grid should list both people by joined name and add one yellow column per concept,
 * each holding that person's degree.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AWQuery;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Tests
{
    public class SalesPersonsFormTests
    {
        [Fact]
        public void ListsTheSalesPeopleWithTheirDegreeInEachConcept()
        {
            using (AdventureWorksEntities.AdventureWorksEntities aw = new AdventureWorksEntities.AdventureWorksEntities())
            {
                // Truncating first leaves exactly these two rows, so the asserted row order and
                // values depend on nothing else in the database.
                aw.Database.ExecuteSqlRaw("TRUNCATE \"Sales\".\"SalesPerson\", \"HumanResources\".\"Employee\", \"Person\".\"Contact\";"
                    + "INSERT INTO \"Person\".\"Contact\" VALUES (1, 'Linda', 'C', 'Mitchell'), (2, 'Syed', NULL, 'Abbas');"
                    + "INSERT INTO \"HumanResources\".\"Employee\" VALUES (1, 1, 'Sales Representative'), (2, 2, 'Pacific Sales Manager');"
                    + "INSERT INTO \"Sales\".\"SalesPerson\" VALUES (1, 0.015, 1439156.0291), (2, 0.0125, 0);");
            }

            using (SalesPersonsForm form = new SalesPersonsForm())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                // Pumps messages for up to one minute until six columns exist: three base columns
                // plus the three concept columns checked below.
                for (DateTime end = DateTime.Now.AddMinutes(1); grid.ColumnCount < 6 && DateTime.Now < end; )
                    Application.DoEvents();

                // Names join first, middle and last parts: Linda C Mitchell gives LindaCMitchell,
                // and Syed with a NULL middle name gives SyedAbbas.
                Assert.Equal(new[] { "LindaCMitchell", "SyedAbbas" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((SalesPerson)r.DataBoundItem).Name));
                Assert.Equal(new[] { "AverageSalesLastYear", "HighSalesLastYear", "LowCommission" }, grid.Columns.Cast<DataGridViewColumn>().Skip(3).Select(c => c.Name).OrderBy(n => n));
                Assert.All(grid.Columns.Cast<DataGridViewColumn>().Skip(3), c => Assert.Equal(Color.LightYellow, c.DefaultCellStyle.BackColor));
                Assert.Equal(0.4391560291, (double)grid.Rows[0].Cells["HighSalesLastYear"].Value, 9);
                Assert.Equal(0.7477919612, (double)grid.Rows[0].Cells["AverageSalesLastYear"].Value, 9);
                Assert.Equal(0, (double)grid.Rows[0].Cells["LowCommission"].Value);
                Assert.Equal(0, (double)grid.Rows[1].Cells["HighSalesLastYear"].Value);
                Assert.Equal(0.5, (double)grid.Rows[1].Cells["LowCommission"].Value, 9);
            }
        }
    }
}
