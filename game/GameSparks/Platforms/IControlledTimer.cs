/*
 * Timer contract that is advanced by an explicit tick count passed to Update.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
