/*
 * Holds the inspector-assigned story overlay widgets that StoryScript fills at each dialogue step.
 */
using UnityEngine;

public class StoryValueScript : MonoBehaviour 
{
	public	UILabel		Dialogue;			//对话
	public  UISprite    player;
	public  UISprite    DialogueBgL;
	public  UILabel     LbDialoguL;
	public  UISprite    Npc;
	public  UISprite    DialogueBgR;
	public  UILabel     LbDialoguR;
}
