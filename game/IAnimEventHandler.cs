/// <summary>
/// Receives the animation events that AnimEventCallback forwards from an Animator's object; the
/// result tells whether the event was handled.
/// </summary>
public interface IAnimEventHandler
{
	bool eventHandler(string eventString);
}
