// Stand-in for the GameSparks SDK's timer interface, the base of the game's IControlledTimer.
// Nothing in the game calls a member of it, so it declares none.
namespace GameSparks.Platforms
{
	public interface IGameSparksTimer
	{
	}
}
