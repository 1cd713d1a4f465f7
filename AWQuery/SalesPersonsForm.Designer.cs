namespace AWQuery
{
    partial class SalesPersonsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgwSalesPersons = new System.Windows.Forms.DataGridView();
            this.prbProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.bgwUpdateOntology = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.dgwSalesPersons)).BeginInit();
            this.SuspendLayout();
            // 
            // dgwSalesPersons
            // 
            this.dgwSalesPersons.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwSalesPersons.Location = new System.Drawing.Point(12, 12);
            this.dgwSalesPersons.Name = "dgwSalesPersons";
            this.dgwSalesPersons.Size = new System.Drawing.Size(950, 449);
            this.dgwSalesPersons.TabIndex = 0;
            // 
            // prbProgress
            // 
            this.prbProgress.Location = new System.Drawing.Point(12, 467);
            this.prbProgress.Name = "prbProgress";
            this.prbProgress.Size = new System.Drawing.Size(507, 23);
            this.prbProgress.TabIndex = 1;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(526, 473);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(16, 13);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Text = "...";
            // 
            // bgwUpdateOntology
            // 
            this.bgwUpdateOntology.WorkerReportsProgress = true;
            this.bgwUpdateOntology.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwUpdateOntology_DoWork);
            // 
            // SalesPersonsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(974, 497);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.prbProgress);
            this.Controls.Add(this.dgwSalesPersons);
            this.Name = "SalesPersonsForm";
            this.Text = "AW Sales Representatives";
            this.Shown += new System.EventHandler(this.SalesPersonsForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgwSalesPersons)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgwSalesPersons;
        private System.Windows.Forms.ProgressBar prbProgress;
        private System.Windows.Forms.Label lblProgress;
        private System.ComponentModel.BackgroundWorker bgwUpdateOntology;
    }
}
