// Stand-in for prime31's TouchKit: the list of gesture recognizers, fed every frame with the
// touches of UnityEngine.Input by a hidden "TouchKit" object that the first added recognizer
// creates. Compiled into the game assembly (game/Game.csproj), not into Stubs, because the
// recognizers keep their state in the TKGestureRecognizerState that the game's own TKEnums.cs
// declares (TouchKit's own enum file, kept in the tree).
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
	static TouchKit instance;

	readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();

	static TouchKit Instance
	{
		get
		{
			// A new scene (or the engine's reset) destroys the object, and its recognizers with it.
			if (instance == null)
			{
				var go = new GameObject("TouchKit");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<TouchKit>();
			}
			return instance;
		}
	}

	public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer)
	{
		Instance.recognizers.Add(recognizer);
	}

	public static void removeAllGestureRecognizers()
	{
		if (instance != null) instance.recognizers.Clear();
	}

	// Every recognizer sees every touch, so several gestures can be recognised from the same
	// fingers at once (a long press and a pan, a pinch and a rotation).
	void Update()
	{
		var touches = Input.touches;
		foreach (var recognizer in recognizers.ToArray())
			if (recognizers.Contains(recognizer)) recognizer.Process(touches);
	}
}
