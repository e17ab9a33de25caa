using Xunit;

// libgdiplus under Mono is not safe for drawing from several threads at once: the tests run one
// class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
