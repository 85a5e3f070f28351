using UnityEngine;

/// <summary>
/// Holds the pause panel's close button and labels, which PauseScript captions and wires up.
/// </summary>
public class PauseValueScript : MonoBehaviour 
{

    public UIButton Close;
    public UILabel QQ;
    public UILabel LoadGame;
    public UILabel Activity;
    public UILabel OpenAudio;
    public UILabel CloseAudio;
    public UILabel Restart;

    public UILabel lbTitle;

}
