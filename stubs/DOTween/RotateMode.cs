// Replaces DOTween's RotateMode: how a rotation tween reaches its end.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd
    }
}
