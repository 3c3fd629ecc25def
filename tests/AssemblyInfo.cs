using Xunit;

// The engine stand-in, PlayerPrefs and the game's singletons are process-wide, as in one Unity player.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
