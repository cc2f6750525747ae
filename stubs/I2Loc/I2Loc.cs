// Replacement for I2 Localization: the namespace the code imports (no type of it is used).
namespace I2.Loc { }
