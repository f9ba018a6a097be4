// The scripts keep their state in statics and one native connection: tests run one at a time.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]
