// Replacement for PoolManager (PathologicalGames): the namespace the code imports (no type of it is used).
namespace PathologicalGames { }
