using Xunit;

// The tests share the XMLDB folder beside the test assembly.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
