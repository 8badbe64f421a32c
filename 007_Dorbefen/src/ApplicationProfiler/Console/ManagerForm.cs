/*
 * Hosts the profiler's whole window sequence from a form that never shows itself: it picks a
 * normal, automated or semi-automated run from the command-line arguments, then opens the matching
 * child form and swaps in the next one whenever the current one finishes. `_currentForm` always
 * holds the form now on screen, and the single `Depot` it shares with every child form carries the
 * analysed `Document` from one step to the next. When an analysis window closes, its application
 * is recorded among the recent apps. Then either the wizard returns, or the configuration files
 * are written and the application ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ApplicationProfiler.Model;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

namespace ApplicationProfiler.Console
{
    public class ManagerForm : Form
    {
        /// <summary>
        /// Chosen by DetermineAnalysisType from the arguments; it decides both the first form shown
        /// and what follows when an analysis window closes.
        /// </summary>
        private enum AnalysisType
        {
            Normal,
            Automated,
            SemiAutomated,            
        }

        /// <summary>
        /// Shared with every child form, so a document loaded, replaced or filled by one step is
        /// seen by the next.
        /// </summary>
        private readonly Depot _depot = new Depot();

        /// <summary>
        /// The child form on screen; set to null by EndApplication so that FormClosed handlers
        /// fired during shutdown return early.
        /// </summary>
        private Form _currentForm;
        private ProfilingSettings _settings;
        private Arguments _arguments;

        private System.ComponentModel.IContainer components = null;
        private Label label1;

        public ManagerForm(Arguments arguments, ProfilingSettings settings)
        {
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);

            {
                // Together with the zero size set in ManagerForm_Load, this keeps the host
                // invisible and out of the taskbar, leaving only the child forms visible.
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
            }

            // A blank document is set first so the depot is never empty, even when loading a
            // project fails below.
            _depot.Document = new Document();
            

            _settings = settings;
            _arguments = arguments;

            //check which UI to start
            AnalysisType analysisType = DetermineAnalysisType(_arguments);

            switch (analysisType)
            {
                case AnalysisType.Normal:
                    // if a project was loaded successfully,
                    // do not prepare the analysis for a completely new process
                    // but continue as if the analysis was finished
                    Step step = Step.PrepareForAnalysis;
                    // If loading throws, the error is swallowed: the blank document stays and the
                    // wizard starts at PrepareForAnalysis as though no project had been given.
                    if (!String.IsNullOrEmpty(arguments.LoadProject))
                    {
                        try
                        {
                            Document loadedDocument = Document.Load(arguments.LoadProject);
                            _depot.Document = loadedDocument;

                            step = Step.AfterAnalysisFinished;
                        }
                        catch
                        {
                        }
                    }

                    // start normal analysis wizard
                    Form1 form1 = new Form1(_depot, _settings, _arguments, step);
                    form1.AnalysisStarted += NormalForm_AnalysisStarted;
                    form1.EndApplication += EndApplication;

                    _currentForm = form1;
                    break;

                case AnalysisType.Automated:
                case AnalysisType.SemiAutomated:

                    // selectEXE is compared with true, so a null value counts as false; the wizard
                    // path lets the user pick the executable before running.
                    if (_arguments.selectEXE == true)
                    {
                        NewAnalisysWizard naw = new NewAnalisysWizard(_settings.RecentApps);

                        naw.ShowInTaskbar = true;
                        naw.StartPosition = FormStartPosition.CenterScreen;
                        naw.FormClosed += NewAnalysisForm_FormClosed;

                        _currentForm = naw;
                    }
                    else
                    {
                        // Without the wizard, the executable, joined parameters and start folder
                        // come straight from the arguments, and the analysis window opens at once.
                        AnalyzedApplication analyzedApplication =
                            AnalyzedApplication.Construct(
                                _arguments.ExePath,
                                Utility.ConcatenateParameters(_arguments.Parameters),
                                _arguments.StartInPath,
                                true);
                        _currentForm = CreateRunAnalysisForm(analyzedApplication);
                    }
                    break;

                default:
                    throw new Exception("cannot determine analysis type.");
            }

            // Showing the child with this form as owner makes it an owned form, so closing this
            // host in EndApplication also closes it.
            _currentForm.Show(this);
        }

        /// <summary>
        /// Settings are saved before closing, so recent-app changes made in
        /// RunningAnalysisForm_FormClosed persist; nulling _currentForm first stops the FormClosed
        /// handlers of owned forms from starting another step during Close.
        /// </summary>
        private void EndApplication() 
        {
            _settings.Save();
            _currentForm = null;
            Close();
        }

        /// <summary>
        /// Raised by Form1 when the user starts an analysis; the automated arguments are cleared
        /// first, so the run that follows is normally treated as a Normal one when the window
        /// closes.
        /// </summary>
        private void NormalForm_AnalysisStarted()
        {
            _arguments.ResetAutomatedArguments();

            // If the arguments still resolve to an automated or semi-automated type after the
            // first reset, they are reset once more.
            switch (DetermineAnalysisType(_arguments))
            {
                case AnalysisType.Automated:
                case AnalysisType.SemiAutomated:
                    _arguments.ResetAutomatedArguments();
                    break;
            }
            _currentForm = new RunningAnalysisForm(_depot, _arguments);
            _currentForm.FormClosed += RunningAnalysisForm_FormClosed;
            _currentForm.Show(this);
        }

        /// <summary>
        /// The null check covers the host's own shutdown; a wizard closed with anything other than
        /// OK ends the application, and OK starts the analysis of the application the wizard built.
        /// </summary>
        void NewAnalysisForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_currentForm == null)
            {
                return;
            }

            NewAnalisysWizard nwa = (NewAnalisysWizard)_currentForm;
            if (DialogResult.OK != nwa.DialogResult)
            {
                EndApplication();
            }
            else
            {
                _currentForm = CreateRunAnalysisForm(nwa.AnalyzedApplication);
                _currentForm.Show(this);
            }
        }

        /// <summary>
        /// Runs when an analysis window closes, whether the analysis finished or was aborted; it
        /// updates the recent apps and then picks the next step from the analysis type.
        /// </summary>
        void RunningAnalysisForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_currentForm == null)
            {
                return;
            }
            
            Document document = _depot.Document;

            // always save among recently used applications
            // even if the analysis was aborted

            if (!_settings.RecentApps.Contains(
                    document.RootApplication.PathToExecutable,
                    document.RootApplication.CommandLineArguments))
            {
                // An application not yet in the list is matched on executable path and
                // command-line arguments; a match is only moved to the most recent position.
                RecentApp newRootApp = new RecentApp();
                newRootApp.FullName = document.RootApplication.PathToExecutable;
                newRootApp.CommandLineArguments = document.RootApplication.CommandLineArguments;
                newRootApp.StartIn = document.RootApplication.WorkingDirectory;

                _settings.RecentApps.Add(newRootApp);
            }
            else
            {
                _settings.RecentApps.MakeRecent(
                 document.RootApplication.PathToExecutable,
                 document.RootApplication.CommandLineArguments);
            }

            Form1 form1;

            // Normal reopens the wizard at AfterAnalysisFinished; SemiAutomated writes the output
            // files first and then shows the wizard at WaitingBeforeFinish; Automated falls to
            // default, writes the files and exits without further UI.
            switch (DetermineAnalysisType(_arguments))
            {
                case AnalysisType.Normal:
                    form1 = new Form1(_depot, _settings, _arguments, Step.AfterAnalysisFinished);
                    form1.AnalysisStarted += NormalForm_AnalysisStarted;
                    form1.EndApplication += EndApplication;

                    _currentForm = form1;
                    
                    _currentForm.Show(this);
                    break;

                case AnalysisType.SemiAutomated:
                    CreateFlexDeliverables();

                    form1 = new Form1(_depot, _settings, _arguments, Step.WaitingBeforeFinish);
                    form1.AnalysisStarted += NormalForm_AnalysisStarted;
                    form1.EndApplication += EndApplication;

                    _currentForm = form1;

                    _currentForm.Show(this);
                    break;

                default:
                    CreateFlexDeliverables();
                    EndApplication();
                    break;
            }
        }

        /// <summary>
        /// Builds rule options from the saved settings and from facts recorded about the analysed
        /// root process, asks the document for a view built with those options, and writes the
        /// view's ini and meta lines to the configured file.
        /// </summary>
        private void CreateFlexDeliverables()
        {
            Document document = _depot.Document;
            List<string> iniTextLines = null;
            List<string> metaTextLines = null;
            ApplicationProfiler.Rules.Options options =
                Utility.ConstructFrom(_settings);

            // Unattended runs get a marker comment line in the generated output.
            if (document.ProfilingStatistics.WasAutomated)
            {
                options.Process.AdditionalText = "# The config file was generated in an unattended run.";
                options.Process.UnattendedRun = true;
            }
            options.Process.ProcessExitWarning = document.ProfilingStatistics.FinishedAsStr;

            options.Process.AnalyzedProcess = document.RootApplication.PathToExecutable;
            options.Process.AnalyzedProcessPid = document.RootApplication.Pid;

            // set some vars regarding AppV
            options.Process.IsAppVBootstrapProcess = document.RootApplication.IsAppV;
            options.Process.IsAppV5 = document.RootApplication.IsAppV_5;
            options.Process.IsSymantecPackage = document.RootApplication.IsSymantecPackage;
            // The GUID and name are copied only for version 5 packages; otherwise they stay at
            // whatever Utility.ConstructFrom set.
            if (options.Process.IsAppV5)
            {
                options.Process.AnalyzedProcessIsAppV5_GUID = document.RootApplication.AppV_5_GUID;
                options.Process.AnalyzedProcessIsAppV5_Name = document.RootApplication.AppV_5_Name;
            }

            View view = document.ConstructView(options);
            iniTextLines = view.FlexConfigFile_Ini;
            metaTextLines = view.FlexConfigFile_Meta;
           
            IniWriter iniWriter = new IniWriter(_arguments.FlexConfig);
            // A PreDef value, whatever it holds, switches to SaveWithZip; without one the plain
            // Save is used.
            if (_arguments.PreDef.HasValue)
            {
                iniWriter.SaveWithZip(document.RootApplication, iniTextLines, metaTextLines, _settings.SaveIcon);
            }
            else
            {
                iniWriter.Save(document.RootApplication, iniTextLines, metaTextLines, _settings.SaveIcon);
            }

            // The project is saved only when a SaveProject path was given; otherwise the analysis
            // document is not kept.
            if (!String.IsNullOrEmpty(_arguments.SaveProject))
            {
                _depot.Document.Save(_arguments.SaveProject);
            }
        }

        /// <summary>
        /// Checks run in order: an executable given together with selectEXE, or neither of them,
        /// gives Normal; otherwise a FlexConfig path gives SemiAutomated when ShowResult is
        /// non-zero and Automated when it is 0 or null; anything else is Normal. Example: ExePath
        /// "a.exe", selectEXE false, FlexConfig "x.ini", ShowResult null gives Automated.
        /// </summary>
        private static AnalysisType DetermineAnalysisType(Arguments args)
        {
            if (!String.IsNullOrEmpty(args.ExePath) && args.selectEXE == true)
            {
                // show normal wizard if a valid exe was preselected
                return AnalysisType.Normal;
            }
            if (String.IsNullOrEmpty(args.ExePath) && args.selectEXE != true)
            {
                return AnalysisType.Normal;
            }
            if (!String.IsNullOrEmpty(args.FlexConfig))//automated mode
            {
                if (args.ShowResult != null)
                {
                    if (args.ShowResult.Value != 0)
                    {
                        return AnalysisType.SemiAutomated;
                    }
                    // _arguments.ShowResult == 0
                }
                // _arguments.ShowResult == null
                return AnalysisType.Automated;
            }
            return AnalysisType.Normal;
        }

        /// <summary>
        /// The root application is stored in the shared document before the window is created, so
        /// RunningAnalysisForm finds it through the depot; the close handler hooked here continues
        /// the sequence.
        /// </summary>
        private Form CreateRunAnalysisForm(AnalyzedApplication rootApplication)
        {
            _depot.Document.RootApplication = rootApplication;

            RunningAnalysisForm runAnalysis = new RunningAnalysisForm(_depot, _arguments);
            runAnalysis.FormClosed += RunningAnalysisForm_FormClosed;

            return runAnalysis;
        }

        private void ManagerForm_Load(object sender, EventArgs e)
        {
            // Shrinks the host to nothing once it loads, so only the owned child forms appear.
            Size = new System.Drawing.Size(0, 0);
        }

        /// <summary>
        /// Moves focus to the child form once the hidden host is shown, so keyboard input goes to
        /// the visible window.
        /// </summary>
        private void ManagerForm_Shown(object sender, EventArgs e)
        {
            if (_currentForm != null)
            {
                _currentForm.Focus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the host; its label is never seen, because the constructor and the
        /// Load handler hide the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerForm));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "This form is not visible";
            // 
            // ManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(150, 55);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "ManagerForm";
            this.ShowInTaskbar = false;
            this.Text = "EvteTo Dynamic Environment Manager Application Profiler";
            this.Load += new System.EventHandler(this.ManagerForm_Load);
            this.Shown += new System.EventHandler(this.ManagerForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
