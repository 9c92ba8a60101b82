// The engine is one per process: tests run one at a time, each with a fresh Host.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
