using Xunit;

// The parts' tests start servers, databases and listeners in one process: run them one class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
