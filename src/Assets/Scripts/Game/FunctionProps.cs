/*
 * Runs a pickup that becomes visible once Para1 seconds have passed and puts one of the item named
 * by Value into the bag when the hero touches it. SetData must run before the first Update,
 * because Update reads props.
 */
using UnityEngine;

public class FunctionProps : MonoBehaviour 
{
    private Props props;
    public UISprite sprite;

	public void SetData(Props props)
	{
		this.props = props;
		sprite = gameObject.GetComponent<UISprite>();
		sprite.spriteName = props.Icon.ToString ();
	}
    private float tempCD = 0f;
    void Update()
    {
        if(tempCD < props.Para1)
        {
            tempCD += Time.deltaTime;
        }else{
            if(!sprite.enabled)
            {
                sprite.enabled = true;
            }
        }
    }
    void OnTriggerEnter(Collider collider)
	{
        if(tempCD < props.Para1)
        {
            return;
        }
		if (collider.gameObject.tag.Equals ("Hero")) 
		{
            // The cooldown restarts on any hero touch, even when the bag is full, so a refused
            // pickup can't be retried until Para1 seconds pass.
            tempCD = 0;
            if(GameDataScript.BagPropsAdd(props.Value, 1))
            {
                AudioManager.instance.PlayPickUpVoise();
                GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject, BattleMap.instance.tipsPrefab);
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<ShowTips>().SetData(props.Name);
                sprite.enabled = false;
            }else{
                GameObject go = NGUITools.AddChild(gameObject.transform.parent.gameObject, BattleMap.instance.tipsPrefab);
                go.transform.localPosition = Vector3.zero;
                go.AddComponent<ShowTips>().SetData("道具栏空间不足!");
            }
		}
	}
}
