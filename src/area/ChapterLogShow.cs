/*
 * Shows one banner at a time and queues the rest in order. SetLabelShow and SetShow show at once
 * when nothing is on screen and queue otherwise, while SetLabelShowDelay always queues. Update
 * counts showLeft down and hides the label and icon when it runs out. It then counts down the
 * queue head's delay and shows that item. Once nothing is showing and the queue is empty, it
 * deactivates the whole object. Queuing reactivates the object so Update runs again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 屏幕中间的横幅：章节名、任务提示、“任务完成”、“新记录”等，显示一会儿后自己隐藏
/// </summary>
public class ChapterLogShow : MonoBehaviour
{
	public UILabel Label;          // 横幅文字
	public UISprite Icon;          // 横幅图片（complete / complete1 / NewRecord）
	public float ShowTime = 2f;    // 每条横幅显示的秒数

	private class LogItem
	{
		public string text;
		public string sprite;
		public float delay;
	}

	private Queue<LogItem> waitList = new Queue<LogItem>();
	private float showLeft;

	/// <summary>
	/// 显示一行文字；正在显示别的横幅时，排在它后面
	/// </summary>
	public void SetLabelShow(string text)
	{
		if (showLeft > 0)
		{
			// Queued with zero delay, so it shows on the frame after the current banner is hidden.
			Enqueue(text, null, 0f);
			return;
		}
		Show(text, null);
	}

	/// <summary>
	/// 排队显示：前面的横幅显示完，再等 delay 秒后显示
	/// </summary>
	public void SetLabelShowDelay(string text, float delay)
	{
		Enqueue(text, null, delay);
	}

	private void Enqueue(string text, string sprite, float delay)
	{
		LogItem item = new LogItem();
		item.text = text;
		item.sprite = sprite;
		item.delay = delay;
		waitList.Enqueue(item);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 显示一张横幅图片："complete"（任务完成）、"complete1"（挑战完成）、"NewRecord"（新记录）；正在显示别的横幅时，排在它后面
	/// </summary>
	public void SetShow(string id)
	{
		string text;
		switch (id)
		{
		case "complete":
			text = "任务完成！";
			break;
		case "complete1":
			text = "挑战完成！";
			break;
		case "NewRecord":
			text = "新记录！";
			break;
		default:
			text = string.Empty;
			break;
		}
		if (showLeft > 0)
		{
			Enqueue(text, id, 0f);
			return;
		}
		Show(text, id);
	}

	private void Show(string text, string sprite)
	{
		gameObject.SetActive(true);
		Label.text = text;
		Label.gameObject.SetActive(true);
		if (sprite != null)
		{
			Icon.spriteName = sprite;
			Icon.gameObject.SetActive(true);
		}
		else if (Icon.gameObject != gameObject)
		{
			Icon.gameObject.SetActive(false);
		}
		showLeft = ShowTime;
	}

	private void Hide()
	{
		showLeft = 0;
		// When Label or Icon sits on this very object, it is left active, because deactivating it
		// would stop Update and strand the queue.
		if (Label.gameObject != gameObject)
		{
			Label.gameObject.SetActive(false);
		}
		if (Icon.gameObject != gameObject)
		{
			Icon.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (showLeft > 0)
		{
			showLeft -= Time.deltaTime;
			if (showLeft <= 0)
			{
				Hide();
			}
			return;
		}
		if (waitList.Count > 0)
		{
			LogItem item = waitList.Peek();
			// The delay starts counting only after the previous banner hides. For example, delay 1
			// after a 2-second banner shows about 3 seconds after that banner began.
			item.delay -= Time.deltaTime;
			if (item.delay <= 0)
			{
				waitList.Dequeue();
				Show(item.text, item.sprite);
			}
			return;
		}
		gameObject.SetActive(false);
	}
}
