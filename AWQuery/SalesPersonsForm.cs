/*
 * When the form is first shown, salespersons are read from the database into SalesPerson objects,
 * shown in the grid and registered with an OntologyIntegrator. The ontology is then updated on a
 * background worker, whose progress reaches the progress bar and label. When the worker completes,
 * one yellow column per concept is added, marking each row's membership. FindSalesPersons sets oi,
 * which the worker and completion handlers read, so it must run before the worker starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OntologyIntegration;
using FuzzyFramework.Sets;
using FuzzyFramework.Members;
using Microsoft.EntityFrameworkCore;


namespace AWQuery
{
    public partial class SalesPersonsForm : Form
    {
        AdventureWorksEntities.AdventureWorksEntities awContext;
        public OntologyIntegrator oi;
        public IEnumerable<SalesPerson> colSalesPersons;

        public SalesPersonsForm()
        {
            InitializeComponent();
        }

        private void FindSalesPersons()
        {
            awContext = new AdventureWorksEntities.AdventureWorksEntities();
            oi = new OntologyIntegrator();

            // The Include loads each salesperson's Employee and its Contact, whose name fields the
            // projection below reads.
            var colAwSalesPersons = awContext.SalesPersons.Include("Employee.Contact");
            var colSalesPersons =
                from s in colAwSalesPersons
                select new SalesPerson()
                {
                    firstName = s.Employee.Contact.FirstName,
                    middleName = s.Employee.Contact.MiddleName,
                    lastName = s.Employee.Contact.LastName,
                    title = s.Employee.Title,
                    salesLastYear = s.SalesLastYear,
                    commissionPct = s.CommissionPct,
                };

            // ToList builds the objects once, so the grid, the integrator and the rows'
            // DataBoundItem later all refer to the same SalesPerson instances.
            this.colSalesPersons = colSalesPersons.ToList();

            dgwSalesPersons.DataSource = this.colSalesPersons;
            dgwSalesPersons.AllowUserToDeleteRows = false;
            dgwSalesPersons.AllowUserToAddRows = false;
            dgwSalesPersons.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

            // Individuals are registered here, before the worker starts, so the background update
            // works on the full list.
            oi.UpdateIndividuals(this.colSalesPersons);

            bgwUpdateOntology.ProgressChanged +=
                new ProgressChangedEventHandler(bgwUpdateOntology_ProgressChanged);
            bgwUpdateOntology.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bgwUpdateOntology_RunWorkerCompleted);
            // The integrator is passed as the worker argument, but DoWork reads the oi field
            // directly.
            bgwUpdateOntology.RunWorkerAsync(this.oi);
        }

        private void bgwUpdateOntology_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            prbProgress.Visible = false;
            lblProgress.Visible = false;

            foreach (Concept c in oi.Concepts)
            {
                var clm = new DataGridViewTextBoxColumn();
                clm.Name = c.Name;
                clm.DefaultCellStyle.BackColor = Color.LightYellow;
                dgwSalesPersons.Columns.Add(clm);

                for (var i = 0; i < dgwSalesPersons.Rows.Count; i++)
                {
                    // Each row's bound SalesPerson is matched to its individual through the
                    // punctuation-free Name it exposes.
                    var sp = (SalesPerson)dgwSalesPersons.Rows[i].DataBoundItem;
                    var idc = oi.GetIndividualByName(sp.Name);
                    var ds = (DiscreteSet)idc.Concepts;

                    // The cell holds whatever IsMember returns for this concept in the
                    // individual's concept set.
                    dgwSalesPersons.Rows[i].Cells[clm.Name].Value = ds.IsMember(c);
                }
            }
        }

        private void SalesPersonsForm_Shown(Object sender, EventArgs e)
        {
            FindSalesPersons();
        }

        private void oi_UpdateOntologyProgressChanged(Object sender, UpdateOntologyProgressChangedEventArgs e)
        {
            // This handler runs on the worker thread, so it forwards progress through
            // ReportProgress, which raises ProgressChanged on the thread that owns the controls.
            bgwUpdateOntology.ReportProgress(e.ProgressPercentage, e.CurrentOperationDesc);
        }

        private void bgwUpdateOntology_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            prbProgress.Value = e.ProgressPercentage;
            // UserState carries the operation description passed as the second argument to
            // ReportProgress.
            lblProgress.Text = (String)e.UserState;
        }

        private void bgwUpdateOntology_DoWork(Object sender, DoWorkEventArgs e)
        {
            oi.UpdateOntologyProgressChanged += new EventHandler<UpdateOntologyProgressChangedEventArgs>(oi_UpdateOntologyProgressChanged);
            oi.UpdateOntology(false, true);
        }
    }
}
