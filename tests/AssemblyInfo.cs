using Xunit;

// The engine stand-in's world is global: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
