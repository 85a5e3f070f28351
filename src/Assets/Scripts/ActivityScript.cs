/*
 * Shows and hides the activity-exchange panel. Awake registers the singleton, hides the panel,
 * caches its ActivityValueScript and sets the title. The close button's click is hooked on enable
 * and unhooked on disable or destroy. A click plays the click sound and hides the panel.
 */
using UnityEngine;

/// <summary>
/// 暂停菜单里的“活动兑换”面板，关闭按钮关上它
/// </summary>
public class ActivityScript : MonoBehaviour
{
    public static ActivityScript Instance;
    public GameObject UIActivity;
    [HideInInspector]
    public ActivityValueScript m_value;

    void Awake()
    {
        Instance = this;
        UIActivity.SetActive(false);
        m_value = UIActivity.GetComponent<ActivityValueScript>();
        m_value.lbTitle.text = "活动兑换";
    }

    void OnEnable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick += OnClickClose;
    }

    void OnDisable()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
    }

    void OnDestroy()
    {
        UIEventListener.Get(m_value.Close.gameObject).onClick -= OnClickClose;
    }

    void OnClickClose(GameObject go)
    {
        AudioManager.instance.PlayClick();
        HidePanel();
    }

    public void ShowPanel()
    {
        UIActivity.SetActive(true);
    }

    public void HidePanel()
    {
        UIActivity.SetActive(false);
    }
}
