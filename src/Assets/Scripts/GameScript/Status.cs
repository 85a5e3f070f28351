/*
 * Tracks a unit's status effects as seconds counters: each ...Function setter stores a duration,
 * Update counts it down on frames when the battle is not stopped, and the matching Is... query
 * reports it active while above zero. DieFuchtion passes a hit through the invincibility timers
 * and a one-shot shield, leaving the outcome in public fields for other code to read.
 */
using UnityEngine;

public class Status : MonoBehaviour {
	[HideInInspector]
	public float    dieOverTime = 2f;
	[HideInInspector]
	public float    heroDesBlood;
	[HideInInspector]
	public bool   	isHurt;
	[HideInInspector]
	public bool   	isDie;
	private float   Invincible;
	private float   PropsInvincible;
	private float   BurnEffect;
	private float   CurelEffect;		
	private float   SpeedEffect;	
	private float   StopEffect;		
	private float   FrozenEffect;
	private float	SpeedRate;
	private float	MarkedEffector;
	private bool	ShieldEffector;	

	/// <summary>
	/// The hit lands only when both invincibility timers are at or below zero; a held shield
	/// absorbs exactly one hit and is cleared, otherwise the damage is stored, isHurt is raised and
	/// dieOverTime is reset to 0.
	/// </summary>
	public void DieFuchtion (float heroDesBlood)
	{
		if(Invincible <= 0f && PropsInvincible <= 0f)
		{
			if(ShieldEffector)
			{
				BattleMap.ShowTips("抵挡");
				ShieldEffector = false;
			}
			else
			{
				this.heroDesBlood = heroDesBlood;
				isHurt = true;
				dieOverTime = 0;
			}
		}
	}

	/// <summary>
	/// Each counter drops only while positive, so it can end a fraction of a frame below zero,
	/// which the Is... queries read as expired because they test &gt; 0.
	/// </summary>
	void Update ()
	{
		if(BattleMap.instance && BattleMap.instance.gameStop)
		{
			return;
		}
		if(Invincible > 0f)
		{
			Invincible -= Time.deltaTime;
		}
		if(PropsInvincible > 0f)
		{
			PropsInvincible -= Time.deltaTime;
		}
		if(BurnEffect > 0f)
		{
			BurnEffect -= Time.deltaTime;
		}
		if(CurelEffect > 0f)
		{
			CurelEffect -= Time.deltaTime;
		}		
		if(SpeedEffect > 0f)
		{
			SpeedEffect -= Time.deltaTime;
		}	
		if(StopEffect > 0f)
		{
			StopEffect -= Time.deltaTime;
		}	
		if(FrozenEffect > 0f)
		{
			FrozenEffect -= Time.deltaTime;
		}
		if(MarkedEffector > 0f)
		{
			MarkedEffector -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Clears every timer and the shield but leaves isHurt, isDie, heroDesBlood, dieOverTime and
	/// SpeedRate unchanged.
	/// </summary>
	public void ResetAll()
	{
		Invincible = 0f;
		PropsInvincible = 0f;
		BurnEffect = 0f;
		CurelEffect = 0f;		
		SpeedEffect = 0f;	
		StopEffect = 0f;	
		FrozenEffect = 0f;
		MarkedEffector = 0f;
		ShieldEffector = false;
	}

	public void InvincibleFunction (float Invincible)
	{
		this.Invincible = Invincible;
	}
	public bool IsInvincible ()
	{
		return Invincible > 0f;
	}

	public void PropsInvincibleFunction (float PropsInvincible)
	{
		this.PropsInvincible = PropsInvincible;
	}
	public bool IsPropsInvincible ()
	{
		return PropsInvincible > 0f;
	}

	public void BurnEffectFunction (float BurnEffect)
	{
		this.BurnEffect = BurnEffect;
	}
	public bool IsBurnEffect ()
	{
		return BurnEffect > 0f;
	}

	public void CurelEffectFunction (float CurelEffect)
	{
		this.CurelEffect = CurelEffect;
	}
	public bool IsCurelEffect ()
	{
		return CurelEffect > 0f;
	}
	
	public void SpeedEffectFunction (float SpeedEffect)
	{
		this.SpeedEffect = SpeedEffect;
	}
	public bool IsSpeedEffect ()
	{
		return SpeedEffect > 0f;
	}
	
	/// <summary>
	/// Refused while props invincibility runs, keeping the existing timer; plain Invincible does
	/// not block it.
	/// </summary>
	public void StopEffectFunction (float StopEffect)
	{
		if(IsPropsInvincible())
		{
			return;
		}
		this.StopEffect = StopEffect;
	}
	public bool IsStopEffect ()
	{
		return StopEffect > 0f;
	}
	
	public void FrozenEffectFunction (float FrozenEffect,float SpeedRate)
	{
		if(IsPropsInvincible())
		{
			return;
		}
		this.FrozenEffect = FrozenEffect;
		this.SpeedRate = SpeedRate;
	}
	public bool IsFrozenEffect ()
	{
		return FrozenEffect > 0f;
	}
	/// <summary>
	/// SpeedRate keeps the last accepted value after the frozen timer expires, so check
	/// IsFrozenEffect first.
	/// </summary>
	public float FrozenEFFectSpeedRate()
	{
		return SpeedRate;
	}

	public void MarkedEffectorFunction (float MarkedEffector)
	{
		this.MarkedEffector = MarkedEffector;
	}
	public bool IsMarkedEffector ()
	{
		return MarkedEffector > 0f;
	}

	public void MarkedShieldEffectorFunction ()
	{
    	this.ShieldEffector = true;
	}
	public bool IsMarkedShieldEffector ()
	{
		return ShieldEffector;
	}
	
}
