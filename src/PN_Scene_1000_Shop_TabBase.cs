/*
 * A base for shop tabs: Create adds an empty child view under the parent and keeps the shop data
 * for subclasses, and Destroy removes that view at once and clears the field.
 */
using UnityEngine;

public class PN_Scene_1000_Shop_TabBase {

	private ZUIView mTabRoot;
	protected PN_NetShopData mShopData;

	public PN_Scene_1000_Shop_TabBase(){}
	public virtual void Create(PN_NetShopData tShopData , ZUIView tParent,ZUIScreen tFooterScreen,ZUIInteraction.OnClickDelegate tOnClickDelegate, System.Action tCallBack){
		// tabの親VIEWを作成
		mTabRoot = tParent.AddView<ZUIView>();
		
		mShopData = tShopData;
	}

	public virtual void Update(){
	}


	public virtual void Destroy(){
		// tabの親VIEWを破棄
		mTabRoot.DestroyImmediate();
		mTabRoot = null;
	}
}
