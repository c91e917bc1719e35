// Stand-in for the engine's EventSystems namespace: scripts import it but use none of its members, so it holds one empty placeholder type.
namespace UnityEngine.EventSystems
{
	internal static class EventSystemsPlaceholder
	{
	}
}
