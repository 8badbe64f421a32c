/*
 * Acts as a hidden, borderless host window that reads the parsed arguments, picks the first
 * visible form, and then swaps forms as each one closes. _currentForm holds the one child form
 * shown at a time; the handlers replace it in turn: main form or wizard, then the running-analysis
 * form, then the main form again or writing the output and closing. Every child form shares one
 * Depot, whose Document is replaced when a project loads and whose RootApplication is set before
 * analysis. Settings are saved when the application ends, and the recent-apps list is updated
 * after each analysis.
 */
using System.ComponentModel;
using System.Drawing;
using ApplicationProfiler.Model;
using ApplicationProfiler.Rules;
using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ApplicationProfiler.Console
{
    public class ManagerForm : Form
    {
        #region Private Fields

        /// <summary>
        /// The child form currently shown; EndApplication sets it to null, which makes the
        /// FormClosed handlers return without acting.
        /// </summary>
        Form _currentForm;
        Model.Depot _depot = new Model.Depot();
        #endregion Private Fields

        #region Private Fields

        private ProfilingSettings _settings;
        private Arguments _arguments;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// DPIHelper.Configure runs before InitializeComponent and DPIHelper.Initialize after it;
        /// the borderless, taskbar-free settings below then override the designer's FixedDialog
        /// border.
        /// </summary>
        public ManagerForm(Arguments arguments, ProfilingSettings settings)
        {
            DPIHelper.Configure(this);

            InitializeComponent();

            DPIHelper.Initialize(this);

            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;

            // Starts with an empty document, so the Normal path still has one when no project is
            // given or loading it fails.
            _depot.Document = new Model.Document();
            _settings = settings;
            _arguments = arguments;

            AnalysisType anaylsisType = DetermineAnalysisType(_arguments);
            switch (anaylsisType)
            {
                case AnalysisType.Normal:
                    {
                        Step step = Step.PrepareForAnalysis;
                        // A project named on the command line is loaded and the main form opens at
                        // the finished step; if loading throws, the exception is swallowed and the
                        // empty document with the preparation step is kept.
                        if (!string.IsNullOrEmpty(arguments.LoadProject))
                        {
                            try {
                                var loadedDocument = Model.Document.Load(arguments.LoadProject);
                                _depot.Document = loadedDocument;
                                step = Step.AfterAnalysisFinished;
                            } catch { }
                        }

                        Form1 normalform = new Form1(_depot, _settings, _arguments, step);
                        normalform.AnalysisStarted += NormalForm_AnalysisStarted;
                        normalform.EndApplication += EndApplication;
                        _currentForm = normalform;
                    }
                    break;

                case AnalysisType.Automated:
                case AnalysisType.SemiAutomated:
                    // With selectEXE set, the user picks the executable in the wizard first;
                    // otherwise the application is built directly from ExePath, the concatenated
                    // parameters and StartInPath, and analysis starts at once.
                    if (_arguments.selectEXE.GetValueOrDefault())
                    {
                        NewAnalisysWizard newApplicationWizard = new NewAnalisysWizard(_settings.RecentApps);
                        newApplicationWizard.ShowInTaskbar = true;
                        newApplicationWizard.StartPosition = FormStartPosition.CenterScreen;
                        newApplicationWizard.FormClosed += NewAnalysisForm_FormClosed;
                        _currentForm = newApplicationWizard;
                    }
                    else
                    {
                        AnalyzedApplication analyzedApplication = AnalyzedApplication.Construct(_arguments.ExePath, _arguments.Parameters.ConcatenateParameters(), _arguments.StartInPath);
                        _currentForm = CreateRunAnalysisForm(analyzedApplication);
                    }
                    break;

                default:
                    throw new Exception("cannot determine analysis type.");
            }

            // The hidden host is passed as owner of each child form it shows.
            _currentForm.Show(this);
        }
        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Saves settings first, then clears _currentForm so any FormClosed handler that fires
        /// afterwards returns early, and closes the host, which ends the Application.Run loop it
        /// was started with.
        /// </summary>
        private void EndApplication()
        {
            _settings.Save();
            _currentForm = null;
            Close();
        }

        /// <summary>
        /// Clears the automated arguments before the run, so the type computed when the running
        /// form closes uses the reset values; RootApplication is not set here, so the running form
        /// uses whatever the shared document already holds.
        /// </summary>
        private void NormalForm_AnalysisStarted()
        {
            _arguments.ResetAutomatedArguments();

            AnalysisType anaylsisType = DetermineAnalysisType(_arguments);
            if (anaylsisType == AnalysisType.Automated ||
                anaylsisType == AnalysisType.SemiAutomated)
            {
                _arguments.ResetAutomatedArguments();
            }

            _currentForm = new RunningAnalysisForm(_depot, _arguments);
            _currentForm.FormClosed += RunningAnalysisForm_FormClosed;
            _currentForm.Show(this);
        }

        /// <summary>
        /// Runs when the wizard closes: any result other than OK ends the application, while OK
        /// starts analysing the application the wizard produced.
        /// </summary>
        private void NewAnalysisForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_currentForm == null)
            {
                return;
            }

            // The cast holds because this handler is attached only to the wizard, which is still
            // the current form when it closes.
            NewAnalisysWizard newApplicationForm = (NewAnalisysWizard)_currentForm;
            if(DialogResult.OK != newApplicationForm.DialogResult)
            {
                EndApplication();
                return;
            }

            _currentForm = CreateRunAnalysisForm(newApplicationForm.AnalyzedApplication);
            _currentForm.Show(this);
        }

        private void RunningAnalysisForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_currentForm == null)
            {
                return;
            }

            Model.Document document = _depot.Document;
            // Recent apps are keyed on executable path plus command-line arguments: an unseen pair
            // is added with its working directory, a known pair is moved to most recent.
            if (!_settings.RecentApps.Contains(document.RootApplication.PathToExecutable, document.RootApplication.CommandLineArguments))
            {
                Model.RecentApp recentApp = new Model.RecentApp();
                recentApp.FullName = document.RootApplication.PathToExecutable;
                recentApp.CommandLineArguments = document.RootApplication.CommandLineArguments;
                recentApp.StartIn = document.RootApplication.WorkingDirectory;
                _settings.RecentApps.Add(recentApp);
            }
            else
            {
                _settings.RecentApps.MakeRecent(document.RootApplication.PathToExecutable, document.RootApplication.CommandLineArguments);
            }

            // Normal returns to Form1 at the finished step. SemiAutomated writes the deliverables and
            // then shows Form1 at the semi-automated finished step. Automated writes them and exits.
            AnalysisType anaylsisType = DetermineAnalysisType(_arguments);
            switch (anaylsisType)
            {
                case AnalysisType.Normal:
                case AnalysisType.SemiAutomated:
                    if (anaylsisType == AnalysisType.SemiAutomated)
                    {
                        CreateFlexDeliverables();
                    }
                    // _arguments is not changed between the switch and here, so this second
                    // evaluation gives the same type as the case being handled.
                    Form1 form1 = new Form1(_depot, _settings, _arguments, DetermineAnalysisType(_arguments) == AnalysisType.SemiAutomated ? Step.AfterSemiAutomatedAnalysisFinished : Step.AfterAnalysisFinished);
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
        /// Builds Options from the settings, stamps them with facts about the profiled process,
        /// asks the document for a View built from those options, and writes the view's ini and
        /// meta lines to the path in _arguments.FlexConfig.
        /// </summary>
        private void CreateFlexDeliverables()
        {
            Model.Document document = _depot.Document;
            List<string> flexConfigFile = null;
            List<string> flexConfigFile_Meta = null;
            IniWriter flexIniWriter;
            Options options = _settings.ConstructFrom();

            if (document.ProfilingStatistics.WasAutomated)
            {
                // An automated run is marked in the options, and the extra text is carried into
                // the written config.
                options.Process.AdditionalText = "# The config file was generated in an unattended run.";
                options.Process.UnattendedRun = true;
            }
            options.Process.ProcessExitWarning = document.ProfilingStatistics.FinishedAsStr;
            options.Process.AnalyzedProcess = document.RootApplication.PathToExecutable;
            options.Process.AnalyzedProcessPid = document.RootApplication.Pid;
            options.Process.IsAppV5 = document.RootApplication.IsAppV_5;
            options.Process.IsSymantecPackage = document.RootApplication.IsSymantecPackage;
            // The package GUID and name are copied only when that flag is set; otherwise they are
            // left as the settings built them.
            if (options.Process.IsAppV5)
            {
                options.Process.AnalyzedProcessIsAppV5_GUID = document.RootApplication.AppV_5_GUID;
                options.Process.AnalyzedProcessIsAppV5_Name = document.RootApplication.AppV_5_Name;
            }

            Model.View view  = document.ConstructView(options);
            flexConfigFile = view.FlexConfigFile_Ini;
            flexConfigFile_Meta = view.FlexConfigFile_Meta;

            flexIniWriter = new IniWriter(_arguments.FlexConfig);
            // Only the presence of PreDef is tested, not its value: any value selects the zipped
            // output.
            if (_arguments.PreDef.HasValue)
            {
                flexIniWriter.SaveWithZip(document.RootApplication, flexConfigFile, flexConfigFile_Meta, _settings.SaveIcon);
            }
            else
            {
                flexIniWriter.Save(document.RootApplication, flexConfigFile, flexConfigFile_Meta, _settings.SaveIcon);
            }
            // The project file is written only when SaveProject is given, and only after the
            // config has been saved.
            if (!string.IsNullOrEmpty(_arguments.SaveProject))
            {
                _depot.Document.Save(_arguments.SaveProject);
            }
        }

        /// <summary>
        /// Gives Normal unless FlexConfig is set and exactly one of ExePath and selectEXE is given;
        /// in that case a missing or zero ShowResult gives Automated and any other value gives
        /// SemiAutomated. Example: ExePath empty, selectEXE true, FlexConfig set, ShowResult 1
        /// gives SemiAutomated, while the same arguments with ExePath set give Normal.
        /// </summary>
        private static AnalysisType DetermineAnalysisType(Arguments args)
        {
            if (!string.IsNullOrEmpty(args.ExePath))
            {
                if (args.selectEXE.GetValueOrDefault())
                {
                    return AnalysisType.Normal;
                }
                else
                {
                    if (!string.IsNullOrEmpty(args.FlexConfig))
                    {
                        if (args.ShowResult.HasValue)
                        {
                            if (args.ShowResult.Value == 0)
                            {
                                return AnalysisType.Automated;
                            }
                            else
                            {
                                return AnalysisType.SemiAutomated;
                            }
                        }
                        else
                        {
                            return AnalysisType.Automated;
                        }
                    }
                    else
                    {
                        return AnalysisType.Normal;
                    }
                }
            }
            else
            {
                if (args.selectEXE.GetValueOrDefault())
                {
                    if (!string.IsNullOrEmpty(args.FlexConfig))
                    {
                        if (args.ShowResult.HasValue)
                        {
                            if (args.ShowResult.Value == 0)
                            {
                                return AnalysisType.Automated;
                            }
                            else
                            {
                                return AnalysisType.SemiAutomated;
                            }
                        }
                        else
                        {
                            return AnalysisType.Automated;
                        }
                    }
                    else
                    {
                        return AnalysisType.Normal;
                    }
                }
                else
                {
                    return AnalysisType.Normal;
                }
            }
        }

        /// <summary>
        /// Sets the root application on the shared document before creating the form, so the
        /// running form analyses that application; the caller must still show the returned form.
        /// </summary>
        private Form CreateRunAnalysisForm(AnalyzedApplication rootApplication)
        {
            _depot.Document.RootApplication = rootApplication;
            RunningAnalysisForm runAnalysisForm = new RunningAnalysisForm(_depot, _arguments);
            runAnalysisForm.FormClosed += RunningAnalysisForm_FormClosed;
            return runAnalysisForm;
        }

        private void ManagerForm_Load(object sender, EventArgs e)
        {
            // A zero size, together with no border and no taskbar entry, keeps the host window out
            // of sight.
            this.Size = new Size(0, 0);
        }

        private void ManagerForm_Shown(object sender, EventArgs e)
        {
            // The host is invisible, so focus is handed to the child form once it is shown.
            if (_currentForm != null)
            {
                _currentForm.Focus();
            }
        }
        #endregion Private Methods


        #region Designer

        /// <summary>
        /// Normal leaves the results in the main form, Automated writes the output and exits,
        /// SemiAutomated writes the output and then shows the main form at its own finished step.
        /// </summary>
        enum AnalysisType
        {
            Normal,
            Automated,
            SemiAutomated
        }

        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ManagerForm";
            this.ShowInTaskbar = false;
            this.Text = "Renvivan Dynamic Environment Manager Application Profiler";
            this.Load += new System.EventHandler(this.ManagerForm_Load);
            this.Shown += new System.EventHandler(this.ManagerForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
