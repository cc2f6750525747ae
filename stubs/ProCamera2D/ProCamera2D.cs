// Replacement for ProCamera2D: the namespace the code imports (no type of it is used).
namespace Com.LuisPedroFonseca.ProCamera2D { }
