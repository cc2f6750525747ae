// Replacement for DOTween (DG.Tweening): the enums the callers pass (eases, loop, rotate and path modes).
namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, OutQuad, InOutQuad, OutCubic, InQuart, InBack, OutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D }
}

namespace DG.Tweening.Plugins.Options { }
