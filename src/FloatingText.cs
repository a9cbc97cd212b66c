/*
 * Shows a "+score" label 100 units above a tile. The label pops in with an elastic scale, then
 * moves and destroys itself. init waits half a second before moving the label to a fixed point.
 * init2 moves it at once, 50 units further up. Both hook onFinished to the NGUI position tween so
 * the object is removed when the move ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FloatingText : MonoBehaviour
{

    public void init(int score, TileData tileData)
    {
        UILabel label = this.GetComponent<UILabel>();
        label.text = "+" + score;
        // Uses the shared static Tile.depth.
        label.depth = Tile.depth; 
        Vector3 position = tileData.mc.transform.localPosition;
        position.y += 100f;


        // Resetting to 1 first matters because ScaleFrom animates from 0.01 back to the current
        // scale, so any leftover scale would become the final size.
        this.transform.localScale = new Vector2(1, 1);
        this.transform.localPosition = position;

        // 出现效果 这个效果确实比较好玩啊
        iTween.ScaleFrom(this.gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "islocal", true, "easeType", "easeOutElastic", "time", 1.0f));
        
        // 开始动画
        StartCoroutine("tween");
    }

    IEnumerator tween()
    {
        // The pop lasts 1 second, so the move starts halfway through it.
        yield return new WaitForSeconds(0.5f);
        TweenPosition tw = TweenPosition.Begin(this.gameObject, 1f, new Vector3(321f, 170f));
        // 设置监听函数
        tw.onFinished.Add(new EventDelegate(this, "onFinished"));
    }

    public void init2(int score, TileData tileData)
    {
        UILabel label = this.GetComponent<UILabel>();
        label.text = "+" + score;
        label.depth = Tile.depth;
        Vector3 position = tileData.mc.transform.localPosition;
        position.y += 100f;

        this.transform.localScale = new Vector2(1, 1);
        this.transform.localPosition = position;
        // 出现效果 这个效果确实比较好玩啊
        iTween.ScaleFrom(this.gameObject, iTween.Hash("x", 0.01f, "y", 0.01f, "islocal", true, "easeType", "easeOutElastic", "time", 1.0f));
        // localPosition was already set from the earlier value, so this only changes the tween
        // target, which ends up 150 units above the tile.
        position.y += 50f;
        TweenPosition tw = TweenPosition.Begin(this.gameObject, 1f, position);
        // 设置监听函数
        tw.onFinished.Add(new EventDelegate(this, "onFinished"));
    }

    /// <summary>
    /// This is reached by name through EventDelegate, so renaming it stops the cleanup.
    /// </summary>
    private void onFinished()
    {
        Destroy(this.gameObject);
    }

}
