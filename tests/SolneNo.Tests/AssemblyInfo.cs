// Windows Forms under Mono and libgdiplus are not safe to drive from parallel test threads.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
