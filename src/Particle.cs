/*
 * Moves a falling decorative sprite: it starts at a random x across a 640-wide area, then each
 * frame falls, spins and shrinks until it is destroyed. The static more_speed adds the same extra
 * fall speed to every particle.
 */
using UnityEngine;

public class Particle : MonoBehaviour {
    public float speed = 0;
    public float _r = 0;
    public static float more_speed = 0;
    UISprite spr;
	void Start () {
        Vector3 pos = transform.localPosition;
        // Integer Random.Range excludes its upper bound, so x ranges from -320 to 319.
        pos.x = Random.Range(0, 640) - 320;
        transform.localPosition = pos;

        // Both bounds are ints, so the integer overload is used and the result is 1.
        speed = Random.Range(1, 2);
        if (Random.Range(0, 2) == 0)
        {
            _r = 2;
        }
        else
        {
            _r = -2;
        }
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = transform.localPosition;
        // Units per frame, not per second, so fall speed depends on frame rate.
        pos.y -= speed + more_speed;
        transform.localPosition = pos;

        transform.Rotate(new Vector3(0, 0, _r));


        Vector3 scl = transform.localScale;
        scl.x -= 0.005f;
        scl.y -= 0.005f;
        transform.localScale = scl;

        // From a scale of 1, losing 0.005 per frame, the particle is destroyed on the 181st frame.
        if (scl.x < 0.1)
        {
            Destroy(gameObject);
        }
	}
}
