// Stands in for DOTween (DG.Tweening): src/ imports the namespace and calls none of its members, so only the entry class is here.
namespace DG.Tweening
{
    public static class DOTween { }
}
