global using Xunit;

// The app tests each start a server and the app: one at a time keeps them within the machine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
