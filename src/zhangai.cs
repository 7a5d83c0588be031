/*
 * At spawn, turns this obstacle's collider into a trigger if any of four GameManager flags is set,
 * so it no longer blocks the player.
 */
using UnityEngine;

public class zhangai : MonoBehaviour {

	void Start () {
        if (GameManager.isinvisibleandspeed || GameManager.isenergy || GameManager.issaved || GameManager.isheadstart)
        {
            // Checked only in Start, so flags that change later do not affect obstacles that
            // already exist.
            if (!collider.isTrigger)
            {
                collider.isTrigger = true;
            }
        }
	}
}
