// Replacement for Master Audio (DarkTonic): the namespace the code imports (no type of it is used).
namespace DarkTonic.MasterAudio { }
