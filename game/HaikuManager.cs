/*
 * Shows a randomly chosen haiku one line at a time in a UI text. The first instance persists
 * across scenes. Enable binds the text and starts the cycle. Update counts a timer down and calls
 * UpdateHaiku, which appends a line and rearms the timer.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class HaikuManager : MonoBehaviour
{
	/// <summary>
	/// Seconds between lines. HAIKU_TIME is the pause after the last line before a new haiku
	/// starts.
	/// </summary>
	private const float LINE_TIME = 0.5f;
	private const float HAIKU_TIME = 5.0f;
	public Text HaikuText;
	public Haikus haikus;
		
	int previousHaiku = -1;
	int currentHaiku;
	int currentHaikuLine;
	bool haikuEnabled;
	float fTimer = 1.0f;

	static HaikuManager instance;

   	public static HaikuManager Instance()
   	{
		return instance;
	}

	void Awake()
	{
   	 // The first instance is kept, and later copies destroy themselves.
   	 if (instance == null) 
   	 	{
   	 		Debug.Log ("#SINGLETON#Create HaikuManager");
       		instance = this;
       		DontDestroyOnLoad(gameObject);
    	} 
    	else 
    	{
       		Destroy (gameObject);
    	}
	}
		
	public void GenerateHaiku()
	{
		currentHaiku = UnityEngine.Random.Range(0, haikus.haikus.Count);
		
		// With a single haiku the reroll loop would never end. Example: with count 3 and previous
		// 1, it rerolls until it gets 0 or 2.
		if(haikus.haikus.Count > 1)
		{
			while(currentHaiku == previousHaiku)
			{
				currentHaiku = UnityEngine.Random.Range(0, haikus.haikus.Count);
			}
		}
		
		previousHaiku = currentHaiku;
		
		currentHaikuLine = 0;
		HaikuText.text = string.Empty;
		// A zero timer shows the first line on the next enabled Update.
		fTimer = 0.0f;
	}

	public string GenerateHaikuAsString () 
	{
		GenerateHaiku();

		return StringUtil.GetLocalizedString (haikus.haikus[currentHaiku].line[0]) + "\n" +
							StringUtil.GetLocalizedString (haikus.haikus[currentHaiku].line[1]) + "\n" +
							StringUtil.GetLocalizedString (haikus.haikus[currentHaiku].line[2]);
	}
	
	void Update () 
	{
		if (!haikuEnabled)
		{
			return;
		}
		
		fTimer -= Time.deltaTime;
		
		if(fTimer < 0.0f)
		{
			UpdateHaiku();
		}
	}


	public void Enable(Text text)
	{
		HaikuText = text;
		GenerateHaiku();
		haikuEnabled = true;
		// Overrides the zero set by GenerateHaiku, so the first line waits LINE_TIME.
		fTimer = LINE_TIME;
	}

	public void Disable()
	{
		haikuEnabled = false;
		fTimer = 0.0f;

		GenerateHaiku();
	}

	public void UpdateHaiku()
	{
		if (HaikuText == null) {
			Debug.LogError(__FUNCTION_.circle_A + " HaikuText is null, so we can't print anything, but we're enabled.");
			return;
		}
			
		// The post-haiku pause has ended, so it starts a new haiku. Its zero timer shows the first
		// line next frame.
		if(currentHaikuLine >= haikus.haikus[currentHaiku].line.Count)
		{
			GenerateHaiku();
			return;
		}
		
		string text = StringUtil.GetLocalizedString(haikus.haikus[currentHaiku].line[currentHaikuLine]);
		
		HaikuText.text += text + "\n";
		currentHaikuLine++;

		if(currentHaikuLine >= haikus.haikus[currentHaiku].line.Count)
		{
			fTimer = HAIKU_TIME;
		}
		else
		{
			fTimer = LINE_TIME;
		}
	}
}
