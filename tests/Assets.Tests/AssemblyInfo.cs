using Xunit;

// The puzzle engine keeps one shared random generator and the engine stand-in one player loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
