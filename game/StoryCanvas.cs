using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The storyteller's canvas (CoreControllerData.StoryCanvasPrefab): it tells the story of a weather
/// harvester's weather over the game, which waits with touch off until the story is closed.
/// </summary>
public class StoryCanvas : MonoBehaviour
{
	[Serializable]
	public class Story
	{
		public WeatherManager.Condition condition;
		public string title;
		public string text;
	}

	/// <summary>
	/// The stories, one per weather; a weather with none gets its name and the default text.
	/// </summary>
	public List<Story> stories = new List<Story>();
	public string defaultText = string.Empty;

	public Text titleText;
	public Text bodyText;
	public Button closeButton;

	private PocoWeatherHarvester shownHarvester;

	void Awake()
	{
		if (closeButton)
		{
			closeButton.onClick.AddListener(Close);
		}
		// Hidden until a story is told.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the story of the harvester's weather; triggerMemory also records it as a memory the
	/// player has been told.
	/// </summary>
	public void Show(PocoWeatherHarvester wh, bool triggerMemory)
	{
		shownHarvester = wh;
		WeatherManager.Condition condition = wh.HarvestType;
		Story story = stories.Find(s => s.condition == condition);

		if (titleText)
		{
			titleText.text = story != null && story.title.HasValue() ? story.title : WeatherHelpers.GetWeatheryString(condition, true);
		}
		if (bodyText)
		{
			bodyText.text = story != null ? story.text : defaultText;
		}

		gameObject.SetActive(true);
		if (AudioManager.Instance())
		{
			AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
		}

		if (QuestManager.Instance() != null)
		{
			QuestManager.Instance().SomethingHappened(BrasarixEvent.OpenStoryteller, condition.ToString(), string.Empty, 1);
			if (triggerMemory)
			{
				QuestManager.Instance().SomethingHappened(BrasarixEvent.Memory, condition.ToString(), string.Empty, 1);
			}
		}
	}

	/// <summary>
	/// Hides the story and gives touch back to the game.
	/// </summary>
	public void Close()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		gameObject.SetActive(false);
		if (AudioManager.Instance())
		{
			AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
		}
		if (TouchHandler.Instance())
		{
			TouchHandler.Instance().SetEnableTouchHandler(true);
		}
		if (QuestManager.Instance() != null)
		{
			string descriptor = shownHarvester != null ? shownHarvester.HarvestType.ToString() : string.Empty;
			QuestManager.Instance().SomethingHappened(BrasarixEvent.CloseStoryPanel, descriptor, string.Empty, 1);
		}
		shownHarvester = null;
	}
}
