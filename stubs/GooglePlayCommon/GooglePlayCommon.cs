// Replacement for Google Play common plugin: the namespace the code imports (no type of it is used).
namespace Google.Play.Common { }
