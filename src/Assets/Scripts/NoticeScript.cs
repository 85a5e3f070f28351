/*
 * Singleton for the notice panel: Awake shows the panel and caches its NoticeValueScript, and the
 * close button hides it. The click handler is added in OnEnable and removed in OnDisable and
 * OnDestroy.
 */
using UnityEngine;

public class NoticeScript : MonoBehaviour 
{
    public static NoticeScript Instance;
	public GameObject NoticePanel;
	[HideInInspector]
	public NoticeValueScript m_value;

	void Awake()
	{
		Instance = this;
		// Cached here because Awake runs before OnEnable, which reads m_value.
		m_value = NoticePanel.GetComponent<NoticeValueScript>(); 
		NoticePanel.SetActive(true);
	}

	void OnEnable()
	{
		UIEventListener.Get(m_value.closeButton.gameObject).onClick += new UIEventListener.VoidDelegate(OnClose);
	}
	void OnDisable()
	{
		UIEventListener.Get(m_value.closeButton.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClose);
	}
	void OnDestroy()
	{
		UIEventListener.Get(m_value.closeButton.gameObject).onClick -= new UIEventListener.VoidDelegate(OnClose);
	}
	private void OnClose(GameObject go)
	{
		AudioManager.instance.PlayClick();
		NoticePanel.SetActive(false);
	}

}
