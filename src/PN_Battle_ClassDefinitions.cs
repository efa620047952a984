/*
 * Turns a player's ability multipliers and each summoned monster's passive skills into
 * multiplicative stat factors, defines the slide-in and slide-out help summon animation, and holds
 * one mission-condition class per mission kind. AdjustSpecialAbility folds one ability into the
 * shared specialAbilityFactor. AddUnitSpecialAbility builds one info object per monster key and
 * caches it in both unitSpecialAbilityInfoDict and unitSpecialAbilityInfoList. Mission classes
 * share a base whose Setup restores a count and a failed flag from resumeData and whose SavePrefab
 * writes them back; the battle calls the virtual hooks as events happen, and subclasses call
 * OnMissionCleared when their goal is met.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class PN_Battle
{
	/// <summary>
	/// Multiplies one field of specialAbilityFactor by tParameter, so repeated calls compound: two
	/// CoolDownDown calls with 0.9 leave coolDownDown at its prior value times 0.81. The
	/// OnlyUnitType cases scale only the array slot at (int)tUnitType, and every other case ignores
	/// tUnitType. A type not listed in the switch changes nothing.
	/// </summary>
	private void AdjustSpecialAbility(eSpecialAbilityType tType, float tParameter, GameSys.Unit.unitType tUnitType)
	{
		switch (tType) 
		{
		case eSpecialAbilityType.CoolDownDown:
			{
				specialAbilityFactor.coolDownDown *= tParameter;
				break;
			}
		case eSpecialAbilityType.CoolDownDownOnlyUnitType:
			{
				specialAbilityFactor.coolDownDownOnlyUnitType[(int)tUnitType] *= tParameter;
				break;
			}
		case eSpecialAbilityType.HpUp:
			{
				specialAbilityFactor.hpUp *= tParameter;
				break;
			}
		case eSpecialAbilityType.HpUpOnlyUnitType:
			{
				specialAbilityFactor.hpUpOnlyUnitType[(int)tUnitType] *= tParameter;
				break;
			}
		case eSpecialAbilityType.PowerUp:
			{
				specialAbilityFactor.powerUp *= tParameter;
				break;
			}
		case eSpecialAbilityType.PowerUpOnlyUnitType:
			{
				specialAbilityFactor.powerUpOnlyUnitType[(int)tUnitType] *= tParameter;
				break;
			}
		case eSpecialAbilityType.CriticalUp:
			{
				specialAbilityFactor.criticalUp *= tParameter;
				break;
			}
		case eSpecialAbilityType.CriticalUpOnlyUnitType:
			{
				specialAbilityFactor.criticalUpOnlyUnitType[(int)tUnitType] *= tParameter;
				break;
			}
		case eSpecialAbilityType.KnockbackDown:
			{
				specialAbilityFactor.knockbackDown *= tParameter;
				break;
			}
		case eSpecialAbilityType.KnockbackDownOnlyUnitType:
			{
				specialAbilityFactor.knockbackDownOnlyUnitType[(int)tUnitType] *= tParameter;
				break;
			}
		case eSpecialAbilityType.FlareSoulGainSpeedUp:
			{
				specialAbilityFactor.flareSoulGainSpeedUp *= tParameter;
				break;
			}
		case eSpecialAbilityType.MaxFlareSoulUp:
			{
				specialAbilityFactor.maxFlareSoulUp *= tParameter;
				break;
			}
		case eSpecialAbilityType.TimeSpeedDown:
			{
				specialAbilityFactor.timeSpeedDown *= tParameter;
				break;
			}
		case eSpecialAbilityType.FlareSoulGetEnemyDie:
			{
				specialAbilityFactor.gainFlareSoulByEnemyDieUp *= tParameter;
				break;
			}		
		case eSpecialAbilityType.FlareSoulInitialPointUp:
			{
				specialAbilityFactor.initialFlareSoulUp *= tParameter;
				break;
			}
		}
	}
	
	/// <summary>
	/// Overload for abilities that apply to every unit type; it passes __UNIT_TYPE_MAX as the unit
	/// type, which the cases without OnlyUnitType never read.
	/// </summary>
	private void AdjustSpecialAbility(eSpecialAbilityType tType, float tParameter)
	{
		AdjustSpecialAbility(tType , tParameter , GameSys.Unit.unitType.__UNIT_TYPE_MAX);
	}	
	
	/// <summary>
	/// Builds the per-monster info for every non-null entry of ownPlayer.monsterData.
	/// AddUnitSpecialAbility skips keys already cached, so calling this again adds nothing for
	/// monsters it has already seen.
	/// </summary>
	public void SetupUnitSpecialAbility()
	{
		foreach (PN_P_MonsterData m in ownPlayer.monsterData)
		{
			if (m == null) { continue; }
			AddUnitSpecialAbility(m);
		}
	}
	
	// 召喚モンスタースキル適応
	public void AddUnitSpecialAbility(PN_P_MonsterData tMonster)
	{
		// Monsters with the same master id, level, boost and limit break give the same key and
		// therefore share one info object; only the first to arrive is built.
		if (unitSpecialAbilityInfoDict.ContainsKey(UnitSpecialAbilityKey(tMonster)))
		{
			return;
		}
		
		// Every multiplier starts at 1, so a stat with no matching skill stays unchanged.
		// Per-element damage prevention starts at 0, which the prevent cases below treat as "not
		// yet set".
		PN_UnitSpecialAbilityInfo unitInfo = new PN_UnitSpecialAbilityInfo();
		
		unitInfo.attackSpeedUp  = 1f;
		unitInfo.moveSpeedUp    = 1f;
		unitInfo.weightUp       = 1f;
		unitInfo.criticalUp     = 1f;
		unitInfo.coolDownDown   = 1f;
		unitInfo.powerUpByBoss  = 1f;
		unitInfo.hpUp           = 1f;
		unitInfo.powerUp        = 1f;
		unitInfo.powerUpByElement       = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		unitInfo.preventDamageByElement = new float[(int)GameSys.Unit.unitElement.__ELEMENT_MAX];
		unitInfo.powerUpByType  = new float[(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX];
		for (int i=0; i<(int)GameSys.Unit.unitElement.__ELEMENT_MAX;i++)
		{
			unitInfo.powerUpByElement[i] = 1f;
			unitInfo.preventDamageByElement[i] = 0f;
		}
		for (int i=0; i<(int)GameSys.Unit.unitType.__UNIT_TYPE_MAX;i++)
		{
			unitInfo.powerUpByType[i] = 1f;
		}
		
		List<PN_M_MonsterPassiveSkillData> skills = tMonster.GetPassiveSkills();
		foreach (PN_M_MonsterPassiveSkillData skill in skills)
		{
			// parameter1 is divided by __SAFETY_MARGIN to get the multiplier used below. Each
			// matching skill multiplies into the running value, so two AttackSpeedUp skills giving
			// 1.2 and 1.1 produce 1.32. Skill types not handled in the switch are ignored.
			float param = skill.parameter1 / __SAFETY_MARGIN;
			switch ((eUnitSpecialAbilityType)skill.type) 
			{
			case eUnitSpecialAbilityType.AttackSpeedUp:
				{
					unitInfo.attackSpeedUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.CoolDownDown:
				{
					unitInfo.coolDownDown *= param;
					break;
				}
			case eUnitSpecialAbilityType.CriticalUp:
				{
					unitInfo.criticalUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.WeightUp:
				{
					unitInfo.weightUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.MoveSpeedUp:
				{
					unitInfo.moveSpeedUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByDeffence:
				{
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__DEFENCE] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByLongAttack:
				{
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__LONGATTACK] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByFly:
				{
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__FLIGHT] *= param;
					break;
				}
			// Non-flying covers the attack, defence and long-attack slots; the flight slot keeps
			// its value.
			case eUnitSpecialAbilityType.PowerUpByNonFly:
				{
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__ATTACK] *= param;
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__DEFENCE] *= param;
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__LONGATTACK] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByAttack:
				{
					unitInfo.powerUpByType [(int)GameSys.Unit.unitType.__ATTACK] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByFire:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__FIRE] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByWater:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__WATER] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByWood:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__WOOD] *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByNormal:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__NORMAL] *= param;
					break;
				}
			case eUnitSpecialAbilityType.AttackSpeedUpAndMoveSpeed:
				{
					unitInfo.attackSpeedUp *= param;
					unitInfo.moveSpeedUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByBoss:
				{
					unitInfo.powerUpByBoss *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpAndHpUp:
				{
					unitInfo.hpUp *= param;
					unitInfo.powerUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.HpUp:
				{
					unitInfo.hpUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.PowerUpAndCriticalUp:
				{
					unitInfo.powerUp *= param;
					unitInfo.criticalUp *= param;
					break;
				}
			case eUnitSpecialAbilityType.HpUpAndAttackSpeedUpAndMoveSpeedUp:
				{
					unitInfo.hpUp *= param;
					unitInfo.attackSpeedUp *= param;
					unitInfo.moveSpeedUp *= param;
					break;
				}
			// The power multiplier always compounds, but prevention takes one of two paths. The
			// first prevention for this element stores param as it is, and a later one multiplies
			// the stored value by 1 + (1 - param). Two of these skills at 1.2 move power 1 → 1.2 →
			// 1.44 and prevention 0 → 1.2 → 1.2 × 0.8 = 0.96. The water, wood and normal cases
			// repeat this for their own element.
			case eUnitSpecialAbilityType.PowerUpByFireAndPreventDamageByFire:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__FIRE] *= param;
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] *= 1f + (1f - param);
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByWaterAndPreventDamageByWater:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__WATER] *= param;
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] *= 1f + (1f - param);
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByWoodAndPreventDamageByWood:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__WOOD] *= param;
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] *= 1f + (1f - param);
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PowerUpByNormalAndPreventDamageByNormal:
				{
					unitInfo.powerUpByElement[(int)GameSys.Unit.unitElement.__NORMAL] *= param;
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] *= 1f + (1f - param);
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] = param;
					}
					break;
				}
			// Unlike the combined cases, a later prevention here multiplies by param directly, so
			// 0.8 followed by 0.9 gives 0.72. The first one only stores param, because multiplying
			// the initial 0 would leave it at 0. Water, wood and normal follow the same rule.
			case eUnitSpecialAbilityType.PreventDamageByFire:
				{
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] *= param;
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__FIRE] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PreventDamageByWater:
				{
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] *= param;
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WATER] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PreventDamageByWood:
				{
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] *= param;
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__WOOD] = param;
					}
					break;
				}
			case eUnitSpecialAbilityType.PreventDamageByNormal:
				{
					if (unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] > 0)
					{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] *= param;
					}else{
						unitInfo.preventDamageByElement[(int)GameSys.Unit.unitElement.__NORMAL] = param;
					}
					break;
				}
			// Move speed is scaled by the mirror of param around 1. With param 1.2, weight becomes
			// 1.2× while move speed becomes 0.8×.
			case eUnitSpecialAbilityType.WeightUpAndMoveSpeedDown:
				{
					unitInfo.moveSpeedUp *= 1f + (1f - param);
					unitInfo.weightUp *= param;
					break;
				}
			}
		}
		// The dictionary and the list receive the same instance, so a change made through one
		// shows through the other. The list keeps insertion order and the dictionary gives lookup
		// by key. Dictionary.Add would throw on a repeated key, which the check at the top
		// prevents.
		unitSpecialAbilityInfoDict.Add(UnitSpecialAbilityKey(tMonster),unitInfo);
		unitSpecialAbilityInfoList.Add(unitInfo);
	}
	
	/// <summary>
	/// Joins master id, level, boost and limit break with underscores: 101, 5, 0, 2 gives
	/// "101_5_0_2". The separators keep level 1 with boost 12 apart from level 11 with boost 2.
	/// </summary>
	public string UnitSpecialAbilityKey(PN_P_MonsterData tMonster)
	{
		return tMonster.masterId + "_" + tMonster.level + "_" + tMonster.boost + "_" + tMonster.limitBreak;
	}
	
	//	helpサーバ関連
	[Serializable]
	public class PN_HelpInfo
	{
		/// <summary>
		/// Plain serializable record of one help entry: the helping user's name and ids, levels,
		/// boost, limit break count, avatar fields and friend data. It has no behaviour of its own.
		/// </summary>
		public  int id;
		public  int monsterId;
		public  int level;
		public  string userName;
		public  int homeLevel;
		public  float time;
		public  int userId;
		public  int boost;
		public  int limitBreakCount;

		public int avater_type;
		public int avater_img_id;
		public PN_NetFriendAllPlayerData friend_data;
	};

	//	召喚兵の土台。配置時や終了時に演出を呼ぶ。
	public class PN_HelpCanon
	{
		/// <summary>
		/// Root view that every method below moves, shows or hides. It is null until Init runs, so
		/// Init must be called first.
		/// </summary>
		ZUIView						mRoot;
		SsSprite					mSprite;
		/// <summary>
		/// Holds the "start", "loop" and "end" animations by key for PlayAnimation to look up.
		/// </summary>
		Dictionary<string, SsAnimation> mAnimDict = new Dictionary<string, SsAnimation>();
		public PN_HelpCanon() 
		{
		}
		/// <summary>
		/// Call once per instance, because a second call makes Dictionary.Add throw on the keys
		/// that already exist. The root is placed at (-690, 400), the same point the summon
		/// animation slides to. The sprite is created last with the "end" clip assigned, since anim
		/// still holds the last load, and PlayAtStart false keeps it still until PlayAnimation
		/// runs.
		/// </summary>
		public void Init(ZUIView tParent)
		{
			mRoot = tParent.AddView<ZUIView>("HelpCanon");
			mRoot.SetDepth(-700);
			mRoot.SetLocation(-690,400);
			mRoot.SetScale(1.5f);

			SsAnimation anim;
			// The load result is cast with as, so a missing or wrongly typed asset is stored as
			// null; PlayAnimation checks for that instead of failing here.
			anim = PN_Resources.Load("Sprites/RealTimeHelp/", "Animations/realtimehelp_start_ssa", typeof(SsAnimation)) as SsAnimation;
			mAnimDict.Add("start",anim);

			anim = PN_Resources.Load("Sprites/RealTimeHelp/", "Animations/realtimehelp_put_roop_ssa", typeof(SsAnimation)) as SsAnimation;
			mAnimDict.Add("loop",anim);

			anim = PN_Resources.Load("Sprites/RealTimeHelp/", "Animations/realtimehelp_end_ssa", typeof(SsAnimation)) as SsAnimation;
			mAnimDict.Add("end",anim);


			mSprite = mRoot.gameObject.AddComponent<SsSprite>();
			mSprite.Animation = anim;
			mSprite.PlayAtStart = false;
			mSprite.PlayCount = 0;
		}
		public void Hide()
		{
			mRoot.SetActive(false);
		}
		public void Show()
		{
			mRoot.SetActive(true);
		}

		/// <summary>
		/// An unknown key or a null clip only logs a warning and leaves the sprite as it was. A
		/// looping request maps to PlayCount 0 and a one-shot to 1, the same 0 that Init sets.
		/// </summary>
		public void PlayAnimation(string tKey,bool tLoop)
		{
			if( !mAnimDict.ContainsKey(tKey))
			{
				Debug.LogWarning("Warning:anim " + tKey + " is not found.");
				return;
			}
			if( mAnimDict[tKey] == null )
			{
				Debug.LogWarning("Warning:animData " + tKey + " is not found.");
				return;
			}

			mSprite.Animation = mAnimDict[tKey];
			mSprite.PlayCount = tLoop ? 0 : 1;
			mSprite.Play();
		}


		/// <summary>
		/// Must be driven as a Unity coroutine, because the WaitForSeconds yields only pause under
		/// StartCoroutine. Timeline: slide in from x = -1000 to -690 over 0.5 s, start clip at 0.1
		/// s, loop at 0.8 s, end clip at 1.3 s, slide out at 2.0 s. The enumerator finishes as soon
		/// as the slide-out starts, not when it ends.
		/// </summary>
		public IEnumerator IE_PlaySummonHelpAnim()
		{
			// -690 - 310 = -1000, a point 310 units left of the resting position set in Init.
			Vector2 tStartPos = new Vector2(-690-310,400);
			Vector2 tEndPos = new Vector2(-690,400);

			ZUITransition tTransition = mRoot.transition;
			ZUIMotion m = ScriptableObject.CreateInstance<ZUIMotion>();
			m.location.enabled = true;
			m.location.duration = 0.5f;
			m.location.repeat = 0;
			m.location.start = tStartPos;
			m.location.end = tEndPos;
			m.location.curve = ZUICurve.EaseInOut;
			m.location.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play(m);
			yield return new WaitForSeconds(0.1f);

			// 再生スタート
			PlayAnimation("start",false);
			yield return new WaitForSeconds(0.7f);

			// ループ再生に遷移
			PlayAnimation("loop",true);
			yield return new WaitForSeconds(0.5f);
			

			// 再生終了
			PlayAnimation("end",false);
			yield return new WaitForSeconds(0.7f);

			// 外に移動する
			m = ScriptableObject.CreateInstance<ZUIMotion>();
			m.location.enabled = true;
			m.location.duration = 0.5f;
			m.location.repeat = 0;
			m.location.start = tEndPos;
			m.location.end = tStartPos;
			m.location.curve = ZUICurve.EaseInOut;
			m.location.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play(m);
		}
	}

	/// <summary>
	/// Base for every mission condition, holding the battle, the mission record, a shared count and
	/// a failed flag. Setup must run before any hook, because the value properties read
	/// mCurrentPlayableMission and OnMissionCleared calls through mOwner. The hooks do nothing by
	/// default, so each subclass overrides only the events its mission depends on.
	/// </summary>
	[Serializable]
	public class PN_Battle_MissionConditionBase
	{
		protected PN_Battle mOwner;
		protected PN_P_MissionData mCurrentPlayableMission;
		protected eMissionType currentMissionType { get { return (eMissionType)mCurrentPlayableMission.kind; } }
		/// <summary>
		/// The conditions below read only currentMissionValue1; parameter needs a second entry
		/// whenever currentMissionValue2 is read.
		/// </summary>
		protected int currentMissionValue1 { get { return mCurrentPlayableMission.parameter[0]; } }	// ミッションで使用するパラメータ
		protected int currentMissionValue2 { get { return mCurrentPlayableMission.parameter[1]; } }	// ミッションで使用するパラメータ

		/// <summary>
		/// Counting missions use it as a running total and the "at once" missions as a tally since
		/// the last fortress skill. Setup and SavePrefab carry it across a resume.
		/// </summary>
		protected int mMissionCount;
		/// <summary>
		/// Set by the avoidance missions when the forbidden event happens. No code below sets it
		/// back to false, so CheckMissionByConditionFailed then withholds the clear.
		/// </summary>
		protected bool mConditionFailed;

		/// <summary>
		/// Restores the count and the failed flag from the battle's resumeData, so a resumed battle
		/// continues its tally. conditionFailed is stored as an int: 1 means failed and any other
		/// value means not failed.
		/// </summary>
		public void Setup(PN_Battle tBattle,PN_P_MissionData	tMission)
		{
			mOwner = tBattle;
			mCurrentPlayableMission = tMission;
			mMissionCount = tBattle.resumeData.missionCount;
			mConditionFailed = (tBattle.resumeData.conditionFailed==1);
		}

		protected void OnMissionCleared()
		{
			mOwner.OnMissionCleared();
		}

		public virtual void OnSummonUnit(PN_UnitMonster tUnit) {}
		public virtual void OnGameCleared() {}
		/// <summary>
		/// Used at game clear by the avoidance missions. It reports a clear only if the forbidden
		/// event never set mConditionFailed.
		/// </summary>
		protected void CheckMissionByConditionFailed()
		{
			if( !mConditionFailed )
			{
				OnMissionCleared();
			}
		}
		public virtual void OnUnitStatusChanged(PN_UnitMonster tUnit) {}
		public virtual void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim){}
		public virtual void OnFortressSkillPlayed(){}
		public virtual void OnContinueUsed(){}
		public virtual void OnHighSpeedModeUsed(){}
		public virtual void OnFlareSoulMaxedOut(){}
		public virtual void UpdateByMission(){}
		public virtual void OnBossSkillCancel() {}
		public virtual void OnBossSkillPlayed() {}
		public virtual void GiantGrowthUnit(PN_UnitMonster tMonster) {}
		public virtual void BlastEnemies(PN_UnitMonster tMonster) {}
		public virtual void OnFortressDead(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitFortress tVictim) {}
		/// <summary>
		/// Counterpart of Setup: writes the count and the flag, as 1 or 0, back to resumeData so
		/// Setup can restore them.
		/// </summary>
		public void SavePrefab()
		{
			mOwner.resumeData.missionCount = mMissionCount;
			mOwner.resumeData.conditionFailed = mConditionFailed?1:0;
		}
	}

	/// <summary>
	/// Describes what dealt the killing blow. The conditions below treat a fortressSkillType of 0
	/// as a kill not made by a fortress skill.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_MurdererInfo
	{
		/// help召喚兵ユニットがキルしたかどうか
		public bool isHelp;
		/// 巨大ユニット（ライト・バーサーカー）がキルしたかどうか
		public bool isBig;
		/// ユニットのタイプ
		public int unitType;
		/// ユニットの属性
		public int element;
		/// ユニットのレアリティ
		public int rarity;
		/// ユニットの進化値
		public int evolution;
		/// ユニットのランク値
		public int rank;
		/// フォートレス技キラーの場合の技タイプ
		public ballet.balletKind fortressSkillType;
	};
	
	/// <summary>
	/// Clears when the first player's totalConsumeFlareSoul at game clear is at least
	/// currentMissionValue1; for example, 300 consumed against a value of 250 clears.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByUseFSOver : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　クリア時使用フレアソウル以上
		public override void OnGameCleared()
		{
			if( mOwner.player[0].totalConsumeFlareSoul >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Mirror of the previous check: it passes when consumption is at most currentMissionValue1, so
	/// an exact match passes both.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByUSeFSUnder : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　クリア時使用フレアソウル以下
		public override void OnGameCleared()
		{
			if( mOwner.player[0].totalConsumeFlareSoul <= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}		
	};

	/// <summary>
	/// Both tests must hold: the level is at its maximum and the displayed flare soul value equals
	/// the displayed maximum.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByFSLevelMaxAndFSMax : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　クリア時FSレベルがMaxかつ表示FS値がMax
		public override void OnGameCleared()
		{
			PN_BattlePlayer p = mOwner.player[0];
			if( p.flareSoulLevel == p.flareSoulLevelMax && 
			    p.GetFlareSoulShowNowValue() == p.GetFlareSoulShowMaxValue() ) 
			{
				OnMissionCleared();
			}
		}			
	};

	/// <summary>
	/// Only the level is tested, so the displayed flare soul value can be anywhere.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByFSLevelMax : PN_Battle_MissionConditionBase
	{
		/// クリア条件　クリア時FSレベルがMax
		public override void OnGameCleared()
		{
			if( mOwner.player[0].flareSoulLevel == mOwner.player[0].flareSoulLevelMax ) 
			{
				OnMissionCleared();
			}
		}				
	};

	/// <summary>
	/// Fails for good the first time OnFlareSoulMaxedOut fires, and the flag survives a resume
	/// through SavePrefab and Setup.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByNoFSValueMax : PN_Battle_MissionConditionBase
	{
		/// クリア条件　FS値がMaxまでいかない
		public override void OnFlareSoulMaxedOut()
		{
			mConditionFailed = true;
		}
		public override void OnGameCleared()
		{
			CheckMissionByConditionFailed();
		}
	};

	/// <summary>
	/// Level 1 counts as the untouched starting level, so any level-up during the battle loses the
	/// mission.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByUnusedFSLevelUp : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フレアソウルレベルが初期値のまま
		public override void OnGameCleared()
		{
			if( mOwner.player[0].flareSoulLevel == 1 ) 
			{
				OnMissionCleared();
			}
		}
	};

	/// <summary>
	/// Victims with site 0 are skipped, so only kills on the other side count. The victim must then
	/// be a boss and the killer a help unit.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillBossByHelp : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ボスをヘルパーユニットでキル
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			// こちら側のは不要
			if( tVictim.site == 0 )
			{
				return ;
			}

			if( tVictim.monster.master.boss_flg == (int)GameSys.Unit.unitBossType.__BOSS 
			   && tMurdererInfo.isHelp )
			{
				OnMissionCleared();
			}
		}
	};

	/// <summary>
	/// Uses the same side filter as the boss version, but any other-side fortress killed by a unit
	/// flagged isHelp clears it.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillFortressByHelp : PN_Battle_MissionConditionBase
	{		
		// クリア条件　フォートレスをヘルパーユニットでキル
		public override void OnFortressDead(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitFortress tVictim) 
		{
			// こちら側のは不要
			if( tVictim.site == 0 )
			{
				return ;
			}

			if( tMurdererInfo.isHelp )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// There is no side filter, so every kill by a help unit raises the count. With a value of 10,
	/// the tenth help kill reports the clear, and each later help kill reports it again.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillEnemiesByHelp : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ヘルプ召喚で沢山キル
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			if( tMurdererInfo.isHelp )
			{
				mMissionCount++;						
				if ( mMissionCount >= currentMissionValue1 )
				{
					OnMissionCleared();
				}
			}
		}
	};

	/// <summary>
	/// Counts only help summons that are not on the enemy side. With a value of 3, the third such
	/// summon clears, and each further one reports the clear again.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_SummonHelp : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ヘルプ召喚しまくり
		public override void OnSummonUnit(PN_UnitMonster tUnit)
		{
			// 敵側が使用した場合はカウントしない
			if( tUnit.isEnemy )
			{
				return ;
			}
			
			// ヘルパーユニットじゃなかったら無視
			if( tUnit.helper == false )
			{
				return ;
			}				
			
			mMissionCount++;						
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
		
	};

	/// <summary>
	/// A single non-enemy help summon marks the mission failed; enemy summons and ordinary summons
	/// are ignored.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_UnusedHelp : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ヘルプ召喚召喚せず
		public override void OnSummonUnit(PN_UnitMonster tUnit)
		{
			// 敵側が使用した場合はカウントしない
			if( tUnit.isEnemy )
			{
				return ;
			}
			
			// ヘルパーユニットじゃなかったら無視
			if( tUnit.helper == false )
			{
				return ;
			}				
			mConditionFailed = true;
		}
		
		public override void OnGameCleared()
		{
			CheckMissionByConditionFailed();
		}
	};
	
	/// <summary>
	/// Any OnBossSkillPlayed call fails the mission, and the result is decided at game clear.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_UnusedBossSkill : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ボス技緊急回避しない
		public override void OnBossSkillPlayed()
		{
			mConditionFailed = true;
		}

		public override void OnGameCleared()
		{
			CheckMissionByConditionFailed();
		}
	};
	
	/// <summary>
	/// Every boss skill cancel counts and the tally is never reset, so cancels accumulate over the
	/// whole battle, across a resume too.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_CancelBossSkill : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ボス技回避しまくり
		public override void OnBossSkillCancel()
		{						
			mMissionCount++;						
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}			
		}
	};
	
	/// <summary>
	/// The threshold is a percentage of max life computed in integers. lifeMax 5000 with a value of
	/// 30 gives 1500, and lifeMax 999 with 50 gives 499 because the division truncates.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByFortressHpOver : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　クリア時フォートレスHPが指定値以上
		public override void OnGameCleared()
		{
			int targetHp = (int)mOwner.mUnitFortress[0].lifeMax * currentMissionValue1 / 100;
			if( mOwner.mUnitFortress[0].GetLifeNow >= targetHp )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Uses the same truncated percentage as the Over check, so a fortress at exactly the threshold
	/// passes both.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByFortressHpUnder : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　クリア時フォートレスHPが指定値以下
		public override void OnGameCleared()
		{			
			int targetHp = (int)mOwner.mUnitFortress[0].lifeMax * currentMissionValue1 / 100;
			if( mOwner.mUnitFortress[0].GetLifeNow <= targetHp )
			{
				OnMissionCleared();
			}
		}		
	};
	
	/// <summary>
	/// Compares the fortress id of mUnitFortress[0] with currentMissionValue1 and reads no other
	/// state.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearBySpecificFortress : PN_Battle_MissionConditionBase
	{
		/// クリア条件　特定のフォートレスで勝利
		public override void OnGameCleared()
		{
			if( mOwner.mUnitFortress[0].mFortressData.fortress_id == currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Reads ownFortress rather than mUnitFortress[0] and compares its level with LevelMax().
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ClearByFortressLevelMax : PN_Battle_MissionConditionBase 
	{
		/// クリア条件　フォートレスがLV-Maxの状態で勝利
		public override void OnGameCleared()
		{
			if( mOwner.ownFortress.mFortressData.level == mOwner.ownFortress.mFortressData.LevelMax() )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Counts every fortress skill use over the whole battle with no reset.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_UseFotressSkillOver : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス必殺を沢山使用
		public override void OnFortressSkillPlayed()
		{			
			mMissionCount++;						
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// The flag is set once the count reaches currentMissionValue1, so only fewer uses pass. With a
	/// value of 3, two uses still clear and the third fails; with a value of 1, a single use fails.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_UseFotressSkillUnder : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス必殺を全くor少ししか使わない
		public override void OnFortressSkillPlayed()
		{
			mMissionCount++;						
			if ( mMissionCount >= currentMissionValue1 )
			{
				mConditionFailed = true;
			}
		}

		public override void OnGameCleared()
		{
			CheckMissionByConditionFailed();
		}		
	};
	
	/// <summary>
	/// An other-side boss killed with any fortressSkillType other than 0 clears it.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillBossByFotressSkill : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ボスをフォートレス技でキル
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			// こちら側のは不要
			if( tVictim.site == 0 )
			{
				return ;
			}

			if( tVictim.monster.master.boss_flg == (int)GameSys.Unit.unitBossType.__BOSS 
			   && tMurdererInfo.fortressSkillType != 0 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Counts every other-side kill with a nonzero fortressSkillType, with no reset, toward
	/// currentMissionValue1.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillEnemiesByFortressSkill : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス必殺で沢山キル
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			// こちら側のは不要
			if( tVictim.site == 0 )
			{
				return ;
			}

			// フォートレス技でなければ無視
			if( tMurdererInfo.fortressSkillType != 0 )
			{
				mMissionCount++;						
				if ( mMissionCount >= currentMissionValue1 )
				{
					OnMissionCleared();
				}
			}
		}
	};
	
	/// <summary>
	/// Counts distinct monsters blasted since the most recent fortress skill of any kind. The
	/// dictionary's keys act as a set, so blasting the same monster twice adds nothing, and
	/// OnFortressSkillPlayed empties it. This tally is not mMissionCount, so SavePrefab does not
	/// store it.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_BlastEnemiesByFortressFanSkillAtOnce : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス技でファンスキルで沢山の敵を吹き飛ばす
		Dictionary<PN_UnitMonster,int> mMonsterCountDict = new Dictionary<PN_UnitMonster, int>();

		public override void OnFortressSkillPlayed()
		{
			mMonsterCountDict.Clear();
		}

		public override void BlastEnemies(PN_UnitMonster tMonster)
		{
		    if (tMonster == null)
			{
				return ;
			}

		    if (!mMonsterCountDict.ContainsKey(tMonster))
		    {
		        mMonsterCountDict.Add(tMonster, 1);
		    }


		    if ( mMonsterCountDict.Count >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};

	/// <summary>
	/// OnFortressSkillPlayed zeroes mMissionCount, so only bomb kills on the other side after the
	/// most recent skill use count toward currentMissionValue1.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillEnemiesByFrotressBombSkillAtOnce : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス技で爆弾丸スキルで沢山の敵をキル
		public override void OnFortressSkillPlayed()
		{
			mMissionCount = 0;
		}
		
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			if( tVictim.site == 0 )
			{
				return ;
			}
			
			// 爆弾丸以外なら弾く
			if( tMurdererInfo.fortressSkillType != ballet.balletKind.__Bomb )
			{
				return;
			}
			
			mMissionCount++;
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Uses the same reset-and-count as the bomb mission, but keyed on __Magnifier.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillEnemiesByFortressGlassSkillAtOnce : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス技でルーペスキルで沢山の敵をキル
		public override void OnFortressSkillPlayed()
		{
			mMissionCount = 0;
		}
		
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			if( tVictim.site == 0 )
			{
				return ;
			}
			
			// ルーペ以外なら弾く
			if( tMurdererInfo.fortressSkillType != ballet.balletKind.__Magnifier )
			{
				return;
			}
			
			mMissionCount++;
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Any unit whose state becomes STATE_PARALYSIS counts, with no side or source filter, and the
	/// tally restarts at each fortress skill.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_ShockEnemiesByFortressElectricSkillAtOnce : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレス技で電撃スキルで沢山の敵をshock状態とする
		public override void OnUnitStatusChanged(PN_UnitMonster tUnit)
		{
			if( tUnit.mUnitState == PN_UnitMonster.STATE_PARALYSIS )
			{
				mMissionCount++;
				if ( mMissionCount >= currentMissionValue1 )
				{
					OnMissionCleared();
				}
			}
		}
		
		public override void OnFortressSkillPlayed()
		{
			mMissionCount = 0;
		}
	};
	
	[Serializable]
	public class PN_Battle_Mission_HypnotizeEnemiesByFortressHypnotizeSkillAtOnce : PN_Battle_MissionConditionBase
	{
	};
	
	/// <summary>
	/// Needs an other-side boss as victim and a killer flagged isBig.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillBossByBigLightUnit : PN_Battle_MissionConditionBase
	{
		/// クリア条件　ボスをライトorバーサーカーの通常攻撃でキル
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			// こちら側のは不要
			if( tVictim.site == 0 )
			{
				return ;
			}

			if( tVictim.monster.master.boss_flg == (int)GameSys.Unit.unitBossType.__BOSS  &&
				tMurdererInfo.isBig )
			{
				OnMissionCleared();
			}
		}
	};
	
	/// <summary>
	/// Clears when the grown monster's monsterSize equals currentMissionValue1; any other size is
	/// ignored.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_GiantGrowthUnit : PN_Battle_MissionConditionBase
	{
		/// クリア条件　メカニック縮小で生まれた巨大ユニットが育つ
		public override void GiantGrowthUnit(PN_UnitMonster tMonster)
		{
			if( tMonster.monster.monsterSize == currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}
	};

	/// <summary>
	/// Uses the same reset-and-count as the bomb mission, but keyed on __TransferMachine.
	/// </summary>
	[Serializable]
	public class PN_Battle_Mission_KillEnemiesByMecaUnit : PN_Battle_MissionConditionBase
	{
		/// クリア条件　フォートレスギミックで送ったユニットが沢山の敵をキルする
		public override void OnFortressSkillPlayed()
		{
			mMissionCount = 0;
		}
		
		public override void OnUnitDied(PN_Battle_Mission_MurdererInfo tMurdererInfo ,PN_UnitMonster tVictim)
		{
			if( tVictim.site == 0 )
			{
				return ;
			}
			
			// 転送指令機構以外なら弾く
			if( tMurdererInfo.fortressSkillType != ballet.balletKind.__TransferMachine )
			{
				return;
			}
			
			mMissionCount++;
			if ( mMissionCount >= currentMissionValue1 )
			{
				OnMissionCleared();
			}
		}	
	};
}
