using Xunit;

// The core's singletons are shared by all tests, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
