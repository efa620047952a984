/*
 * Rolls chances for balloons over farm monster units and queues the passes as PN_HomeBallonWork
 * entries in two pending lists, normal and forced. Nothing is shown until BallonProcess turns the
 * pending entries into PN_Ballon objects, normal ones up to eight live balloons and forced ones
 * without limit. Each live balloon's Action result then decides whether it stays or is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PN_HomeBallonMan
{
	private const int BALLON_LIMIT_INFINITY = -1;

	private PN_Scene_0100_MyFarm mOwner;

	private List<PN_Ballon> mBallonList = new List<PN_Ballon>();

	private List<PN_HomeBallonWork> mBallonTempList = new List<PN_HomeBallonWork>();

	private List<PN_HomeBallonWork> mBallonForceTempList = new List<PN_HomeBallonWork>();

	public PN_HomeBallonMan(PN_Scene_0100_MyFarm tScene)
	{
		mOwner = tScene;
	}

	public bool MakeBallon(int tType, PN_UI_UnitMonster tUnit)
	{
		return MakeBallon(tType, tUnit, 2);
	}

	public bool ForceMakeBallon(int tType, PN_UI_UnitMonster tUnit)
	{
		return MakeBallon(tType, tUnit, -1);
	}

	private bool MakeBallon(int tType, PN_UI_UnitMonster tUnit, int tLimit)
	{
		// The lookup uses the type plus one, so type 0 reads entry 1. The roll is 0 to 99 and
		// passes when probability is at least the roll, so probability 30 passes on 31 of 100
		// rolls.
		PN_P_MonsterData.Ballon ballonById = PN_P_MonsterData.GetBallonById(tType + 1);
		int tRoll = UnityEngine.Random.Range(0, 100);
		if (ballonById.probability >= tRoll)
		{
			if (tLimit == -1)
			{
				PN_HomeBallonWork tForcedWork = new PN_HomeBallonWork();
				tForcedWork.Make(tType, tUnit, ballonById.priority);
				mBallonForceTempList.Add(tForcedWork);
			}
			else if (mBallonList.Count < tLimit)
			{
				PN_HomeBallonWork tWork = new PN_HomeBallonWork();
				tWork.Make(tType, tUnit, ballonById.priority);
				mBallonTempList.Add(tWork);
			}
			// True means the roll passed, even when the two-balloon check kept the entry out of
			// the queue.
			return true;
		}
		return false;
	}

	private void AddBallonForList(List<PN_HomeBallonWork> tList, int tLimit)
	{
		if (tList.Count <= 0)
		{
			return;
		}
		// Ascending priority; the difference is cut to int, so priorities less than 1 apart sort
		// as equal.
		tList.Sort((PN_HomeBallonWork a, PN_HomeBallonWork b) => (int)(a.mPriority - b.mPriority));
		foreach (PN_HomeBallonWork item in tList)
		{
			// With 7 live balloons and a limit of 8, only the first sorted entry is created; the
			// rest are dropped by the Clear below.
			if (mBallonList.Count < tLimit || tLimit == -1)
			{
				PN_Ballon tBallon = new PN_Ballon();
				tBallon.Create(mOwner, mOwner.mRoot, item.mUnit, item.mType, item.mUnit.GetBallonPosition(true).x * -1, item.mUnit.GetBallonPosition(true).y, -120f);
				mBallonList.Add(tBallon);
			}
		}
		tList.Clear();
	}

	public void BallonProcess()
	{
		// Pending entries are created before Action runs, so new balloons get their first Action
		// in this same call.
		AddBallonForList(mBallonTempList, 8);
		AddBallonForList(mBallonForceTempList, -1);
		List<PN_Ballon> tKeptList = new List<PN_Ballon>();
		for (int i = 0; i < mBallonList.Count; i++)
		{
			PN_Ballon tBallon = mBallonList[i];
			if (tBallon.Action())
			{
				tKeptList.Add(mBallonList[i]);
			}
			else
			{
				tBallon.Destroy();
			}
		}
		mBallonList = tKeptList;
	}

	public void DestoryAllBallon()
	{
		mBallonTempList.Clear();
		for (int i = 0; i < mBallonList.Count; i++)
		{
			mBallonList[i].Destroy();
		}
		mBallonList.Clear();
	}
}
