using Xunit;

// Windows Forms under Mono and libgdiplus are not thread-safe: test classes that open windows
// corrupt each other's state when they run in parallel, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
