/*
 * Monster unit with extra motion coroutines. Its animation set comes from the sprite data pool,
 * where a flag picks the enemy or own variant. The coroutines move root along a sine-shaped arc by
 * setting its location every frame. The record passed to SetMonsterData supplies the scale and
 * height that GetBallonPosition reads, so it must be set before that method runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 *  @class  PN_UI_UnitMonster
 *  @brief  モンスタークラス
 *****************************************************************************/
public class PN_UI_UnitMonster : PN_UI_UnitBase {
        public ZUIView statusPanel;
        public PN_P_MonsterData monsterData;


    public void SetMonsterData(PN_P_MonsterData  tMonsterData){
        monsterData=tMonsterData;
    }
    /**
     *  @brief  set animation
     *  @date   2012/11/22
     *  @param  int  tSpriteId
     *  @param  bool tEnemyFlg
     *****************************************************************************/
    protected override void SetupAnimation(int tSpriteId, bool tEnemyFlg) {
        PN_MonsterSprite tGraphics = null;

        if(tEnemyFlg) {
            tGraphics = PN_SpriteDataPool.GetEnemyMonsterSprite(tSpriteId);
        }else{
            tGraphics = PN_SpriteDataPool.GetMonsterSprite(tSpriteId);
        }

        // When the pool has no sprite for the id, the map stays empty and later PlayAnimation
        // calls only log warnings.
        if(tGraphics == null) {
            return;
        }

        mAnimDict.Add("Idle", tGraphics.idle);
        mAnimDict.Add("Attack", tGraphics.attack);
        mAnimDict.Add("Walk", tGraphics.walk);
        mAnimDict.Add("Damage", tGraphics.damage);
        mAnimDict.Add("Stance", tGraphics.stance);
        mAnimDict.Add("Victory", tGraphics.victory);

        PlayAnimation("Idle");
    }

    protected override ZUIView CreateSpriteShadow(SsAnimation tShadow) {
        return PN_MonsterSprite.CreateSpriteView(this.root, -1.0f, tShadow, 0,false, false);
    }

    /**
     *  @brief  再生
     *  @param  Vector2 tFrom
     *  @param  Vector2 tTo
     *  @param  float   tTime
     *  @retval IEnumerator
     *****************************************************************************/
    public IEnumerator IE_PlayJumpReverseMoveAnim(Vector2 tFrom, Vector2 tTo, float tTime) {
        // Unlike the other jump coroutines, this one plays no named animation. It also flips
        // root's X scale as it moves. When tTime is zero or less, the first pass snaps to tTo
        // without dividing.
        float tElapsedTime = 0;
        while(true){
            if(tElapsedTime < tTime){
                //y座標計算
                Vector2 tVec = Vector2.Lerp(tFrom, tTo, tElapsedTime/tTime);
                // The sine of pi times progress rises from 0 to 1 and back to 0, so the Y offset
                // reaches -100 at the midpoint. At progress 0.25 it is about -70.7.
                tVec.y += Mathf.Sin(Mathf.PI * tElapsedTime/tTime )* -100;


                // Maps progress p to an angle for the X scale: 0.75p below 0.5 and 0.75p + 0.25
                // from 0.5 on. The cosine of pi times that falls from 1 to about 0.38, jumps to
                // about -0.38 at the midpoint, and nears -1 at the end, which mirrors the unit
                // horizontally.
                float tRadTime = tElapsedTime/tTime;
                float tAddTime = 0;
                if(tRadTime >= 0.5f){
                    tAddTime += 0.25f;
                }

                tRadTime *= 0.75f;
                tRadTime += tAddTime;

                float tRad = Mathf.PI * tRadTime ;
                root.SetScale(Mathf.Cos(tRad), 1, 1);
                root.SetLocation(tVec);
            }else{
                // Only the location snaps here; the X scale keeps the value from the last frame,
                // near -1.
                root.SetLocation(tTo);
                break;
            }

            yield return null;
            tElapsedTime += Time.deltaTime;
        }
    }

    /**
     *  @brief  再生
     *  @param  Vector2 tFrom
     *  @param  Vector2 tTo
     *  @param  float   tTime
     *  @retval IEnumerator
     *****************************************************************************/
    public IEnumerator IE_PlayJumpMoveAnim(Vector2 tFrom, Vector2 tTo, float tTime) {
        // The same arc as above with a fixed height of 100 and no scale change. It runs between
        // Walk and Idle, and it snaps at once when tTime is zero or less.
        this.PlayAnimation("Walk");

        float tElapsedTime = 0;
        while(true){
            if(tElapsedTime < tTime){
                //y座標計算
                Vector2 vec = Vector2.Lerp(tFrom, tTo, tElapsedTime/tTime);
                vec.y += Mathf.Sin(Mathf.PI * tElapsedTime/tTime )* -100;

                root.SetLocation(vec);
            }else{
                root.SetLocation(tTo);
                break;
            }

            yield return null;
            tElapsedTime += Time.deltaTime;
        }

        this.PlayAnimation("Idle");
    }

    /// <summary>
    /// tHight sets the peak offset of the arc; with tHight 100 this matches IE_PlayJumpMoveAnim.
    /// </summary>
    public IEnumerator IE_PlayHighJumpMoveAnim(Vector2 tFrom, Vector2 tTo, float tTime, float tHight) {
        this.PlayAnimation("Walk");

        float tElapsedTime = 0;
        while(true){
            if(tElapsedTime < tTime){
                //y座標計算
                Vector2 vec = Vector2.Lerp(tFrom, tTo, tElapsedTime/tTime);
                vec.y += Mathf.Sin(Mathf.PI * tElapsedTime/tTime )* -tHight;

                root.SetLocation(vec);
            }else{
                root.SetLocation(tTo);
                break;
            }

            yield return null;
            tElapsedTime += Time.deltaTime;
        }

        this.PlayAnimation("Idle");
    }

    public void PlayFunnyAnimation(float tTime) {
        // The coroutine runs on root, so it ends with root's game object, and Idle is then never
        // restored.
        root.StartCoroutine(IE_PlayFunnyAnimation(tTime));
    }

    private IEnumerator IE_PlayFunnyAnimation(float tTime) {
        this.PlayAnimation("Victory");
        yield return new WaitForSeconds(tTime);
        this.PlayAnimation("Idle");
    }

    /**
     *  @brief  吹き出し位置の取得
     *  @param  bool rootFlg
     *  @retval Vector2
     *****************************************************************************/
    public Vector2 GetBallonPosition(bool rootFlg) {
        // Returns (65535, 65535) when there is no figure view and (0, 0) when the sprite has no
        // part named balloon.
        if(this.figureView == null) {
            return new Vector2(65535,65535);
        }

        SsSprite tSprite = this.figureView.gameObject.GetComponent<SsSprite>();
        SsPart tEmParts = tSprite.GetPart("balloon");
        if(tEmParts == null) {
            return new Vector2(0,0);
        }

        Transform tTransform = tEmParts.CreateTransform();

        float tX = 0;
        float tY = 0;
        // With rootFlg the result is offset by root's location, with 640 added to Y; without it
        // the offset is zero.
        if(rootFlg){
            tX = root.location.x;
            tY = root.location.y+640;
        }
        // X is the part's local X scaled by monsterData.scale and negated. Y subtracts the scaled
        // local Y and half the monster height. For example, local (10, 20) with scale 2, height
        // 100 and rootFlg false gives (-20, -90).
        return new Vector2(tX+tTransform.localPosition.x*monsterData.scale*-1,tY-tTransform.localPosition.y*monsterData.scale-monsterData.height*0.5f);
    }
}
