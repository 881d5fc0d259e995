// The dialogs share one WinForms driver and one user.config (Settings.Default.Save): test classes run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
