/*
 * Holds the label that shows a task's description text.
 */
using UnityEngine;

public class TaskValueScript : MonoBehaviour {
	public UILabel TaskDec;	
}
