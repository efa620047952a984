/*
 * A shop tab whose Create does only the shared base setup, and whose Destroy removes the base view
 * and then this tab's own root view if one is set.
 */
using UnityEngine;

public class PN_Scene_1000_Shop_ItemTab : PN_Scene_1000_Shop_TabBase {
	private const string mPath = "Textures/_Scene_10_Shop/Shop/";
	private const int mNum = 6;

	private ZUIView mOwnerRoot;
	private ZUIView mRoot;

	private ZUIScrollView mDeckScrollView;
#region public
	public  PN_Scene_1000_Shop_ItemTab(){
	}

	public override void Create(PN_NetShopData tShopData , ZUIView tParent,ZUIScreen tFooterScreen,ZUIInteraction.OnClickDelegate tOnClickDelegate, System.Action tCallBack)
	{
		base.Create(tShopData , tParent,tFooterScreen,tOnClickDelegate,tCallBack);
	}

	public override void Update(){
	}

	public override void Destroy(){
		base.Destroy();
		// The null check lets Destroy run even when no root view was ever built.
		if (mRoot != null) {
			Object.DestroyImmediate(mRoot.gameObject);
		}
	}
#endregion public
}
