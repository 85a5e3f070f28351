/*
 * Once Init runs, moves its object by a fixed (x, y) local offset every frame, and destroys it
 * after 1 second in JJCAmuseMode or 0.5 seconds otherwise.
 */
using UnityEngine;

public class PropsFlyScript : MonoBehaviour {

    private float x;
    private float y;

    private bool isInit;

    public void Init(float x ,float y) 
    {
        this.x = x;
        this.y = y;

        float Fdestroy = BattleMap.instance.gameType == GameType.JJCAmuseMode ? 1f : 0.5f;

        Destroy(this.gameObject, Fdestroy);

        isInit = true;
    }

    void Update()
    {
        if (isInit)
        {
            transform.localPosition += new Vector3(x, y, 0);
        }
    }
}
