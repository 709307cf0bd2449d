/*
 * Hosts the setup wizard: a fixed array of pages shown one at a time in a panel, with Back, Next
 * and Cancel buttons moving an index through it. The same UISettings instance is handed to every
 * page, so choices made on earlier pages are what StartSetup reads when Next is pressed on the
 * next-to-last page. StartSetup turns those choices into an ordered job list and runs it on a
 * background task that shares one SharedContext and one cancellation token. Afterwards it runs a
 * cleanup job, records any failure message and jumps to the last page. Cancel either stops a
 * running setup through the token or closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TaltaVik.Infrastructure;
using TaltaVik.Jobs;

namespace TaltaVik
{
    public class Form1 : Form
    {
        /// <summary>
        /// Index into steps. The code assumes the run page sits at Length-2 and the finish page at
        /// Length-1.
        /// </summary>
        int currentStep;
        readonly IStep[] steps;
        readonly UISettings uiSettings;
        readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Passed to every job in turn. It carries the install path, connection string and
        /// FailedMessage between jobs and back to the form.
        /// </summary>
        SharedContext _sharedContext;
        bool tasksExecutionStarted;
        /// <summary>
        /// Starts signaled, and the shown code only ever sets it, so Wait in the cancel handler
        /// returns at once.
        /// </summary>
        private readonly ManualResetEventSlim pauseEvent = new ManualResetEventSlim(true);

        private IContainer components;
        private Panel panel1;
        private Button backButton;
        private Button nextButton;
        private Button cancelButton;


        public Form1()
        {
            InitializeComponent();
            _cancellationTokenSource = new CancellationTokenSource();
            _sharedContext = new SharedContext();

            uiSettings = new UISettings { PBSFolder = @"C:\Pro" };

            var startPage = new StartPage(uiSettings);
            var questionPage = new QuestionSetupPage(uiSettings);
            var pbsPage = new PBSPage(uiSettings);
            var sqlPage = new NewInstanceSQL(uiSettings);
            var executePage = new ExecuteSetupPage(uiSettings);
            var finishPage = new FinishPage(uiSettings);

            // Order matters: nextButton_Click and ShowStep treat the second-to-last entry as the
            // run page and the last entry as the finish page.
            this.steps = new IStep[] { 
                startPage, 
                questionPage,
                pbsPage,
                sqlPage, 
                executePage, 
                finishPage};

            ShowStep(currentStep);
        }
        private void backButton_Click(object sender, EventArgs e)
        {
            if (currentStep > 0)
            {
                // Steps back past pages whose Skip is true, but never below 0. For example, from
                // step 3 with step 2 skipped, it lands on step 1.
                while (currentStep > 0)
                {
                    currentStep = currentStep - 1;

                    if (!steps[currentStep].Skip())
                    {
                        break;
                    }
                }
                this.ShowStep(currentStep);
            }

        }
        private void nextButton_Click(object sender, EventArgs e)
        {
            // On the run page, Next starts setup instead of moving on. The cast requires an
            // ExecuteSetupPage at this index.
            if (currentStep == steps.Length - 2)
            {
                backButton.Enabled = false;
                nextButton.Enabled = false;
                (steps[currentStep] as ExecuteSetupPage).HideExecuteMessage();

                StartSetup(steps[currentStep] as IMessageNotifier);
                return;
            }


            // An invalid page keeps the wizard where it is. On the last page this test fails, and
            // the else branch closes the form.
            if (currentStep < steps.Length - 1 && steps[currentStep].CheckValid())
            {
                while (this.currentStep < steps.Length - 1)
                {
                    this.currentStep = this.currentStep + 1;

                    if (!steps[currentStep].Skip())
                    {
                        break;
                    }
                }
                this.ShowStep(currentStep);
            }
            else
            {
                if (currentStep == steps.Length - 1)
                {
                    this.Close();
                }
            }

        }

        private void ShowStep(int stepIndex)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { ShowStep(stepIndex); }));
                return;
            }

            panel1.SuspendLayout();
            panel1.Controls.Clear();
            panel1.Controls.Add(this.steps[stepIndex] as Control);
            // Shown anew each time, so a page's VisibleChanged handler sees the current settings.
            (this.steps[stepIndex] as Control).Hide();
            (this.steps[stepIndex] as Control).Show();
            panel1.ResumeLayout();


            // Back is disabled on the first and finish pages; Cancel is disabled only on the
            // finish page.
            backButton.Enabled = stepIndex > 0 && stepIndex != steps.Length - 1;
            cancelButton.Enabled = stepIndex != steps.Length - 1;
            nextButton.Enabled = true;


            // The caption reads Run on the run page, Exit on the last page and Next everywhere
            // else.
            if (stepIndex == steps.Length - 2)
            {
                nextButton.Text = "Εκτέλεση"; ;
            }
            else if (stepIndex == steps.Length - 1)
            {
                nextButton.Text = "Έξοδος"; ;
            }
            else
            {
                nextButton.Text = "Επόμενο";
            }

        }

        private void StartSetup(IMessageNotifier messageNotifier)
        {

            var jobs = new List<IAsyncJob>();

            // Each flag is read independently and appends its jobs in this fixed order, which is
            // the order they run.
            if (uiSettings.PBS)
            {
                this._sharedContext.InstallationPath = uiSettings.PBSFolder;

                jobs.Add(new DownloadApplicationFilesJob());
                jobs.Add(new UnzipInstallApplicationJob());
                jobs.Add(new CreateDesktopShortcutJob());
            }

            if (uiSettings.PBSUpdate)
            {
                this._sharedContext.InstallationPath = uiSettings.PBSFolder;
                jobs.Add(new KillProcessJob());
                jobs.Add(new DownloadApplicationFilesJob());
                jobs.Add(new UnzipInstallApplicationJob());
            }

            if (uiSettings.SQLNewSetup)
            {
                jobs.Add(new DownloadSqlFileJob());
                jobs.Add(new SqlServerInstallationJob());
                jobs.Add(new RestoreDatabaseJob());
            }

            if (uiSettings.SQLExist)
            {
                // For an existing server, the connection string comes from the page settings
                // before the restore job runs.
                this._sharedContext.ConnectionString = uiSettings.GetConnectionString();
                jobs.Add(new RestoreDatabaseJob());
            }

            if (uiSettings.APS)
            {
                jobs.Add(new ApplicationServerJob());

                // The options job is added only when the application and a new SQL instance are
                // installed in the same run.
                if (uiSettings.PBS && uiSettings.SQLNewSetup)
                {
                    jobs.Add(new CreateOptionsJob());
                }
            }

            // From here on, Cancel asks whether to stop the setup rather than whether to exit.
            this.tasksExecutionStarted = true;

            async Task Work()
            {
                foreach (var job in jobs)
                {
                    // Cancellation is checked before each job, so a job already running stops only
                    // if it observes the token itself.
                    if (this._cancellationTokenSource.IsCancellationRequested)
                    {
                        _sharedContext.FailedMessage = "Διακοπή από τον χρήστη.";
                        break;
                    }

                    try
                    {
                        var jobStatus = await job.ExecuteAsync(_sharedContext, messageNotifier, _cancellationTokenSource.Token);
                        // A Failed status ends the loop. If cancellation was requested, the
                        // user-stop message is stored as FailedMessage.
                        if (jobStatus == JobStatus.Failed)
                        {
                            if (this._cancellationTokenSource.Token.IsCancellationRequested)
                            {
                                _sharedContext.FailedMessage = "Διακοπή από τον χρήστη.";
                            }
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A throwing job stops the run, and its exception message becomes the
                        // failure text shown on the finish page.
                        _sharedContext.FailedMessage = ex.Message;
                        break;
                    }
                }

                // Cleanup runs after success, failure or cancellation alike.
                var cleanupJob = new CleanupJob();
                await cleanupJob.ExecuteAsync(this._sharedContext, messageNotifier);

                // Work runs on a thread-pool thread, so UI changes go through Invoke. ShowStep and
                // DisplaySettingsMessage marshal themselves.
                this.Invoke((Action)(() => { this.Cursor = Cursors.Default; }));
                this.currentStep = steps.Length - 1;

                var finishPage = steps[currentStep] as FinishPage;
                this.uiSettings.Errors = this._sharedContext.FailedMessage;
                finishPage.DisplaySettingsMessage();

                // Calling Cancel on a disposed source throws ObjectDisposedException, which the
                // cancel handler's empty catch absorbs.
                _cancellationTokenSource.Dispose();
                this.ShowStep(this.currentStep);
            }

            // Nothing awaits the returned task, so the click handler returns immediately and the
            // UI stays responsive while jobs run.
            Task.Factory.StartNew(() => Work());
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (tasksExecutionStarted)
            {
                pauseEvent.Wait();

                var exit = MessageBox.Show("Να διακοπεί η εργασία εγκατάστασης;", "Ερώτηση",
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);


                if (exit == DialogResult.Yes)
                {
                    try
                    {
                        // Signals the token passed to every job; Work then records the user-stop
                        // message.
                        _cancellationTokenSource.Cancel();
                        this.Cursor = Cursors.WaitCursor;

                        cancelButton.Enabled = false;
                    }
                    catch 
                    {
                    }
                }
                else
                {
                    pauseEvent.Set();
                    return;
                }
                
            }
            else
            {
                // Before setup starts, Cancel only asks for confirmation and closes the form.
                var exit = MessageBox.Show("Έξοδος από το πρόγραμμα εγκατάστασης;", "Ερώτηση",
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (exit == DialogResult.Yes)
                {
                    this.Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.backButton = new Button();
            this.nextButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(787, 404);
            this.panel1.TabIndex = 0;
            // 
            // backButton
            // 
            this.backButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.backButton.Location = new Point(481, 426);
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(94, 23);
            this.backButton.TabIndex = 1;
            this.backButton.Text = "Προηγούμενο";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.nextButton.Location = new Point(581, 426);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new Size(94, 23);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "Επόμενο";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.Location = new Point(681, 426);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(94, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Ακύρωση";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(787, 461);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(527, 463);
            this.Name = "Form1";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Setup Application";
            this.ResumeLayout(false);
        }
    }
}
