// Replacement for Lion Studios analytics: the namespace the code imports (no type of it is used).
namespace LionStudios.Suite.Analytics { }
