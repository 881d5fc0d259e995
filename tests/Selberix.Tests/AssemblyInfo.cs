using Xunit;

// WinForms and GDI+ under Mono, the add-in's user settings and the current directory are shared by the whole process:
// the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
