// Stand-in for DOTween (DG.Tweening), which is not served here: Npc.cs imports the namespace and
// calls nothing of it. Compiled into the game's assembly, where an empty namespace is seen.
namespace DG.Tweening
{
}
