/*
 * Floating tip label. SetData fills the child UILabel with text and optionally a font size and hex
 * colour, then Update moves the object up 0.5 units per second and destroys it once about one
 * second has passed.
 */
using UnityEngine;

public class ShowTips : MonoBehaviour {
	private UILabel showText;
	private float showTime = 0;
	// Use this for initialization
	void Start () {
	
	}

	public void SetData(string str) {
		showText = gameObject.GetComponentInChildren<UILabel>();
		showText.text = str;
	}

	public void SetData(string str,int size,string color) {
		showText = gameObject.GetComponentInChildren<UILabel>();
		showText.text = str;
		showText.fontSize = size;
		Color col;
		Color.TryParseHexString(color,out col);
		showText.color = col;
	}
	// Update is called once per frame
	void Update () {
		if(showTime <= 1) {
			transform.Translate(0,Time.deltaTime*0.5f,0);
			showTime += Time.deltaTime;
		} else {			
			Destroy(gameObject);
			return;
		}
	}
}
