using Xunit;

// The engine stand-in is one static world, as Unity's is: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
