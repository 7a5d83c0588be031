/*
 * Pages a panel sideways through six positions, id 0 to 5, 368 units apart, in response to drags.
 * A press arms one move, and each move disarms until the next press.
 */
using UnityEngine;

public class DragRoles : MonoBehaviour
{
	public GameObject panel;

	private bool active;

	private int id;

	private void Start()
	{
	}

	private void OnEnable()
	{
		this.id = 0;
	}

	private void OnDrag(Vector2 delta)
	{
		if (this.active)
		{
			if (delta.x < -5f)
			{
				if (this.id < 5)
				{
					this.id++;
					// Example: at id 2 the panel tweens to x = -736 over 0.6 s.
					TweenPosition.Begin(this.panel, 0.6f, new Vector3(-368 * this.id, 0f, 0f)).method = UITweener.Method.EaseInOut;
					this.active = false;
				}
			}
			else if (delta.x > 5f && this.id > 0)
			{
				this.id--;
				TweenPosition.Begin(this.panel, 0.6f, new Vector3(-368 * this.id, 0f, 0f)).method = UITweener.Method.EaseInOut;
				this.active = false;
			}
		}
		Debug.LogWarning(delta);
	}

	private void OnPress()
	{
		this.active = true;
	}
}
