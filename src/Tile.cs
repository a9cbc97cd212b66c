/*
 * View for one TileData. Update polls the data's flags each frame, clears each flag and runs the
 * matching animation: move to the grid cell, swap the sprite, pulse with a fading union effect,
 * destroy at once, or fly into the merge target and then destroy. Flags can be raised elsewhere,
 * including from an EasyTimer thread, and are consumed here on the main thread.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Timers;

public class Tile : MonoBehaviour
{
    // データ
    public TileData data;
	// 合体するときに出るエフェクト
    public GameObject fx;

    /// <summary>
    /// True from onUnion until the fade finishes, so onFinished hides fx only after a union.
    /// </summary>
    private bool isFxUnion;

    // 描画系
    public static int depth = 0;

    // 初期化
    void Start()
    {
    }

    //--------------------------------------
	// タイルの初期化
    public void init(TileData data)
    {
        this.data = data;
    }

    // タイル移動
    private void onUpdate()
    {
		// 移動--
        double x = (data.i + 0.5) * TileData.TILE_WIDTH;
        // Column i and row ii map to the cell centre, with y going negative as rows go down. For
        // example, i = 2 gives x = 2.5 × 45.7 = 114.25.
        double y = -(data.ii + 0.5) * TileData.TILE_HEIGHT;
        iTween.MoveTo(gameObject, iTween.Hash(
			"x", x,
            "y", y,
			"islocal", true,
			"easeType", "easeInSine",
			"time", 0.25
        ));
    }
    // タイルタイプ変更
    public void onTypeUpdate()
    {
        UISprite sprite = GetComponent<UISprite>();
        // Type 0 shows "block1". Types at or beyond COUNT_BLOCK - 1 reuse the sprite "block" +
        // COUNT_BLOCK.
        int a = Math.Min((int)data.Type + 1, GameData.COUNT_BLOCK);
        sprite.spriteName = "block" + a;

        sprite.depth = 1;
    }
    // タイルの合体
    public void onUnion()
    {
		UISprite spr = GetComponent<UISprite>();
		// The static counter is shared by all tiles, so each union tile and its effect draw above
		// earlier ones.
		++depth;
		spr.depth = depth;
		iTween.ScaleTo(gameObject, iTween.Hash(
            "x", 1.5f,
            "y", 1.5f,
			"islocal", true,
			"easeType", "easeInSine",
			"time", 0.1
		));
		// Its 0.1 s delay starts this tween as the 1.5× grow ends, which gives a grow-then-shrink
		// pulse.
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 1,
			"y", 1,
			"islocal", true,
			"easeType", "easeInSine",
			"time", 0.1,
			"delay", 0.1
		));
        isFxUnion = true;
		UISprite fxSprite = fx.GetComponent<UISprite>();
		fxSprite.depth = depth;
        fxSprite.alpha = 1;
        fx.SetActive(true);
		TweenAlpha ta = TweenAlpha.Begin(fx, 0.1f, 0);
		// Set replaces any earlier finish callback on this tween.
		EventDelegate.Set(ta.onFinished, new EventDelegate(this, "onFinished"));
    }
    void onFinished()
    {
        if(isFxUnion == true){
            isFxUnion = false;
            fx.SetActive(false);
        }
    }
    // タイルのすもっしゅ！(mergeパターンだけ利用可能)
    private void onDie()
    {
        // Moves toward the world position of the merge target's mc; TileData.die checked that mc
        // was non-null before raising isDie.
        double x = data.merge.mc.transform.position.x;
        double y = data.merge.mc.transform.position.y;
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", x,
            "y", y,
            "easeType", "easeOutSine",
            "time", 0.2f
        ));

        iTween.RotateTo(gameObject, iTween.Hash(
            "z", -180,
            "easeType", "easeOutSine",
            "time", 0.2f
		));
        // Destroys the tile 0.2 s later, when the move and spin tweens end.
        StartCoroutine("onRemoveLater");



        UISprite sprite = GetComponent<UISprite>();
        sprite.depth = 0;
    }

    private void onRemove()
    {
        Destroy(gameObject);
    }
    // onRemoveを遅延させる
    IEnumerator onRemoveLater()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(gameObject);
    }

    void Update()
    {
		// Flags are checked in a fixed order, and each is cleared before acting so it fires once
		// per raise.
		if(data != null)
		{
            if (data.isUpdate)
            {
                data.isUpdate = false;
                onUpdate();
            }
            if (data.isTypeUpdate)
            {
                data.isTypeUpdate = false;
                onTypeUpdate();
            }
            if (data.isUnion)
            {
                data.isUnion = false;
                onUnion();
            }
            if (data.isRemove)
            {
                data.isRemove = false;
                onRemove();
            }
            if (data.isDie)
            {
                data.isDie = false;
                onDie();
            }
		}
    }
}
