// Stand-in for UnityEngine.UI.InputField: the game only finds one and hides it, so it adds nothing
// to Selectable. There is no keyboard.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
	}
}
