using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues speech balloons over the battle's units and runs the ones already shown each frame.
/// The battle's counterpart of PN_HomeBallonMan.
/// </summary>
public class PN_BallonMan
{
	private PN_Battle mOwner;

	private List<PN_Ballon> mBallonList = new List<PN_Ballon>();

	private List<PN_BallonWork> mBallonTempList = new List<PN_BallonWork>();

	private List<PN_BallonWork> mBallonForceTempList = new List<PN_BallonWork>();

	public PN_BallonMan(PN_Battle tBattle)
	{
		mOwner = tBattle;
	}

	public bool MakeBallon(int tType, PN_UnitMovable tUnit)
	{
		// Normal requests are dropped once two balloons are already shown.
		return MakeBallon(tType, tUnit, 2);
	}

	public bool ForceMakeBallon(int tType, PN_UnitMovable tUnit)
	{
		// -1 means no limit: the balloon is queued however many are shown.
		return MakeBallon(tType, tUnit, -1);
	}

	/// <summary>
	/// Balloon ids in the master table start at 1, so the type is shifted by one.
	/// </summary>
	private bool MakeBallon(int tType, PN_UnitMovable tUnit, int tLimit)
	{
		PN_P_MonsterData.Ballon ballonById = PN_P_MonsterData.GetBallonById(tType + 1);
		if (ballonById == null)
		{
			return false;
		}
		int tRoll = Random.Range(0, 100);
		if (ballonById.probability >= tRoll)
		{
			PN_BallonWork tWork = new PN_BallonWork();
			tWork.Make(tType, tUnit, ballonById.priority);
			if (tLimit == -1)
			{
				mBallonForceTempList.Add(tWork);
			}
			else if (mBallonList.Count < tLimit)
			{
				mBallonTempList.Add(tWork);
			}
			return true;
		}
		return false;
	}

	private void AddBallonForList(List<PN_BallonWork> tList, int tLimit)
	{
		if (tList.Count <= 0)
		{
			return;
		}
		tList.Sort((PN_BallonWork a, PN_BallonWork b) => (int)(a.mPriority - b.mPriority));
		foreach (PN_BallonWork item in tList)
		{
			if (mBallonList.Count < tLimit || tLimit == -1)
			{
				Vector2 tPos = item.mUnit.GetBallonPosition(true);
				PN_Ballon tBallon = new PN_Ballon();
				tBallon.Create(mOwner, mOwner.GetCharacterLayer(), item.mUnit, item.mType, tPos.x, tPos.y, (float)GameSys.Sys.CharDepth.__BALLON_DEPTH);
				mBallonList.Add(tBallon);
			}
		}
		tList.Clear();
	}

	public void BallonProcess()
	{
		// Normal balloons go first with a limit of 8, then forced ones with no limit.
		AddBallonForList(mBallonTempList, 8);
		AddBallonForList(mBallonForceTempList, -1);
		List<PN_Ballon> tKeptList = new List<PN_Ballon>();
		for (int i = 0; i < mBallonList.Count; i++)
		{
			PN_Ballon tBallon = mBallonList[i];
			if (tBallon.Action())
			{
				tKeptList.Add(tBallon);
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
		mBallonForceTempList.Clear();
		for (int i = 0; i < mBallonList.Count; i++)
		{
			mBallonList[i].Destroy();
		}
		mBallonList.Clear();
	}
}
