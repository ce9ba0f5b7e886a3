using Xunit;

// The CoDIA sequence runtime (stubs/CoDIA) is one per process, as in the product: test classes that
// start the DTM run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
