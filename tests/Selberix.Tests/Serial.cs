using Xunit;

// WinForms on Mono: a modal loop (MessageBox.Show) on one thread disables every open form, also another test's.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
