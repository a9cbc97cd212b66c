/*
 * Manages the queue of upcoming tiles, where buffer[0] is the next one. push tops the queue up
 * with random tiles and slides them into place; pop removes the front tile and returns its type.
 * The contents are saved to PlayerPrefs as comma-separated types, and Start restores them before
 * refilling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TileList : MonoBehaviour {

	public List<GameObject> buffer;
	public GameObject prefab;
	public uint bufferCount = 3;

	void Start () {
        loadTileList();
		// Loaded tiles come first and push only tops up. For example, 2 saved tiles with
		// bufferCount 3 add 2 random ones.
		push();
	}

	void Update () {

	}
	public int getType()
	{
		var obj = buffer[0];
		// Unity's object test treats a destroyed object as false, which returns -1. An empty
		// buffer throws on buffer[0].
		if(obj)
		{
			var tile = obj.GetComponent<Tile>();
			return (int)tile.data.Type;
		}
		return -1;
	}

	public int pop()
	{
		var obj = buffer[0];
		if(obj)
		{
			var tile = obj.GetComponent<Tile>();
			var type = tile.data.Type;

			buffer.RemoveAt(0);
			Destroy(obj);

			// Types below GameData.type_start return -1 even though the tile was still removed.
			if(type >= GameData.type_start)
			{
				return (int)type;
			}
		}

		return -1;
	}

	public void push()
	{
		// Fills to bufferCount + 1 tiles; with bufferCount 3 that is 4 tiles.
		while(buffer.Count < bufferCount + 1)
		{
			var type = randBlock();

			var obj = createBlock(type);
			buffer.Add(obj);
		}
		align();
	}

	public void changeType(int type)
	{
		var obj = buffer[0];
		if(obj)
		{
			var tile = obj.GetComponent<Tile>();

			tile.data.Type = (uint)type;
		}
	}

	public void removeOldTile()
	{
	}

	public void reset()
	{
		var len = buffer.Count;
		// Always reads index 0, because each RemoveAt shifts the remaining items down.
		for(int i=0; i<len; i++)
		{
			var obj = buffer[0];
			buffer.RemoveAt(0);
			Destroy(obj);
		}
		push();

		gameObject.SetActive(true);
	}

	private uint randBlock()
	{
		uint type;
		// max_typeが2以下の時は、特別に1・2をランダムで設定する
		if(GameData.max_type <= 2)
		{
			// Truncation yields 0 or 1 for Random.value below 1.
			type = (uint)(UnityEngine.Random.value*2);
		}
		else
		{
			// For example, max_type 5 gives value × 4, so types 0 to 3.
			type = (uint)(UnityEngine.Random.value*(GameData.max_type-1));
		}

		return type;
	}
	private GameObject createBlock(uint type)
	{
		var obj = Instantiate(prefab) as GameObject;

		obj.transform.parent = transform;
		obj.transform.localScale = new Vector2(0.6f,0.6f);

		obj.transform.position = new Vector3(0,0,0);
		var tile = obj.GetComponent<Tile>();
		tile.data = new TileData();
		tile.data.Type = type;
		obj.transform.parent = transform;
		obj.transform.Translate(transform.position);

		return obj;
	}

	private void align()
	{
		var len = buffer.Count;
		for(int i=0; i < len; i++)
		{
			var obj = buffer[i];
			// New tiles sit at x near 0, so they are shifted 400 to the right first and slide in
			// from there; tiles already placed tween from where they are.
			if(obj.transform.localPosition.x <= 1)
			{
				var pos = obj.transform.localPosition;
				pos.x += 400;
                obj.transform.localPosition = pos;
			}
			// Slot x positions are 0, 110, 190 and 270 for indices 0 to 3.
			double x = (i == 0 ? 0 : i * 80 + 30);
			iTween.MoveTo(obj, iTween.Hash(
				"x", x,
				"islocal", true,
				"easeType", "easeOutCubic",
				"time", 1
			));
		}
	}

    public void saveTileList()
    {
        var str = string.Empty;
        for (int i=0; i<buffer.Count; i++)
        {
            var obj = buffer[i];
			if(obj != null)
			{
				var tile = obj.GetComponent<Tile>();
				str += tile.data.Type;
			}
            // A comma is written for every slot, even a null one, and loadTileList skips the empty
            // entries. For example, "3,0,5,1,".
            str += ",";
        }
        PlayerPrefs.SetString("save_tile_list", str);
    }
    private void loadTileList()
    {
		if(PlayerPrefs.HasKey("save_tile_list"))
		{
			var list = PlayerPrefs.GetString("save_tile_list");
			var arr = list.Split(',');

			for(int i=0; i < arr.Length; i++)
			{
				if(arr[i] != string.Empty)
				{
					var type = uint.Parse(arr[i]);
					var obj = createBlock(type);
					buffer.Add(obj);
				}
			}
			align();
		}
    }
}
