/*
 * Spawns up to max_count particle sprites under this object, on roughly one frame in five. As the
 * count grows it lowers the shared Particle.more_speed.
 */
using System;
using UnityEngine;

public class PopParticle : MonoBehaviour
{
	public GameObject prefab;
	private uint count;
	public uint max_count = 60;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (count < max_count) {
			if (UnityEngine.Random.Range (0, 5) == 0) {
				createParticle ();
			}
			
			// Speed falls linearly: 60 of 60 left gives 7.5 and 30 left gives 3.75. It stops
			// updating once count reaches max_count.
			Particle.more_speed = Mathf.Max (max_count - count, 0) / max_count * 7.5f;
		}
	}
	
	void createParticle ()
	{
		count++;
		
		GameObject _gameObject = (GameObject)Instantiate (prefab);
		_gameObject.transform.parent = gameObject.transform;
		_gameObject.transform.localPosition = new Vector3 (0, 0, 0);
		_gameObject.transform.localScale = new Vector2 (1, 1);
		
		UISprite sprite = _gameObject.GetComponent<UISprite> ();
		int type = UnityEngine.Random.Range (1, 7);
		sprite.spriteName = "particle_" + type;
		
		sprite.depth = 10;
	}
	
}
