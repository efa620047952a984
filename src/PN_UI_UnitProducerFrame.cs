/*
 * Builds the battle's row of unit-producer buttons and a caution character with a speech balloon,
 * then relays battle state to them. Create must run first: it loads the atlases, lays out one
 * PN_UI_UnitProducer per deck slot, and builds the caution view. ForceCaution, ForceButtonEnable,
 * RecoverButton and Refresh each pass their call on to every non-null producer, and Refresh also
 * hands them the shared front index. The owner's tutorial rental slot starts hidden until
 * ShowRentalUnit reveals it.
 */
using UnityEngine;

public class PN_UI_UnitProducerFrame
{
	public delegate void OnClickDelegate(int tIndex);

	public PN_Battle owner;

	public ZUIAtlas frameAtlas;

	public ZUIAtlas baseAtlas;

	public ZUIAtlas typeAtlas;

	public ZUIAtlas numberAtlas;

	public Texture2D soulTexture;

	public Texture2D soulBaseTexture;

	public Texture2D reraIconTexture;

	public Texture2D highlightTexture;

	private ZUIImage mCautionCharView;

	private ZUIImage mBallonView;

	public Texture2D waitFrameTexture;

	public Texture2D waitThumbTexture;

	public Texture2D unitExtraLabelTexture;

	private bool mUnitMaxFlg;

	public ZUIView mLineView;

	/// <summary>
	/// Toggled between 0 and 1 by Refresh once a pending shift's line transition has finished, and
	/// passed to every producer.
	/// </summary>
	public int front;

	private bool mShiftFlag;

	private PN_UI_UnitProducer[] mProducerArray;

	private ZUIButton mTurnButton;

	public PN_UI_UnitProducerFrame.OnClickDelegate onClickDelegate;

	public PN_BattlePlayer player;

	public ZUIAtlas atlas;

	public ZUIAtlas rareAtlas;

	public PN_UI_UnitProducerFrame(PN_Battle tOwner)
	{
		this.owner = tOwner;
	}

	public float Create(ZUIView tParent, PN_UI_UnitProducerFrame.OnClickDelegate tOnClickDelegate, PN_BattlePlayer tPlayer)
	{
		this.onClickDelegate = tOnClickDelegate;
		this.player = tPlayer;
		this.CreateImageResources();
		this.mLineView = tParent.AddView<ZUIView>("Line F");
		this.mLineView.AlignmentLeftBottom();
		this.mLineView.AnchorLeftBottom();
		this.mLineView.SetLocation(0f, -8f);
		this.mLineView.depth = -1f;
		this.front = 0;
		int tButtonCount = 0;
		// Only the first 8 deck slots count, and the button count runs to the last non-null slot,
		// so empty slots before it still get a producer: data [A, null, B] yields 3.
		int tSlotCount = this.player.monsterData.Length;
		if (tSlotCount > 8)
		{
			tSlotCount = 8;
		}
		for (int i = 0; i < tSlotCount; i++)
		{
			if (this.player.monsterData[i] != null)
			{
				tButtonCount = i + 1;
			}
		}
		float tSpacing = 120f;
		float tOffset = 9f;
		// The row is sized for 8 slots plus margins (120*8+9+150+8 = 1127); a 1000-wide parent
		// gives about 0.887, shrinking spacing to about 106.5 and offset to about 8.0, while a
		// wider parent leaves them unchanged.
		float tScale = tParent.GetSize().x / (tSpacing * 8f + tOffset + 150f + 8f);
		if (tScale < 1f)
		{
			tSpacing *= tScale;
			tOffset *= tScale;
		}
		else if (tScale > 1f)
		{
			tScale = 1f;
		}
		// Only spacing and offset keep the shrink; the scale given to producers and returned to
		// the caller is 1.
		tScale = 1f;
		this.mProducerArray = new PN_UI_UnitProducer[tButtonCount];
		for (int j = 0; j < tButtonCount; j++)
		{
			this.mProducerArray[j] = new PN_UI_UnitProducer(this);
			this.mProducerArray[j].Create(this.mLineView, tOffset + (float)j * tSpacing, 0f, j, 0, 0, tScale);
			// The tutorial rental slot is built like the others but hidden until ShowRentalUnit.
			if (j == this.owner.tutorialRentalMonsterDeckId)
			{
				this.mProducerArray[j].Hide();
			}
		}
		// Placed at y 250 here; ForceCaution slides it from there, and the balloon and label move
		// with it as its children.
		this.mCautionCharView = tParent.AddView<ZUIImage>("CautionCharView");
		this.mCautionCharView.AlignmentCenterBottom();
		this.mCautionCharView.AnchorCenterBottom();
		this.mCautionCharView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/chara/", "chara_020505"));
		this.mCautionCharView.SetReverseX(true);
		this.mCautionCharView.SetScale(0.5f, 0.5f);
		this.mCautionCharView.SetLocation(-247f, 250f);
		this.mCautionCharView.SetDepth(-201f);
		this.mBallonView = this.mCautionCharView.AddView<ZUIImage>("BallonView");
		this.mBallonView.AlignmentRightCenter();
		this.mBallonView.AnchorLeftCenter();
		this.mBallonView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/balloon/", "balloon_04"));
		this.mBallonView.SetBorder(80, 80, 0, 0);
		this.mBallonView.SetSize(600f, 160f);
		this.mBallonView.SetLocation(0f, -30f);
		ZUILabel tCautionLabel = this.mBallonView.AddView<ZUILabel>("Label");
		tCautionLabel.AlignmentCenter();
		tCautionLabel.AnchorCenter();
		tCautionLabel.SetFontSize(37f);
		tCautionLabel.SetColor(4281928448u);
		// The balloon text quotes the summon limit read from the UnitSummonMax game config value.
		tCautionLabel.text = "モンスターの召還制限" + PN_M_GameConfigData.GetParameter(eGameConfigType.UnitSummonMax) + "体を\n超えちゃったみたい!";
		return tScale;
	}

	public void ForceButtonEnable()
	{
		PN_UI_UnitProducer[] tProducerArray = this.mProducerArray;
		for (int i = 0; i < tProducerArray.Length; i++)
		{
			PN_UI_UnitProducer tProducer = tProducerArray[i];
			if (tProducer != null)
			{
				tProducer.ForceButtonEnable();
			}
		}
	}

	public void ForceCaution(bool tFlg)
	{
		// The slide plays only when the flag changes, so repeated calls with the same value do not
		// restart it; the running transition is stopped before the start location is reset.
		if (tFlg != this.mUnitMaxFlg)
		{
			this.mCautionCharView.transition.Stop();
			if (tFlg)
			{
				// Showing starts from y 250 and slides by -125; hiding starts from y 125 and
				// slides by +125, each over 0.1.
				this.mCautionCharView.SetLocation(-247f, 250f);
				PN_Motion.SlideLocation(this.mCautionCharView, 0f, -125f, 0.1f);
			}
			else
			{
				this.mCautionCharView.SetLocation(-247f, 125f);
				PN_Motion.SlideLocation(this.mCautionCharView, 0f, 125f, 0.1f);
			}
		}
		PN_UI_UnitProducer[] tProducerArray = this.mProducerArray;
		for (int i = 0; i < tProducerArray.Length; i++)
		{
			PN_UI_UnitProducer tProducer = tProducerArray[i];
			if (tProducer != null)
			{
				tProducer.ForceCaution(tFlg);
			}
		}
		this.mUnitMaxFlg = tFlg;
	}

	public void RecoverButton()
	{
		PN_UI_UnitProducer[] tProducerArray = this.mProducerArray;
		for (int i = 0; i < tProducerArray.Length; i++)
		{
			PN_UI_UnitProducer tProducer = tProducerArray[i];
			if (tProducer != null)
			{
				tProducer.RecoverButton();
			}
		}
	}

	private void CreateImageResources()
	{
		this.atlas = (PN_Resources.Load("TextureNew/00.common/UI/thumb_monster/", "UnitProducerAtlas", typeof(ZUIAtlas)) as ZUIAtlas);
		this.rareAtlas = (PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_small", "rarity_small", typeof(ZUIAtlas)) as ZUIAtlas);
		this.numberAtlas = (PN_Resources.Load("Textures/_Scene_30_Game/", "number_default", typeof(ZUIAtlas)) as ZUIAtlas);
	}

	public void Refresh()
	{
		// A pending shift flips front only after the line view's transition stops playing; until
		// then producers see the flag still set and the old front.
		if (this.mShiftFlag && !this.mLineView.transition.isPlaying)
		{
			this.mShiftFlag = false;
			this.front = 1 - this.front;
		}
		for (int i = 0; i < this.mProducerArray.Length; i++)
		{
			if (this.mProducerArray[i] != null)
			{
				this.mProducerArray[i].Refresh(this.mShiftFlag, this.front);
			}
		}
	}

	public void ShowRentalUnit()
	{
		this.mProducerArray[this.owner.tutorialRentalMonsterDeckId].Show();
	}
}
