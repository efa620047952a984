/*
 * Runs the login bonus as a single coroutine on the farm root. The normal bonus comes first, then
 * the SP bonus, and each is shown only when the my-page data holds it. Each bonus plays its
 * animation and then waits for a tap anywhere on the screen before it is removed. isDestroy turns
 * true only after both have been handled, so callers poll it to know the sequence has ended.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ログインボーナスの進行. 通常ボーナス(Day)、SPボーナス(Sp)の順に、届いている分だけ
/// 演出を見せ、タップで閉じる. 全部閉じると isDestroy が true になる.
/// </summary>
public class PN_Scene_0102_LoginBonus
{
	// タップ待ちのViewは演出より手前に置く
	private const float TAP_VIEW_DEPTH = -1000.0f;

	private ZUIView mParent;
	private PN_NetMyPageData mPageData;
	private bool mTapped;

	/// <summary>
	/// 全てのボーナス画面を閉じたか
	/// </summary>
	public bool isDestroy { get; private set; }

	public void Create(PN_Scene_0100_MyFarm tMyFarm)
	{
		mParent = tMyFarm.mRoot;
		mPageData = tMyFarm.netMyPageData;
		mParent.StartCoroutine(IE_LoginBonus());
	}

	private IEnumerator IE_LoginBonus()
	{
		PN_NetLoginBonusData tLoginBonus = mPageData.login_bonus;

		// 通常ボーナス
		if (tLoginBonus.standard != null) {
			PN_Scene_0102_LoginBonus_Day tDay = new PN_Scene_0102_LoginBonus_Day();
			tDay.Create(mParent, tLoginBonus);
			// Before the normal bonus animation, the one-off login bonus tutorial check runs, and
			// the loop below waits until no tutorial is showing.
			yield return mParent.StartCoroutine(PN_TutorialManager.Instance.IE_CheckOneOffTutorial(eTutorialMenuType.LoginBonus));
			while (PN_TutorialManager.Instance.isTutorialShown) {
				yield return null;
			}
			yield return mParent.StartCoroutine(tDay.IE_Animation());
			yield return mParent.StartCoroutine(IE_WaitTap(tDay.mDayRoot));
			tDay.Destroy();
		}

		// SPボーナス
		if (tLoginBonus.sp != null) {
			PN_Scene_0102_LoginBonus_Sp tSp = new PN_Scene_0102_LoginBonus_Sp();
			tSp.Create(mParent, mPageData);
			yield return mParent.StartCoroutine(tSp.IE_Animation());
			yield return mParent.StartCoroutine(IE_WaitTap(tSp.mSpRoot));
			// The SP view is removed by destroying its root directly, which also removes the tap
			// view added under it.
			tSp.mSpRoot.DestroyImmediate();
			tSp.mSpRoot = null;
		}
		else {
			// 所持金表示のオフセットはSPボーナスが戻すので、無い時はここで戻す
			PN_Scene_0100_MyFarm.GetInstance().mMoney.SetOffsetMoney(0);
		}

		// This is reached only after both bonus branches, so polling callers see true once
		// everything has closed.
		isDestroy = true;
	}

	/// <summary>
	/// 画面のどこかがタップされるまで待つ
	/// </summary>
	private IEnumerator IE_WaitTap(ZUIView tRoot)
	{
		// The flag is reset before each wait so a tap from the earlier bonus cannot end this one.
		mTapped = false;
		// The tap view is a child of the bonus root, so destroying that root removes the tap view
		// as well.
		ZUIView tTapView = tRoot.AddView<ZUIView>("LoginBonus Tap");
		tTapView.AlignmentCenter();
		tTapView.AnchorCenter();
		tTapView.SetSize(PN_SceneManager.GetPlayScreenSize());
		tTapView.depth = TAP_VIEW_DEPTH;
		tTapView.interaction.enabled = true;
		tTapView.interaction.SetOnClickDelegate(OnTap);
		while (!mTapped) {
			yield return null;
		}
	}

	private void OnTap(ZUIPointer p)
	{
		mTapped = true;
	}
}
