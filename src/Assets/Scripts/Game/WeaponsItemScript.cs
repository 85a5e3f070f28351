/*
 * Runs a hazard that calls the hero's Status.DieFuchtion on contact while it is hurting. SetData
 * stores the config row, and Init picks the behaviour from SubType. SubType 2 is always hurting,
 * while 1 and 3 load an effect prefab and cycle between waiting Para1 seconds and playing that
 * effect once. Update drives the cycle and the cooldown between hits, and OnTriggerStay applies
 * each hit.
 */
using UnityEngine;

public class WeaponsItemScript : MonoBehaviour 
{
    /// <summary>
    /// Minimum number of seconds between two hits; AttackCD stops growing once it reaches this
    /// value.
    /// </summary>
    private const float PLAY_HURT_CD = 1.5f;
    private Props props;
    private float AppearCD;
    private bool IsHurt;
    private bool Ok = false;
    private float AttackCD;
    private GameObject ShapeEffector;
    private GameObject FireEffector;
    public GameObject EffectorGo;

    public void SetData(Props props)
    {
        this.props = props;
        UISprite sprite = gameObject.GetComponent<UISprite>();
        sprite.spriteName = props.Icon.ToString();
        sprite.enabled = true;
        Init();
    }

    private void Init()
    {
        IsHurt = false;
        switch(props.SubType)
        {
            case 1://形状魔法
                if (ShapeEffector == null)
                {
                    ShapeEffector = (GameObject)Resources.Load("Effector/Prefab/ShapeEffector");
                }
                break;
            case 2://常驻魔法
                IsHurt = true;
                break;
            case 3://火焰魔法
                if (FireEffector == null)
                {
                    FireEffector = (GameObject)Resources.Load("Effector/Prefab/FireEffector");
                }
                break;
            default:
                break;
        }
        Ok = true;
        AttackCD = 0f;
        gameObject.tag = "Weapon";        
    }

	void Update () 
    {
        if(!Ok)
        {
            return;
        }
        if(AttackCD < PLAY_HURT_CD)
        {
            AttackCD += Time.deltaTime;
        }
        // SubType 2 skips the cycle, so IsHurt stays true from Init and only the hit cooldown
        // limits contact.
        if(props.SubType == 2)
        {
            return;
        }
        // With Para1 at 2, the hazard idles for two seconds, then shows its effect and hurts until
        // the animator state's normalizedTime reaches 1, one full play, after which the wait
        // starts again.
        if (AppearCD < props.Para1)
        {
            AppearCD += Time.deltaTime;
        }else if (AppearCD >= props.Para1 && !IsHurt)
        {
            IsHurt = true;
            // After a single SetData, only the prefab for its SubType is loaded, which decides
            // which effect is shown.
            if(ShapeEffector)
            {
                ShowEffector(ShapeEffector);
            }else if(FireEffector)
            {
                ShowEffector(FireEffector);
            }
        }else{
            if(EffectorGo.transform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1 && IsHurt)
            {
                AppearCD = 0;
                IsHurt = false;
                StopEffector();
            }
        }
	}
    void OnTriggerStay(Collider collider)
    {
        if (AttackCD >= PLAY_HURT_CD && IsHurt)
        {
            if (collider.gameObject.tag.Equals("Hero"))
            {
                AttackCD = 0f;
                collider.gameObject.GetComponent<Status>().DieFuchtion(0f);
            }
        }
    }

    void OnDestroy()
    {
        if(EffectorGo != null)
        {
            Destroy(EffectorGo);
        }
        if(ShapeEffector != null)
        {
            ShapeEffector = null;
        }
        if (FireEffector != null)
        {
            FireEffector = null;
        }
    }

    /// <summary>
    /// The effect is created once and reused; later calls only re-activate it and replay it. Its z
    /// rotation comes from Para2 in degrees and its animation speed from Para3.
    /// </summary>
    private void ShowEffector(GameObject Prefab)
    {
        if (EffectorGo == null)
        {
            EffectorGo = Instantiate(Prefab);
            EffectorGo.transform.parent = gameObject.transform;
            EffectorGo.transform.localPosition = Vector3.zero;
            EffectorGo.transform.localScale = Vector3.one;
            EffectorGo.transform.localRotation = Quaternion.Euler(new Vector3(1f, 1f, props.Para2));
            SpriteRenderer render = EffectorGo.gameObject.GetComponentInChildren<SpriteRenderer>();
            // Copying the material keeps changes made through this renderer from touching the
            // shared asset.
            render.material = Instantiate(render.material);
        }
        EffectorGo.gameObject.SetActive(true);
        EffectorGo.transform.GetComponent<Animator>().speed = props.Para3;
        EffectorGo.transform.GetComponent<Animator>().Play("Idle");
    }
    private void StopEffector()
    {
        EffectorGo.gameObject.SetActive(false);
    }
}
