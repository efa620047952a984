/*
 * Decides whether a one-off tutorial dialog may be shown for a given timing, builds it and records
 * that it was shown. OpenOneOffTutorialWindow first checks that the main tutorial is finished and
 * that the timing's PlayerPrefs key is absent. CreateOneOffTutorialWindow then loads the matching
 * master row into mOneOffTutorialData, tests a timing-specific condition and passes the data to
 * PN_FunctionalOrderTutorial, and only after that succeeds is the key written. The coroutine
 * overload uses mIsOpenTutorialWindow to wait until the window's callback clears it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PN_OneOffTutorialManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Instance is null before any instance has awoken, and the last instance to
	/// awake replaces earlier ones.
	/// </summary>
	private static PN_OneOffTutorialManager mInstance; // シングルトン.

	/// <summary>
	/// チュートリアルデータ.
	/// </summary>
	private OneOffTutorialData mOneOffTutorialData;

	/// <summary>
	/// チュートリアル開いてる判定.
	/// </summary>
	[SerializeField]
	private bool IsOneOffTutorialAllOpen;

	/// <summary>
	/// チュートリアル開いているフラグ.
	/// </summary>
	[System.NonSerialized]
	public bool mIsOpenTutorialWindow;

	//////////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// シングルトン.
	/// </summary>
	public static PN_OneOffTutorialManager Instance {
		get {
			return mInstance;
		}
	}

	//////////////////////////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// (File > Build Settings > Scenes in Build)で登録しているシーンの最初の方でStartより前に実行される。
	/// </summary>
	void Awake() {
		mInstance = this;
	}

	/// <summary>
	/// Looks up the first master row whose display_scene_number equals the timing value; on a miss
	/// it returns false and leaves mOneOffTutorialData untouched, while a hit replaces it with
	/// freshly filtered graphics and parameters.
	/// </summary>
	private bool GetMasterData (int tTutorialType)
	{
		var tData = PN_M_TutorialApplyDialog.list.Find(t => t.display_scene_number == tTutorialType);
		if (tData == null) {
			return false;
		}
		mOneOffTutorialData = null;
		// Removes every whitespace character from each entry and drops entries that parse as
		// negative numbers, keeping order: " 12 " becomes "12", "-1" is dropped and text that
		// isn't a number is kept.
		System.Func<string[], string[]> func = (array) => {
			var list = new System.Collections.Generic.List<string>();
			 array.ToList().ForEach(s => {
				s = System.Text.RegularExpressions.Regex.Replace(s, @"\s", string.Empty);
				double Num;
				if (double.TryParse(s, out Num) == true && Num < 0) {
					return;
				}
				list.Add (s);
			});
			return list.ToArray();
		};
		var tDisplayGraphicList = func(new[] { tData.display_graphic_1, tData.display_graphic_2, tData.display_graphic_3, tData.display_graphic_4,
				tData.display_graphic_5,tData.display_graphic_6 });
		var tParameterList = func(new[] { tData.parameter_1, tData.parameter_2, tData.parameter_3 });
		mOneOffTutorialData = new OneOffTutorialData (tTutorialType, tData.title, tDisplayGraphicList, tParameterList);
		return true;
	}

	/// <summary>
	/// The key is built from the enum's integer value padded to three digits, so value 7 gives
	/// FUNCTIONAL_TUTORIAL_KEY_007; DataClear rebuilds keys in the same format.
	/// </summary>
	private string GetSaveKeyStr (OneOffTutorialOpenTiming tType)
	{
		int Num = (int)tType;
		return "FUNCTIONAL_TUTORIAL_KEY_" + Num.ToString("D3");
	}

	/// <summary>
	/// Eligible only after the main tutorial is finished and while this timing's key has never been
	/// saved.
	/// </summary>
	private bool IsOpenOneOffTutorial (OneOffTutorialOpenTiming tType)
	{
		if (PN_TutorialManager.Instance.isTutorialFinished == false) {
			return false;
		}

		if (IsTutorialAlreadyOpened(GetSaveKeyStr(tType)) == true) {
			return false;
		}

		return true;
	}

	private bool SetMasterData (OneOffTutorialOpenTiming tType)
	{
		if (GetMasterData ((int)tType) == false) {
			Debug.LogWarning ("GetMasterData is Failed");
			return false;
		}

		// Compares the first filtered parameter with a runtime value using the given test, called
		// as (parameter, runtime value); it fails when no parameter is left or the first one is
		// not numeric.
		System.Func<int, System.Func<double, double, bool>, bool> func = (num, _func) => {
			string nowParameter = mOneOffTutorialData.mParameter.FirstOrDefault ();
			if (nowParameter == null) {
				return false;	// 不開示.
			}
			double Num;
			if (double.TryParse (nowParameter, out Num) == false) {
				Debug.LogWarning ("Parse Error");
				return false;	// 不開示.
			}
			// true : OK. const is Param_Num, Num is Num
			if (_func.Invoke(Num, (double)num) == false) {
				return false;	// 不開示.
			}
			return true;	// 開示.
		};

		// Timings with no case here pass as soon as master data is found.
		switch (tType) {
			// チュートリアル 対象のクエスト 一度見たら見ない
			// 処理：IsOpen==true+今選択しているクエスト番号が同じ
			case OneOffTutorialOpenTiming.TD_FORTRESS_SKILL:
				// Passes when the parameter equals the selected quest id, e.g. parameter "1005"
				// with quest 1005.
				if (func (PN_Player.selectedQuestId, (param1, num1) => { return param1 == num1;} ) == false) {
					return false;
				}
				break;

			// クエスト番号が一つ前である
			// 処理：IsOpen==true+特設拠点クリア直前かどうか ※IsOpenでクエストクリアを一度見てる判定
			case OneOffTutorialOpenTiming.HOME_LEVEL_UP:
				// Passes while the parameter is below the newest quest id: parameter 30 passes for
				// quest 31 but not for quest 30.
				if (func (PN_P_QuestData.GetNewQuestId (), (param2, num2) => { return param2 < num2; }) == false) {
					return false;
				}
				break;

			// 3章戦でだけ開示で一度見たら見ない 状況的に必ず選択している状態が多いが、クリア時は見れないので条件に入れておく
			// 処理：IsOpen==true+今選択しているクエスト番号が同じ
			case OneOffTutorialOpenTiming.MONSTER_TYPE:
				if (func (PN_Player.selectedQuestId, (param3, num3) => { return param3 == num3; }) == false) {
					return false;
				}
				break;

			// 2章戦でだけ開示。条件はdisplayGraphicで表示する。 一度見たら見ないようにする
			// 処理：IsOpen==true+家持スキル開く判定(拠点スキルがチュートリアルでリポイントしてるかどうか)
			case OneOffTutorialOpenTiming.FORTRESS_UNLOCK:
				// This case ignores the parameters and depends only on the castle flag.
				if (PN_P_CastleData.IsHomeLevelUpSkillExsited == false) {
					return false;
				}
				break;
		}

		return true;
	}

	/// <summary>
	/// 必要な条件を満たしている場合 開示できるチュートリアルウィンドウを開く.
	/// </summary>
	/// <returns>The one off tutorial window.</returns>
	/// <param name="tType">T type.</param>
	public bool OpenOneOffTutorialWindow(OneOffTutorialOpenTiming tType)
	{
		return OpenOneOffTutorialWindow (tType, null, null);
	}
	public bool OpenOneOffTutorialWindow(OneOffTutorialOpenTiming tType, System.Action tCallBack)
	{
		return OpenOneOffTutorialWindow (tType, tCallBack, null);
	}
	/// <summary>
	/// Order matters: the key is saved only after the window was created, so a failed lookup or
	/// condition leaves the tutorial eligible on a later call.
	/// </summary>
	public bool OpenOneOffTutorialWindow(OneOffTutorialOpenTiming tType, System.Action tCallBack, ZUIView tParent)
	{
		if (IsOpenOneOffTutorial (tType) == false) {
			return false;
		}

		if (CreateOneOffTutorialWindow (tType, tCallBack, tParent) == false) {
			return false;
		}

		SetOpenedTutorialData (GetSaveKeyStr(tType));
		return true;
	}

	public bool CreateOneOffTutorialWindow(OneOffTutorialOpenTiming tType)
	{
		return CreateOneOffTutorialWindow (tType, null, null);
	}
	public bool CreateOneOffTutorialWindow(OneOffTutorialOpenTiming tType, System.Action tCallBack)
	{
		return CreateOneOffTutorialWindow (tType, tCallBack, null);
	}
	/// <summary>
	/// Neither checks nor saves the PlayerPrefs key, so calling it directly can show the same
	/// tutorial repeatedly.
	/// </summary>
	public bool CreateOneOffTutorialWindow(OneOffTutorialOpenTiming tType, System.Action tCallBack, ZUIView tParent)
	{
		if (SetMasterData (tType) == false) {
			return false;
		}

		var instance = new PN_FunctionalOrderTutorial();
		// A null callback becomes a no-op so the window always receives a callable delegate.
		tCallBack = tCallBack ?? new System.Action(() => {});
		if (instance.CreateFunctionalOrderTutorial(mOneOffTutorialData, tCallBack, tParent) == false)
		{
			return false;
		}
		return true;
	}


	/// <summary>
	/// 必要な条件を満たしている場合 開示できる。
	/// </summary>
	/// <returns>The one off tutorial window.</returns>
	/// <param name="tType">T type.</param>
	public IEnumerator IE_OpenOneOffTutorialWindow(OneOffTutorialOpenTiming tType)
	{
		return IE_OpenOneOffTutorialWindow (tType, null);
	}
	public IEnumerator IE_OpenOneOffTutorialWindow(OneOffTutorialOpenTiming tType, ZUIView tParent)
	{

		// Returns at once while another window opened here is still showing.
		if (mIsOpenTutorialWindow == true) {
			yield break;
		}
	
		// The window's callback clears the flag, which ends the wait loop below; the loop yields
		// one frame per check.
		if (OpenOneOffTutorialWindow (tType, () => {
			mIsOpenTutorialWindow = false;
		}, tParent) == true) {
			mIsOpenTutorialWindow = true;
		} else {
			yield break;
		}

		while (mIsOpenTutorialWindow == true) {
			yield return 0;
		}
	}

	/// <summary>
	/// チュートリアルが開示されたかどうか.
	/// </summary>
	/// <returns><c>true</c>, if tutorial already opened was ised, <c>false</c> otherwise.</returns>
	public bool IsTutorialAlreadyOpened (OneOffTutorialOpenTiming tTiming)
	{
		return IsTutorialAlreadyOpened (GetSaveKeyStr (tTiming));
	}
	/// <summary>
	/// Only the presence of the key matters; its stored value is never read.
	/// </summary>
	public bool IsTutorialAlreadyOpened (string tKey)
	{
		return PlayerPrefs.HasKey (tKey);
	}

	/// <summary>
	/// 開示した事を保存.
	/// </summary>
	void SetOpenedTutorialData (string tKey)
	{
		if (PlayerPrefs.HasKey (tKey) == true) {
			Debug.LogWarning ("HasKey : " + tKey);
			return;
		}

		PlayerPrefs.SetInt(tKey, 1);
	}

	/// <summary>
	/// データ削除
	/// </summary>
	public static void DataClear ()
	{
		// Deletes keys 000 to 020 only, so saved flags for timing values above 20 survive.
		for (int num = 0; num < 21; num++) {
			string tKey = "FUNCTIONAL_TUTORIAL_KEY_" + num.ToString("D3");
			if (PlayerPrefs.HasKey(tKey) == false) {
				continue;
			}

			 PlayerPrefs.DeleteKey(tKey);
		}
	}

	/// <summary>
	/// Onces the off tutorial data.
	/// </summary>
	public class OneOffTutorialData
	{
		/// <summary>
		/// Set only by the constructor; mType is the timing value that was passed to GetMasterData.
		/// </summary>
		public int mType { get; private set; }
		public string mTitle { get; private set; }
		public string[] mDisplayGraphicName { get; private set; }
		public string[] mParameter { get; private set; }

		public OneOffTutorialData (int tType, string tTitle, string[] tGraphic, string[] tParameter)
		{
			mType = tType;
			mTitle = tTitle;
			mDisplayGraphicName = tGraphic;
			mParameter = tParameter;
		}
	}

}
