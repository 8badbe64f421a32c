/*
 * Launches the application described by the depot document, records its process activity through a
 * Session, and steps a state machine on each tick of pumpTimer. ReadyToRunProcess starts the
 * session and the process. WaitingForFirstProcessStart waits until the session lists more than one
 * entry. WaitingForAllProcessesFinish waits until that count drops back to one or less, and can
 * optionally close and then kill the main process and its children on timers. AllProcessExited
 * collects and parses the session logs into the document, and Closing stops the session and closes
 * the form. Any exception in a tick leads to ClosingWithError, which shows the message before
 * closing. The Stop button and the form's close both ask the user first, then jump to
 * AllProcessExited so the data gathered so far is still collected.
 */
namespace ApplicationProfiler.Console
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using ApplicationProfiler.Model;
    using Dorbefen.FlexProfiles.ManagementConsole.WinFormHelpers;

    public partial class RunningAnalysisForm : Form
    {
        // Simple state machine to perform profiling.
        private enum State { ReadyToRunProcess, WaitingForFirstProcessStart, WaitingForAllProcessesFinish, AllProcessExited, Closing, ClosingWithError, Closed }
        /// <summary>
        /// Window for the optional auto-close countdown. These initial values are replaced when the
        /// session first lists more than one entry and AutoCloseTimeout is set.
        /// </summary>
        private DateTime _autoCloseStartTime = DateTime.Now;
        private DateTime _autoCloseEndTime = DateTime.Now + TimeSpan.FromSeconds(30);
        private int _autoCloseLimit = 30;

        /// <summary>
        /// Retry window, of _killLimit seconds, for closing the main window. It is set when the
        /// auto-close countdown expires, and the main process is killed once it passes.
        /// </summary>
        private DateTime _killStartTime = DateTime.Now;
        private DateTime _killStopTime = DateTime.Now + TimeSpan.FromSeconds(30);

        /// <summary>
        /// Window, of _killLimit seconds, in which children get close requests before they are
        /// killed.
        /// </summary>
        private DateTime _killChildrenStartTime = DateTime.Now;
        private DateTime _killChildrenStopTime = DateTime.Now + TimeSpan.FromSeconds(30);

        /// <summary>
        /// Seconds allowed for both the main-process and child-process close windows. Taken from
        /// AutoCloseRetry when given, otherwise 30.
        /// </summary>
        private int _killLimit = 30;

        /// <summary>
        /// Sub-steps of WaitingForAllProcessesFinish. They advance from WaitingForAutoClose to
        /// AutoClosing, then ClosingChildProcesses, KillingChildProcesses and KilledProcess.
        /// NoAutoCloseNeeded just waits.
        /// </summary>
        private enum WaitingSubState { NoAutoCloseNeeded, WaitingForAutoClose, AutoClosing, KilledProcess, ClosingChildProcesses, KillingChildProcesses }
        private Depot _depot;
        private State _state;
        private Arguments _arguments;

        private WaitingSubState _subState;

        /// <summary>
        /// Number of non-first entries seen when children were first asked to close, and later when
        /// they were killed. Both stay 0 if the auto-close path never reaches those steps; they are
        /// copied into ProfilingStatistics.
        /// </summary>
        private int _subStateChildrenTotalCount = 0;
        private int _subStateChildrenKillCount = 0;
        /// <summary>
        /// Keeps its default unless the auto-close path sets it to ProcessClosedAutomatically, or
        /// to ProcessKilledAfterTimeout if the main process had to be killed.
        /// </summary>
        private ProfilingFinishedAs _mainProcessProfilingResult;

        /// <summary>
        /// Ticks allowed in WaitingForFirstProcessStart. Each tick can block for up to one second
        /// in WaitForExit, so this is roughly 30 seconds before the process is killed.
        /// </summary>
        private int _maxWaitAttempts = 30;
        private ApplicationProfiler.Data.Session _session;
        private Process _process;


        // Variables for running.
        private int _waitAttempt = 0;

        /// <summary>
        /// Message from the exception that moved the state to ClosingWithError; shown on the next
        /// tick.
        /// </summary>
        private string _errorMessage = "";

        // Prevent timer recursion.
        private bool _timerRecursionPrevention = false;

        /// <summary>
        /// Operating mode derived from the arguments by get_runType. It drives the text on the form
        /// and the WasAutomated statistic.
        /// </summary>
        private enum run_type
        {
            automated,
            semi_automated,
            manual
        }

        /// <summary>
        /// Process list built on each WaitingForAllProcessesFinish tick while entries remain. It is
        /// used by the lblNote tooltip and the stop prompt, and is empty until the first such tick.
        /// </summary>
        private string _toolTipText = "";

        public RunningAnalysisForm(Depot depot, Arguments arguments)
        {
            // The arguments are stored first, because get_runType reads them during Load.
            _arguments = arguments;
            var doc = depot.Document;
            // DPIHelper.Configure runs before the controls are created and DPIHelper.Initialize
            // runs after, so this order around InitializeComponent is kept.
            DPIHelper.Configure(this);
            InitializeComponent();
            DPIHelper.Initialize(this);
            // Doubling each ampersand makes the label show it literally instead of treating it as
            // a mnemonic marker.
            txtExeName.Text = doc.RootApplication.PathToExecutable.Replace("&", "&&");
            txtStartIn.Text = doc.RootApplication.WorkingDirectory.Replace("&", "&&");
            txtParameters.Text = doc.RootApplication.CommandLineArguments.Replace("&", "&&");
            // FlexConfig may be null, and calling Replace on it would throw, so the label is set
            // to empty instead.
            if (arguments.FlexConfig != null)
            {
                txtFlexConfig.Text = arguments.FlexConfig.Replace("&", "&&");
            }
            else
            {
                txtFlexConfig.Text = "";
            }

            _depot = depot;
            // The first timer tick will launch the process from this state.
            _state = State.ReadyToRunProcess;
        }

        private void RunningAnalysisForm_Load(object sender, EventArgs e)
        {
            _lblStatusText.Text = "";
            _lblOperationMode.Text = "";

            // Manual runs show the three instruction lines and hide the status labels. The
            // automated and semi-automated runs do the reverse and retitle the notes box.
            switch (get_runType())
            {
                case run_type.manual:
                    txtAdditionalInfoLine1.Text = "If you want to create predefined settings, configure the application exactly to your liking.";
                    txtAdditionalInfoLine2.Text = "Otherwise it is sufficient to just modify a few settings.";
                    txtAdditionalInfoLine3.Text = "After changing the configuration, exit the application.";
                    _lblStatusText.Hide();
                    _lblOperationMode.Hide();
                    break;

                default:
                    _groupBoxNotes.Text = "Unattended Mode";
                    txtAdditionalInfoLine1.Hide();
                    txtAdditionalInfoLine2.Hide();
                    txtAdditionalInfoLine3.Hide();
                    break;
            }

            // The timer is started only once the labels are set up, so the first tick cannot
            // overwrite texts that are not yet configured.
            pumpTimer.Start();
        }

        /// <summary>
        /// Returns manual when ExePath is set and selectEXE is true. Otherwise, when ExePath is set
        /// or selectEXE is true and FlexConfig is non-empty, a non-zero ShowResult gives
        /// semi_automated and a null or zero one gives automated. Any other case is manual. For
        /// example, ExePath "a.exe", selectEXE false, FlexConfig "x" and ShowResult 1 give
        /// semi_automated.
        /// </summary>
        private run_type get_runType()
        {
            if (!String.IsNullOrEmpty(_arguments.ExePath))
            {
                if (_arguments.selectEXE == true)
                {
                    return run_type.manual;
                }
            }

            if (!String.IsNullOrEmpty(_arguments.ExePath) || _arguments.selectEXE == true)
            {
                if (!String.IsNullOrEmpty(_arguments.FlexConfig))
                {
                    if (_arguments.ShowResult.HasValue)
                    {
                        if (_arguments.ShowResult.Value != 0)
                        {
                            return run_type.semi_automated;
                        }
                    }
                    return run_type.automated;
                }
            }
            return run_type.manual;
        }

        /// <summary>
        /// Maps the run type to the wording shown in the operation-mode label; an unmatched value
        /// falls back to "interactive".
        /// </summary>
        private string get_runTypeStr()
        {
            switch (get_runType())
            {
                case run_type.manual:
                    return "interactive";
                case run_type.semi_automated:
                    return "semi-unattended";
                case run_type.automated:
                    return "fully unattended";
                default:
                    return "interactive";
            }
        }

        /// <summary>
        /// Runs on each pumpTimer tick, which is every 200 ms. Each call performs at most one
        /// state's work and then returns, so long operations are spread across ticks.
        /// </summary>
        private void pumpTimer_Tick(object sender, EventArgs e)
        {
            // Prevent Timer Recursion
            // http://support.microsoft.com/default.aspx/kb/815201
            if (_timerRecursionPrevention)
            {
                // A modal MessageBox or a blocking call inside a tick can let the timer fire
                // again; such nested ticks return here without doing anything.
                return;
            }
            try
            {
                // Cache doc.
                var doc = _depot.Document;

                // The flag is set inside the try block so that the finally block always clears it,
                // even when a state throws.
                _timerRecursionPrevention = true;

                switch (_state)
                {
                    case State.ReadyToRunProcess:

                        _lblOperationMode.Text = $"Performing {get_runTypeStr()} profiling.";
                        _lblStatusText.Text = "Ready to run process";

                        // The session is started before the process, so it is already running when
                        // the process launches.
                        _session = new ApplicationProfiler.Data.Session();
                        _session.Start();

                        // Start the process
                        var psi = new ProcessStartInfo();
                        psi.FileName = doc.RootApplication.PathToExecutable;
                        psi.Arguments = doc.RootApplication.CommandLineArguments;
                        psi.WorkingDirectory = doc.RootApplication.WorkingDirectory;
                        _process = Process.Start(psi);
                        // Records the launched process id on the root application in the document.
                        doc.RootApplication.Pid = _process.Id;
                        _waitAttempt = 0;

                        _state = State.WaitingForFirstProcessStart;
                        break;

                    case State.WaitingForFirstProcessStart:
                        _lblStatusText.Text = "Waiting for first process start";
                        // More than one session entry is treated as the launched activity being
                        // visible to the session. Until then the code checks whether the process
                        // has already exited.
                        if (_session.GetSessionInfo().Count > 1)
                        {
                            _lblStatusText.Text = "Waiting for all processes to finish...";
                            _state = State.WaitingForAllProcessesFinish;
                            if (_arguments.AutoCloseTimeout.HasValue)
                            {
                                // The form is kept on top during the auto-close countdown so the
                                // countdown stays visible. For example, AutoCloseTimeout 60 makes
                                // the end time now plus 60 seconds.
                                this.TopMost = true;
                                _subState = WaitingSubState.WaitingForAutoClose;
                                _autoCloseLimit = _arguments.AutoCloseTimeout.Value;
                                _autoCloseStartTime = DateTime.Now;
                                _autoCloseEndTime = _autoCloseStartTime + TimeSpan.FromSeconds(_autoCloseLimit);
                            }
                            else
                            {
                                _subState = WaitingSubState.NoAutoCloseNeeded;
                            }
                        }
                        // return the Exited state if the process exited already.
                        // Waits a seconds, returns false if the process is not
                        // existing yet or still running.
                        else if (_process.WaitForExit(1000))
                        {
                            _lblStatusText.Text = "All processes exited.";
                            _state = State.AllProcessExited;
                        }
                        else
                        {
                            // After _maxWaitAttempts ticks with no session activity, the process
                            // is killed and collection proceeds with whatever was recorded.
                            if (++_waitAttempt >= _maxWaitAttempts)
                            {
                                _process.Kill();
                                _state = State.AllProcessExited;
                            }
                            else
                            {
                                _lblStatusText.Text = "Waiting for process start (attempt " + _waitAttempt + " of " + _maxWaitAttempts + ").";
                            }
                        }
                        break;

                    case State.WaitingForAllProcessesFinish:
                        {
                            _lblStatusText.Text = "Waiting for all process finish...";
                            var processList = _session.GetSessionInfo();
                            // One or fewer entries means the run is finished, whatever the
                            // sub-state. The switch below takes no action in any case.
                            if (processList.Count <= 1)
                            {
                                // Process finished.
                                _lblStatusText.Text = "All processes finished.";
                                _state = State.AllProcessExited;
                                switch (_subState)
                                {
                                    case WaitingSubState.NoAutoCloseNeeded:
                                        break;

                                    case WaitingSubState.WaitingForAutoClose:
                                        break;

                                    case WaitingSubState.AutoClosing:
                                        break;

                                    case WaitingSubState.KilledProcess:
                                        break;

                                    case WaitingSubState.ClosingChildProcesses:
                                        break;

                                    case WaitingSubState.KillingChildProcesses:
                                        break;

                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // All processes not finished. Check countdowns...

                                _toolTipText = "";
                                // The root entry is prefixed "+" and every other entry "-", one
                                // line each, e.g. "+ 1234 C:\app.exe".
                                foreach (var proc in processList)
                                    _toolTipText += $"{(proc.IsRoot ? "+" : "-")} {proc.ProcessId} {proc.ProcessPath}\r\n";

                                switch (_subState)
                                {
                                    case WaitingSubState.NoAutoCloseNeeded:
                                        break;

                                    case WaitingSubState.WaitingForAutoClose:
                                        // The cast truncates, so 12.7 seconds remaining shows as
                                        // 12.
                                        _lblStatusText.Text = $"Closing main process in {(int)(_autoCloseEndTime - DateTime.Now).TotalSeconds} seconds.";
                                        if (DateTime.Now > _autoCloseEndTime)
                                        {
                                            // If the process waiting window does not want to close, close main window (non interactive).
                                            _process.CloseMainWindow();
                                            if (_arguments.AutoCloseRetry.HasValue)
                                            {
                                                _killLimit = _arguments.AutoCloseRetry.Value;
                                            }
                                            else
                                            {
                                                _killLimit = 30;
                                            }
                                            _killStartTime = DateTime.Now;
                                            _killStopTime = _killStartTime + TimeSpan.FromSeconds(_killLimit);
                                            _subState = WaitingSubState.AutoClosing;
                                            _mainProcessProfilingResult = ProfilingFinishedAs.ProcessClosedAutomatically;
                                        }
                                        break;

                                    case WaitingSubState.AutoClosing:
                                        // Once the main process has exited, any children still
                                        // listed are handled next.
                                        if (_process.HasExited)
                                        {
                                            _subState = WaitingSubState.ClosingChildProcesses;
                                        }
                                        else
                                        {
                                            // The "attempt" numbers are elapsed and total seconds,
                                            // not counts of requests. For example, with _killLimit
                                            // 30 and 12 seconds gone, the label reads "attempt 12
                                            // of 30".
                                            int totalSeconds = (int)(_killStopTime - _killStartTime).TotalSeconds;
                                            int currentSeconds = (int)(DateTime.Now - _killStartTime).TotalSeconds;
                                            _lblStatusText.Text = $"Retrying to close main process (attempt {currentSeconds} of {totalSeconds}).";
                                            if (DateTime.Now > _killStopTime)
                                            {
                                                // The process is checked again here because it can
                                                // exit between the two checks. The catch blocks
                                                // absorb a process that disappears during Kill,
                                                // which would otherwise send the form to
                                                // ClosingWithError.
                                                if (!_process.HasExited)
                                                {
                                                    _mainProcessProfilingResult = ProfilingFinishedAs.ProcessKilledAfterTimeout;
                                                    try
                                                    {
                                                        _process.Kill();
                                                    }
                                                    catch (InvalidOperationException)
                                                    {
                                                        // Fallthrough intended if process is already closed.
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // Fallthrough intended.
                                                    }
                                                }
                                                _subState = WaitingSubState.ClosingChildProcesses;
                                            }
                                            else
                                            {
                                                // Refresh discards the cached process information,
                                                // so that CloseMainWindow uses the current main
                                                // window handle.
                                                _process.Refresh();
                                                _process.CloseMainWindow();
                                            }
                                        }
                                        break;

                                    case WaitingSubState.ClosingChildProcesses:
                                        {
                                            var procs = _session.GetSessionInfo();
                                            if (procs.Count > 1)
                                            {
                                                // Count minus one is recorded as the child total.
                                                // For example, four entries give 3.
                                                _subStateChildrenTotalCount = procs.Count - 1;
                                                foreach (var proc in procs)
                                                {
                                                    // Entries whose path ends with
                                                    // ApplicationProfiler.exe, compared without case,
                                                    // are skipped here and in the loops below, so those
                                                    // processes are never sent a close request or
                                                    // killed.
                                                    if (!proc.ProcessPath.EndsWith("ApplicationProfiler.exe", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        try
                                                        {
                                                            // GetProcessById throws if the process has already
                                                            // gone. The empty catch lets the loop continue to
                                                            // the remaining entries.
                                                            var childProc = Process.GetProcessById(proc.ProcessId);
                                                            childProc.CloseMainWindow();
                                                        }
                                                        catch
                                                        {
                                                            // Fallthrough intended.
                                                        }
                                                    }
                                                }
                                                // Starts the child close window, using the same
                                                // _killLimit as the main process.
                                                _killChildrenStartTime = DateTime.Now;
                                                _killChildrenStopTime = DateTime.Now + TimeSpan.FromSeconds(_killLimit);
                                                _subState = WaitingSubState.KillingChildProcesses;
                                            }
                                            else
                                            {
                                                // All children already closed.
                                                _subState = WaitingSubState.KilledProcess;
                                            }
                                            break;
                                        }

                                    case WaitingSubState.KillingChildProcesses:
                                        {
                                            var procs = _session.GetSessionInfo();
                                            if (procs.Count > 1)
                                            {
                                                int totalSeconds = (int)(_killChildrenStopTime - _killChildrenStartTime).TotalSeconds;
                                                int currentSeconds = (int)(DateTime.Now - _killChildrenStartTime).TotalSeconds;
                                                _lblStatusText.Text = $"Trying to close child processes (attempt {currentSeconds} of {totalSeconds}).";
                                                // Once the window has passed, every remaining child
                                                // is killed and the entry count at that moment,
                                                // minus one, is recorded as terminated. Until then,
                                                // close requests are repeated on every tick.
                                                if (DateTime.Now > _killChildrenStopTime)
                                                {
                                                    _subStateChildrenKillCount = procs.Count - 1;
                                                    foreach (var proc in procs)
                                                    {
                                                        if (!proc.ProcessPath.EndsWith("ApplicationProfiler.exe", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                var childProc = Process.GetProcessById(proc.ProcessId);
                                                                childProc.Kill();
                                                            }
                                                            catch
                                                            {
                                                                // Fallthrough intended.
                                                            }
                                                        }
                                                    }
                                                    _subState = WaitingSubState.KilledProcess;
                                                }
                                                else
                                                {
                                                    foreach (var proc in procs)
                                                    {
                                                        if (!proc.ProcessPath.EndsWith("ApplicationProfiler.exe", StringComparison.OrdinalIgnoreCase))
                                                        {
                                                            try
                                                            {
                                                                var childProc = Process.GetProcessById(proc.ProcessId);
                                                                childProc.CloseMainWindow();
                                                            }
                                                            catch
                                                            {
                                                                // Fallthrough intended.
                                                            }
                                                        }
                                                    }
                                                    _subState = WaitingSubState.KillingChildProcesses;
                                                }
                                            }
                                            else
                                            {
                                                // All children already closed.
                                                _subState = WaitingSubState.KilledProcess;
                                            }

                                            break;
                                        }

                                    case WaitingSubState.KilledProcess:
                                        {
                                            var procs = _session.GetSessionInfo();
                                            // Kills any entries still listed, then purges the
                                            // session. The sub-state stays KilledProcess, so this
                                            // repeats on every tick until the count drops to one
                                            // or less and the state moves on.
                                            if (procs.Count > 1)
                                            {
                                                foreach (var proc in procs)
                                                {
                                                    if (!proc.ProcessPath.EndsWith("ApplicationProfiler.exe", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        try
                                                        {
                                                            var childProc = Process.GetProcessById(proc.ProcessId);
                                                            childProc.Kill();
                                                        }
                                                        catch
                                                        {
                                                            // Fallthrough intended.
                                                        }
                                                    }
                                                }
                                            }
                                            _session.Purge();
                                            break;
                                        }

                                    default:
                                        break;
                                }
                            }
                        }
                        break;

                    case State.AllProcessExited:
                        // Start to collect all data.
                        var collector = new ApplicationProfiler.Data.Collector();
                        // Collect is given the session's temporary log folder and returns the
                        // directory that Results.Parse reads. Both steps run in a single tick.
                        var etlDir = collector.Collect(_session.SessionLocations.TemporaryFolderToStoreSessionLogs);

                        // Parse ETL_X normalization of data.
                        doc.ProfilingResults = ApplicationProfiler.Model.Results.Parse(etlDir);

                        // Store results info.
                        doc.ProfilingStatistics.MainProcessFinishedAs = _mainProcessProfilingResult;
                        // These counts stay 0 unless the auto-close path reached the child-closing
                        // steps.
                        doc.ProfilingStatistics.TotalChildren = _subStateChildrenTotalCount;
                        doc.ProfilingStatistics.TerminatedChildren = _subStateChildrenKillCount;
                        // Semi-automated runs count as automated here as well.
                        doc.ProfilingStatistics.WasAutomated = (get_runType() != run_type.manual);

                        _state = State.Closing;
                        break;

                    case State.ClosingWithError:
                        // The dialog is modal; ticks that fire while it is open return early
                        // because of the recursion flag.
                        MessageBox.Show(this, _errorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        _state = State.Closing;
                        break;

                    case State.Closing:
                        // Stop low level logging.
                        pumpTimer.Stop();
                        _session.Stop();
                        // The state is set to Closed before Close() so that FormClosing lets the
                        // form close without prompting.
                        _state = State.Closed;
                        this.Close();
                        break;

                    case State.Closed:
                        // Do nothing in closed state.
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a state ends the run; the next tick shows the message and
                // then closes.
                _state = State.ClosingWithError;
                _errorMessage = ex.Message;
            }
            finally
            {
                _timerRecursionPrevention = false;
            }
        }
        private void lblNote_MouseEnter(object sender, EventArgs e)
        {
            // Nothing is shown until the first list of remaining processes has been built; after
            // that, the most recent list is shown.
            if (_toolTipText.Length > 0)
            {
                toolTip.SetToolTip(lblNote, "Analyzing processes:\r\n" + _toolTipText);
            }
        }

        private void lblNote_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Hide(lblNote);
        }

        private bool NeedToInterrupt()
        {
            string msg = $"The following monitored processes are still running:\r\n{(_toolTipText.Length > 0 ? _toolTipText : "<none>")}\r\nStop the session anyway (the processes will remain running but some entries may possibly be missing from the generated Flex Config file)?";

            if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(this, msg, "Analysis session is running", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The Stop button goes through the same prompt and state change as closing the form.
            // The FormClosingEventArgs are created here, so setting Cancel on them has no effect.
            RunningAnalysisForm_FormClosing(sender, new System.Windows.Forms.FormClosingEventArgs(CloseReason.UserClosing, false));
        }

        private void RunningAnalysisForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            switch (_state)
            {
                // In these states there is nothing to interrupt, so the close goes ahead without a
                // prompt.
                case State.ReadyToRunProcess:
                case State.AllProcessExited:
                case State.Closed:
                    return; // No prompt.

                default:
                    if (!NeedToInterrupt())
                    {
                        // Declining the prompt cancels the close and leaves the state unchanged.
                        e.Cancel = true;
                    }
                    else
                    {
                        // Closing and ClosingWithError are not sent back to collection. Any other
                        // state jumps to AllProcessExited, so the data gathered so far is
                        // collected without waiting for the processes.
                        if (_state != State.AllProcessExited && _state != State.Closing && _state != State.ClosingWithError && _state != State.Closed)
                        {
                            _state = State.AllProcessExited;
                        }
                    }
                    return;
            }
        }
    }
}
