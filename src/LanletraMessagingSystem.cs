using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message panels and OK / cross dialogs, found by name among this object's children. Each panel
/// has "Message" and optionally "Title" texts, and a dialog "OK" and / or "Cross" buttons.
/// </summary>
public class LanletraMessagingSystem : MonoBehaviour
{
	public static LanletraMessagingSystem instance;

	private static readonly string[] panelNames =
	{
		"Panel_Ok_Cross", "EdgeMessageCenter", "EdgeMessageCenterFlag", "EdgeMessageCenterGoal",
		"EdgeMessageTutorial", "EdgeMessageBottom", "EdgeMessageTopRed", "OnScreenMessageCenter",
		"OnScreenMessageCenterGreen", "OnScreenMessageCenterRed"
	};

	private class MessagePanel
	{
		public GameObject panel;
		public Text title;
		public Text message;
		public float timeLeft;
		public Action<bool> callback;
	}

	private Dictionary<string, MessagePanel> panels = new Dictionary<string, MessagePanel>();

	void Awake()
	{
		instance = this;
		foreach (string panelName in panelNames)
		{
			Transform found = transform.Find(panelName);
			if (found == null)
			{
				continue;
			}
			MessagePanel entry = new MessagePanel();
			entry.panel = found.gameObject;
			entry.title = childComponent<Text>(found, "Title");
			entry.message = childComponent<Text>(found, "Message");
			Button ok = childComponent<Button>(found, "OK");
			if (ok != null)
			{
				ok.onClick.AddListener(() => close(entry, true));
			}
			Button cross = childComponent<Button>(found, "Cross");
			if (cross != null)
			{
				cross.onClick.AddListener(() => close(entry, false));
			}
			panels[panelName] = entry;
		}
	}

	static T childComponent<T>(Transform parent, string childName) where T : Component
	{
		Transform child = parent.Find(childName);
		return child == null ? null : child.GetComponent<T>();
	}

	/// <summary>
	/// Shows the panel with its title (kept when null) and message. A time above 0 hides it after
	/// that many seconds and then calls onYesoOrNo(true), as OK does. data, order and flag are not
	/// used by these panels; animationType shows them at once whatever its value.
	/// </summary>
	public void showPanel(string panelName, object data = null, string title = null, string Message = null, float time = -1, ShowAnimationType animationType = ShowAnimationType.none, Action<bool> onYesoOrNo = null, int order = 0, bool flag = false)
	{
		show(panelName, title, Message, time, onYesoOrNo);
	}

	/// <summary>
	/// As showPanel, but a missing panel still calls back, as OK would.
	/// </summary>
	public void showPanelWithFallBack(string panelName, object data, string title, string Message, float time, ShowAnimationType animationType, Action<bool> onYesoOrNo)
	{
		if (!show(panelName, title, Message, time, onYesoOrNo) && onYesoOrNo != null)
		{
			onYesoOrNo(true);
		}
	}

	/// <summary>
	/// Hides every panel without calling back.
	/// </summary>
	public void forceHideAllPanels()
	{
		foreach (MessagePanel entry in panels.Values)
		{
			entry.panel.SetActive(false);
			entry.timeLeft = 0;
			entry.callback = null;
		}
	}

	bool show(string panelName, string title, string message, float time, Action<bool> callback)
	{
		Debug.Log("[" + panelName + "] " + title + ": " + message);
		MessagePanel entry;
		if (!panels.TryGetValue(panelName, out entry))
		{
			Debug.LogWarning("Message panel not found: " + panelName);
			return false;
		}
		if (title != null && entry.title != null)
		{
			entry.title.text = title;
		}
		if (entry.message != null)
		{
			entry.message.text = message;
		}
		entry.timeLeft = time;
		entry.callback = callback;
		entry.panel.SetActive(true);
		return true;
	}

	// The callback is taken off before it runs, so it may show the same panel again.
	void close(MessagePanel entry, bool result)
	{
		entry.panel.SetActive(false);
		entry.timeLeft = 0;
		Action<bool> callback = entry.callback;
		entry.callback = null;
		if (callback != null)
		{
			callback(result);
		}
	}

	// Unscaled time: the race shows timed panels while it holds Time.timeScale near 0, and their
	// callbacks are what set it back to 1.
	void Update()
	{
		foreach (MessagePanel entry in panels.Values)
		{
			if (entry.timeLeft > 0 && entry.panel.activeSelf)
			{
				entry.timeLeft -= Time.unscaledDeltaTime;
				if (entry.timeLeft <= 0)
				{
					close(entry, true);
				}
			}
		}
	}
}
