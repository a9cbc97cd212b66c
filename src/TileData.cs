/*
 * Model for one tile: its type, grid cell (i, ii), merge target, and the one-shot flags read by
 * Tile.Update. Setting Type or calling update, die or remove only raises flags; the view does the
 * work on its next frame. For a tile with a merge target, die sets isDie at once and isRemove one
 * second later through EasyTimer.
 */
using UnityEngine;

using System.Timers;
using System;

public class TileData
{
    // デリゲート
    public delegate void TileUpdate();
    public event TileUpdate onUpdate;

    // 位置
    public static float TILE_WIDTH = 45.7f;
    public static float TILE_HEIGHT = 45.7f;

    private uint type;
    // タイルの種類
    public uint Type
    {
        get { return type; }
        set
        {
            // Assigning the same type raises no flag, so the sprite is not redrawn.
            if (type != value)
            {
                isTypeUpdate = true;
                type = value;
            }
        }
    }
    public int i;
    public int ii;

    // 選択してるかどうか
    public bool selected;
    // mergeパターンのために、どこと合体するか控える
    public TileData merge;
    // mergeパターンのとき、どこに吸い込まれていくか控える。
    public GameObject mc;

    IDisposable interval;


    // 遅延処理用。あれをそのまま使うとチック音がバグる。。
    public bool isUpdate;
    public bool isTypeUpdate;
    public bool isUnion;
    public bool isRemove;
    public bool isDie;

    // 初期化
    public void Start()
    {
    }

    //--------------------------------------
    // タイルタイプ変更
    public void update()
    {
		// If GameData.updateType returns true and no ad is showing, GemGame receives onNext. The
		// move flag is raised either way.
		bool updatedType = GameData.updateType(type);
		if(updatedType && !GemGame.IsShowPlayAD)	{
			GemGame.instance.SendMessage("onNext");
		}


        isUpdate = true;
    }

    // ミスった時に、1秒間ふっとぶ処理
    public void die()
    {
        // マージーーパターンなら、mcがnullじゃないかも
        if (merge != null)
        {
            // すでに消えていたら、無視する。
            if (merge.mc != null)
            {
                isDie = true;
                // The timer callback only raises isRemove; Tile.Update acts on it on the main
                // thread.
                interval = EasyTimer.SetTimeout(() =>
                {
                    remove();
                }, 1000);
            }
        }
        else
        {
            // Without a merge target, removal is immediate.
            remove();
        }
    }
    // 削除
    public void remove()
    {
        isRemove = true;
    }
}
