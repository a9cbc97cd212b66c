/*
 * Lets the player set aside one tile type, once per turn. The first use stores the current type
 * and advances the tile list; later uses swap the current type with the stored one. Input is
 * ignored while a popup is open, the game is paused or the hold has been used, until reset()
 * re-enables it.
 */
using UnityEngine;

public class Hold : MonoBehaviour {
    TileList tileList;
    public GameObject block;
    public bool enable = true;
    /// <summary>
    /// -1 means nothing is held yet.
    /// </summary>
    int value = -1;
    void Start()
    {
        GetComponent<UIButton>().onClick.Add(new EventDelegate(onClickHold));
    }

    public void init(TileList tileList)
    {
        this.tileList = tileList;
        block.SetActive(false);
    }

    public void reset()
    {
        enable = true;
        value = -1;
        block.SetActive(false);
    }

    void onClickHold()
    {
        if (GameData.onPopup || GameData.pause || !enable) return;
        // Read before the list changes, so it is the type that goes into the hold.
        int temp = tileList.getType();
        if (value == -1)
        {
            tileList.pop();
            tileList.push();

            block.SetActive(true);
        }
        else
        {
            tileList.changeType(value);
        }

        value = temp;

        UISprite sprite = block.GetComponent<UISprite>();
        // Sprite names are one-based: type 0 shows "block1".
        sprite.spriteName = "block" + (value+1);

        enable = false;
        SoundMaster.instance.switchOn();
    }

    void Update()
    {
    }
}
