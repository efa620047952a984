/*
 * Builds a two-state tab-style button from an image with a centred text label. Toggling switches
 * the texture, vertical position, label colour and width between an off look and an on look.
 * Create must run first, because every other method uses the image and label it makes. CreateSort
 * calls Create and adds a triangle image, which SortChange rotates to show the sort direction.
 * Both toggle paths store the applied width in mSizeX and shrink the label's text spacing when the
 * label is wider than the button.
 */
using UnityEngine;

public class PN_04_ToggleButton
{
	Texture2D mTexON;
	Texture2D mTexOFF;
	
	ZUIImage mImage;
	ZUIView  mLabelView;
	ZUILabel mLabel;
	/// <summary>
	/// ToggleOFF puts the image back at this Y, and ToggleON places it 4 units from it, so the two
	/// states differ in position.
	/// </summary>
	float	mBaseY = 0;
	bool	mToggleStatus;
	
	//width変更むし例外処理
	float	mSizeX;
	
    public PN_04_ToggleButton(){}


	//public
	//指定したビューにボタンを貼る
	public ZUIImage Create(ZUIView tParent,float x,float y,float tDepth,string tName)
	{
		mTexON = PN_Resources.Load("TextureNew/07.friend/UI/list", "btn_sort_on", typeof(Texture2D)) as Texture2D;
		mTexOFF = PN_Resources.Load("TextureNew/07.friend/UI/list", "btn_sort_off", typeof(Texture2D)) as Texture2D;
		mImage = tParent.AddView<ZUIImage>(tName);
		if (mImage.interaction == null) { return null; }
		mImage.AlignmentLeftTop();
		mImage.AnchorLeftTop();
		mImage.SetTexture(mTexOFF);
		// mSizeX starts as the off texture width and later holds whatever width the last toggle
		// applied. ChangeToggleStatus and ChangeSortToggle pass it back in, so a width set through
		// the parameter survives toggling.
		mSizeX = mTexOFF.width;
		mImage.SetDepth(tDepth);
		mImage.interaction.SetEnabled(true);
		mImage.SetLocation(x, y);
		mImage.SetBorder(20, 20, 0, 0);
		
		
		mBaseY = y;
		
		//名称
		mLabelView = mImage.AddView<ZUIView>("LabelView");
		mLabelView.AlignmentCenter();
		mLabelView.AnchorCenter();
		mLabelView.SetDepth(-0.1f);
		
		mLabel = mLabelView.AddView<ZUILabel>("Label " + tName);//名称
		mLabel.AlignmentCenter();
		mLabel.AnchorCenter();
		mLabel.SetLocationY(3);
		mLabel.SetDepth(-0.1f);
		mLabel.SetFontSize(20);
		mLabel.SetColor(0xFFFFFEE7);
		mLabel.SetText(tName);
		mLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);//ビキビキ設定

		return mImage;
	}
	
	//指定したビューにボタンを貼る
	ZUIImage mImageTriangle;
	public ZUIImage CreateSort(ZUIView tParent,float x,float y,float tDepth,string tName)
	{
		Create(tParent,x,y,tDepth,tName);
		mImageTriangle = mImage.AddView<ZUIImage>("Triangle");
		mImageTriangle.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/btn_triangle", typeof(Texture2D)) as Texture2D);
		mImageTriangle.AlignmentRightCenter();
		mImageTriangle.AnchorRightCenter();
		mImageTriangle.SetLocation(-14,0);
		
		if (mLabelView == null) { return null; }
		mLabelView.SetLocationX(-8);
		
		//ソートトグルは降順を初期表示（Unityでは、falseとで表記せよ＝＞falseだったら降順）
		mOrderDirection = false;
		return mImage;
	}
	
	//削除
	public void Destroy ()
	{
		if (mImage != null) { GameObject.DestroyImmediate(mImage.gameObject); }
	}
	
	//public
	//トグル変える
	public bool ChangeToggleStatus()
	{
		if (mToggleStatus) {
			ToggleOFF(mSizeX);
		}
		else {
			ToggleON(mSizeX);
		}
		
		return mToggleStatus;
	}
	
	//ソート用トグル変える
	public bool ChangeSortToggle()
	{
		bool tSortSelected = false;
		// When the button is already on, a press flips only the sort direction and returns false.
		// Only the off-to-on press returns true, and this method never turns the button off.
		if (mToggleStatus) {
			SortChange();//つまりボタンそのもののトグルは変化させない
		}
		else{
			ToggleON(mSizeX);
			tSortSelected = true; //ソートボタンが選択されたよ
		}
		return tSortSelected;//ソートボタンが選択されたか否かを返せ
	}

	//ソートトグル
	bool mOrderDirection;
	public bool GetSortOrder()
	{
		return mOrderDirection;
	}
	
	
	//ボタンoff
	public void ToggleOFF ()
	{
		ToggleOFF(mTexOFF.width);
	}
	public void ToggleOFF (float tSizeX)
	{
		mToggleStatus = false;
		mImage.SetTexture(mTexOFF);
		mImage.SetLocationY(mBaseY);
		mImage.SetSizeX(tSizeX);
		mLabel.SetLocationY(3);
		mLabel.SetColor(0xFFFFFEE7);
		mSizeX = tSizeX;
		
		// Shrinking starts only when the label is wider than the whole button. It then lowers the
		// text spacing by 1 per pass until the label is at most the width minus 10: for width 120
		// and label 130, it runs until the label is no wider than 110. Each pass relies on
		// SetTextSpace reducing mLabel.size.x.
		if (mSizeX < mLabel.size.x) {
			float textsize = mLabel.textSpace;
			//ボタンの大きさを収まらなくするな
			while (mSizeX - 10 < mLabel.size.x) {//10は、点滅影の大きさだ
				textsize--;
				mLabel.SetTextSpace(textsize);
			}
		}
	}
	
	//ボタンon
	public void ToggleON ()
	{
		ToggleON(mTexON.width);
	}
	public void ToggleON (float tSizeX)
	{
		mToggleStatus = true;
		mImage.SetTexture(mTexON);
		mImage.SetLocationY(mBaseY + 4);
		mLabel.SetLocationY(0);
		mLabel.SetColor(0xFFC5F018);
		mImage.SetSizeX(tSizeX);
		
		mSizeX = tSizeX;
	
		if (mSizeX < mLabel.size.x) {
			float textsize = mLabel.textSpace;
			//ボタンの大きさを収まらなくするな
			while (mSizeX - 10 < mLabel.size.x) {//10は、点滅影の大きさだ
				textsize--;
				mLabel.SetTextSpace(textsize);
			}
		}
	}
	
	//ソートトグル
	public bool SortChange()
	{
		// Needs the triangle that CreateSort makes. false, the initial value, shows rotation 0,
		// and true turns the triangle 180 degrees.
		if (mOrderDirection) {
			mOrderDirection = false;
			mImageTriangle.SetRotation(0);	
		}
		else {
			mOrderDirection = true;
			mImageTriangle.SetRotation(180);
		}
		
		return mOrderDirection;
	}
	
	public bool toggleStatus { get { return mToggleStatus; } }
	public ZUILabel Label { get { return mLabel; } }
}
