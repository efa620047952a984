/*
 * A skill cursor built from a hidden parent view with left and right child views, each playing its
 * own sprite animation. SetState shows the cursor at x - r and places the two halves w apart.
 * Pause, Play and SetAnimationSpeed always act on both sprites together.
 */
using UnityEngine;

public class PN_SkillCursor
{
    private ZUIView mView;

    private ZUIView mLView;
    private SsSprite mLSprite;

    private ZUIView mRView;
    private SsSprite mRSprite;

    public PN_SkillCursor()
    {
    }

    public static PN_SkillCursor CreateInstance(ZUIView tParent, float tDepth, float tSpeed)
    {
        PN_SkillCursor tCursor = new PN_SkillCursor();
        if (!tCursor.Create(tParent, tDepth, tSpeed))
        {
            return null;
        }
        return tCursor;
    }

    public bool Create(ZUIView tParent, float tDepth, float tSpeed)
    {
        mView = tParent.AddView<ZUIView>("Skill Cursor");
        mView.AlignmentCenterTop();
        mView.AnchorCenter();
        mView.SetSize(16, 16);
        mView.SetScale(1, 1);
        // This starting position is replaced by SetState when the cursor is shown.
        mView.SetLocation(0, 932);
        mView.depth = tDepth;

        mLView = mView.AddView<ZUIView>("Skill Cursor L");
        mLView.AlignmentCenterTop();
        mLView.AnchorCenter();
        mLView.SetSize(16, 16);
        mLView.SetScale(1, 1);
        mLView.SetLocation(-20, 200);
        mLView.SetDepth(0);
        mLSprite = mLView.gameObject.AddComponent<SsSprite>();
        mLSprite.Animation = null;
        mLSprite.Animation = PN_Resources.Load("Sprites/_skillCursor/Animations/", "cursor_L", typeof(SsAnimation)) as SsAnimation;
        mLSprite.Speed = tSpeed;
        mLSprite.PlayAtStart = false;
        mLSprite.PlayCount = 0;
        mLSprite.Play();

        mRView = mView.AddView<ZUIView>("Skill Cursor L");
        mRView.AlignmentCenterTop();
        mRView.AnchorCenter();
        mRView.SetSize(16, 16);
        mRView.SetScale(1, 1);
        mRView.SetLocation(20, 200);
        mRView.SetDepth(0);
        mRSprite = mRView.gameObject.AddComponent<SsSprite>();
        mRSprite.Animation = null;
        mRSprite.Animation = PN_Resources.Load("Sprites/_skillCursor/Animations/", "cursor_R", typeof(SsAnimation)) as SsAnimation;
        mRSprite.Speed = tSpeed;
        mRSprite.PlayAtStart = false;
        mRSprite.PlayCount = 0;
        mRSprite.Play();

        // The cursor starts hidden, and SetState is what shows it.
        mView.SetActive(false);
        return true;
    }

    public void SetState(bool tShow, float x, float r, float w)
    {
        // Returns early when visibility already matches, so calling it with tShow true on a cursor
        // already shown does not move it.
        if(mView.GetActive() == tShow)
        {
            return;
        }
        if(!tShow)
        {
            mView.SetActive(false);
            return;
        }
        mView.SetActive(true);
        // Example: x = 300, r = 50 and w = 120 put the cursor at (250, 1382) and its halves at -60
        // and +60.
        mView.SetLocation(x-r, 1382);
        mLView.SetLocation(-w/2, 0);
        mRView.SetLocation(w/2, 0);
    }

    public void Pause()
    {
        mLSprite.Pause();
        mRSprite.Pause();
    }

    public void Play()
    {
        mLSprite.Play();
        mRSprite.Play();
    }

    public void SetAnimationSpeed(float tSpeed)
    {
        mLSprite.Speed = tSpeed;
        mRSprite.Speed = tSpeed;
    }
}
