/*
 * Keeps one loading indicator reachable through static Show and Hide. Initialize records the
 * instance, builds a separate full-size 2D screen on the play screen with an animated sprite, and
 * leaves it hidden. Show and Hide only switch that screen's active state.
 */
using UnityEngine;

public class PN_UI_NetworkLoadingIcon : MonoBehaviour {

    static PN_UI_NetworkLoadingIcon loadingIcon;

    [System.NonSerialized]
    public ZUIScreen root;

    SsSprite mSprite;

    public static void Show()
    {
        // Until Initialize has run, Show does nothing; Hide behaves the same way.
        if(loadingIcon == null) return;
        if(loadingIcon.root == null) return;

        loadingIcon.root.SetActive(true);
    }

    public static void Hide()
    {
        if (loadingIcon == null) return;
        if (loadingIcon.root == null) return;


        loadingIcon.root.SetActive(false);
    }

    public void Initialize()
    {
        // A later Initialize replaces the instance that the static calls act on.
        loadingIcon = this;
        var playScreen = PN_SceneManager.GetPlayScreen();
        var ssa = PN_Resources.Load("Animation/UI/Loading_s/", "loading_s_ssa", typeof(SsAnimation)) as SsAnimation;


        this.root = playScreen.AddView<ZUIScreen>("LoadingIconScreen", "2D");
        this.root.AlignmentCenter();
        this.root.AnchorCenter();
        this.root.SetSize(playScreen.GetSize());
        this.root.colorFill  = false;
        this.root.SetCameraDepth(62);
        this.root.gameObject.tag = "Permanent";
        this.root.SetLocationY(0);


        ZUIView ssaView = root.AddView<ZUIView>("LoadingIcon");
        ssaView.AlignmentCenter();
        ssaView.AnchorCenter();
        ssaView.SetDepth(-10f);

        var sprite = ssaView.gameObject.AddComponent<SsSprite>();

        sprite.Animation=null;
        sprite.Animation = ssa;

        sprite.PlayAtStart = false;
        sprite.PlayCount = 0;
        sprite.hFlip =false;
        sprite.vFlip = false;
        sprite.Rotation.Set(0f, 180f, 0f);
        sprite.Pause();
        sprite.Play();
        this.mSprite = sprite;
        // The icon starts hidden, and Show is needed to make it visible.
        Hide();
    }

}
