/*
 * Recycles track sections of the zhulin map; each section carries this trigger. When the player
 * enters a section, its old spawns are cleared, it is moved onto the end of the current track and
 * it is refilled with random bamboo, a zhujian, pickups or a guangquan. It shares mapcount,
 * maptofollow, isguodu and zhulinobj with LevelMap, so sections chain end to start and the count
 * decides when the red door appears and guodu starts.
 */
using System.Collections;
using UnityEngine;

public class zhulintrigger : MonoBehaviour
{
	/// <summary>
	/// Object tagged map, fetched again in Start and InitMapNode; its LevelMap holds the shared
	/// track state.
	/// </summary>
	private GameObject map;

	/// <summary>
	/// Instances spawned into this section; destroyobj destroys each one that is still set before
	/// every refill.
	/// </summary>
	public Transform bamboo;

	public Transform zhujian;

	public Transform juanzhou;

	public Transform guangquan;

	public Transform prop;

	public Transform door;

	public LevelMap mapinstance;

	public Transform Parent;

	/// <summary>
	/// Set only on the section that closes the forest; destroyobj clears it too.
	/// </summary>
	public Transform reddoor;

	/// <summary>
	/// Shared by all sections. It is rolled from 0 to 3 when the player enters zhulinobj[0], and
	/// showprop uses it as an index into zhulinobj.
	/// </summary>
	public static int proppiece;

	private void Start()
	{
		this.Parent = base.transform.parent;
		this.map = GameObject.FindWithTag("map");
		this.mapinstance = this.map.GetComponent<LevelMap>();
	}

	/// <summary>
	/// Re-reads the parent and LevelMap, then clears and refills this section. The first two
	/// zhulinobj sections are left empty.
	/// </summary>
	public void InitMapNode()
	{
		this.Parent = base.transform.parent;
		this.map = GameObject.FindWithTag("map");
		this.mapinstance = this.map.GetComponent<LevelMap>();
		this.destroyobj();
		if (this.Parent != this.mapinstance.zhulinobj[0] && this.Parent != this.mapinstance.zhulinobj[1])
		{
			this.showzhudui();
			this.showguangquan();
		}
	}

	/// <summary>
	/// While isguodu is set on the zhulin map, each section that runs clears and refills itself.
	/// Once the last zhulinobj entry has refilled, it clears the flag, so sections running after it
	/// in that frame see false and skip.
	/// </summary>
	private void LateUpdate()
	{
		if (!this.mapinstance.isguodu)
		{
			return;
		}
		if (this.mapinstance.curmaptype != Maptype.zhulin)
		{
			return;
		}
		if (this.mapinstance.isguodu)
		{
			this.destroyobj();
			if (this.Parent != this.mapinstance.zhulinobj[0])
			{
				this.showzhudui();
				this.showguangquan();
			}
			if (this.Parent == this.mapinstance.zhulinobj[this.mapinstance.zhulinobj.Length - 1])
			{
				this.mapinstance.isguodu = false;
			}
		}
	}

	private void ShakeComplete()
	{
		GameObject.FindWithTag("MainCamera").transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The order matters here. destroyobj clears the old spawns before UpdateMap moves the section
	/// and the show methods add new ones. UpdateMap and showzhulinzhangai both read mapcount before
	/// the increment below.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (GameManager.isrestart)
		{
			return;
		}
		if (other.tag == "Player")
		{
			if (this.mapinstance.curmaptype != Maptype.zhulin)
			{
				return;
			}
			// A new proppiece is rolled only as the first section is entered, so that pick holds
			// for the sections that follow.
			if (this.Parent == this.mapinstance.zhulinobj[0])
			{
				zhulintrigger.proppiece = Random.Range(0, 4);
			}
			this.destroyobj();
			this.UpdateMap();
			this.showzhulinzhangai();
			this.showguangquan();
			// Only zhulin_keng sections count. Example: with zhulinmax 10, a keng section entered
			// at mapcount 10 raises it to 11 and calls guodu.
			if (this.Parent.tag == "zhulin_keng")
			{
				this.mapinstance.mapcount++;
			}
			if (this.mapinstance.mapcount > this.mapinstance.zhulinmax && this.Parent.tag == "zhulin_keng")
			{
				this.mapinstance.guodu();
			}
		}
	}

	private void OnTriggerExit()
	{
	}

	/// <summary>
	/// The fields are not reset. A later call skips instances Unity has already destroyed, because
	/// those compare equal to null.
	/// </summary>
	private void destroyobj()
	{
		if (this.bamboo != null)
		{
			Destroy(this.bamboo.gameObject);
		}
		if (this.zhujian != null)
		{
			Destroy(this.zhujian.gameObject);
		}
		if (this.juanzhou != null)
		{
			Destroy(this.juanzhou.gameObject);
		}
		if (this.prop != null)
		{
			Destroy(this.prop.gameObject);
		}
		if (this.guangquan != null)
		{
			Destroy(this.guangquan.gameObject);
		}
		if (this.reddoor != null)
		{
			Destroy(this.reddoor.gameObject);
		}
	}

	/// <summary>
	/// Places this section so its start child sits on the end child of maptofollow, then makes it
	/// the new maptofollow. Example: if that end is at z 1000 and this section's start is 50 ahead
	/// of its pivot, the pivot lands at z 950.
	/// </summary>
	private void UpdateMap()
	{
		if (this.mapinstance.mapcount < this.mapinstance.zhulinmax)
		{
			this.Parent.position = this.mapinstance.maptofollow.FindChild("end").position + this.Parent.position - this.Parent.FindChild("start").position;
			this.mapinstance.maptofollow = this.Parent;
			// At mapcount 1, entering zhulinobj[0] deactivates every shuimianobj entry and its
			// children.
			if (this.mapinstance.mapcount == 1 && this.Parent == this.mapinstance.zhulinobj[0])
			{
				for (int i = 0; i < this.mapinstance.shuimianobj.Length; i++)
				{
					this.mapinstance.shuimianobj[i].gameObject.SetActiveRecursively(false);
				}
			}
		}
		else if (this.mapinstance.mapcount == this.mapinstance.zhulinmax && this.Parent == this.mapinstance.zhulinobj[0])
		{
			// At mapcount equal to zhulinmax only zhulinobj[0] is moved, and it receives a copy of
			// LevelMap.door at a fixed local offset. Other sections stay where they are.
			this.Parent.position = this.mapinstance.maptofollow.FindChild("end").position + this.Parent.position - this.Parent.FindChild("start").position;
			this.mapinstance.maptofollow = this.Parent;
			this.reddoor = Instantiate(this.mapinstance.door) as Transform;
			this.reddoor.parent = this.Parent;
			this.reddoor.localPosition = new Vector3(3.820152f, -438.6235f, -1544.543f);
		}
	}

	/// <summary>
	/// Chooses the obstacle while mapcount is below zhulinmax: a zhujian at zhulinmax/2-1 and at
	/// zhulinmax-1, bamboo otherwise. Example: with zhulinmax 10 the zhujian appears at counts 4
	/// and 9.
	/// </summary>
	private void showzhulinzhangai()
	{
		if (this.mapinstance.mapcount < this.mapinstance.zhulinmax)
		{
			if (this.mapinstance.mapcount == this.mapinstance.zhulinmax / 2 - 1 || this.mapinstance.mapcount == this.mapinstance.zhulinmax - 1)
			{
				this.showzhujian();
			}
			else
			{
				this.showzhudui();
			}
		}
	}

	/// <summary>
	/// Spawns one bamboo variant, chosen by the section tag, at a fixed local position for each
	/// index. A section with neither tag gets none.
	/// </summary>
	private void showzhudui()
	{
		if (this.Parent.tag == "zhulin_direct")
		{
			// The integer Random.Range excludes its upper bound, so this draws 2 to 6. Index 7 is
			// forced until GameManager.ispassed is set.
			int bambooIndex = Random.Range(2, 7);
			if (!GameManager.ispassed)
			{
				bambooIndex = 7;
			}
			this.bamboo = Instantiate(this.mapinstance.bambooarr[bambooIndex]) as Transform;
			this.bamboo.parent = this.Parent;
			// Each direct variant also passes a pickup position to showprop; indices 3 and 7 share
			// a layout.
			if (bambooIndex == 2)
			{
				this.bamboo.localPosition = new Vector3(-1.258789f, -78.35704f, -31.08209f);
				Vector3 propPos = new Vector3(43.05737f, -80.47612f, 217.6772f);
				this.showprop(propPos);
			}
			else if (bambooIndex == 3 || bambooIndex == 7)
			{
				this.bamboo.localPosition = new Vector3(-34.07764f, -78.35707f, 289.0156f);
				Vector3 propPos = new Vector3(0f, -80.47612f, 217.6772f);
				this.showprop(propPos);
			}
			else if (bambooIndex == 4)
			{
				this.bamboo.localPosition = new Vector3(8.175537f, -77.00714f, 193.2732f);
				Vector3 propPos = new Vector3(-43.41846f, -80.47612f, 144.865f);
				this.showprop(propPos);
			}
			else if (bambooIndex == 5)
			{
				this.bamboo.localPosition = new Vector3(3.343994f, -77.17479f, 245.7542f);
				Vector3 propPos = new Vector3(-43.41846f, -80.47612f, 217.6772f);
				this.showprop(propPos);
			}
			else if (bambooIndex == 6)
			{
				this.bamboo.localPosition = new Vector3(3.887695f, -77.17479f, 392.5151f);
				Vector3 propPos = new Vector3(0f, -80.47612f, 217.6772f);
				this.showprop(propPos);
			}
		}
		if (this.Parent.tag == "zhulin_keng")
		{
			// Keng sections draw index 0 to 3 and offer no pickup position.
			int bambooIndex = Random.Range(0, 4);
			this.bamboo = Instantiate(this.mapinstance.bambooarr[bambooIndex]) as Transform;
			this.bamboo.parent = this.Parent;
			if (bambooIndex == 0)
			{
				this.bamboo.localPosition = new Vector3(2.964844f, 21.21149f, 332.8164f);
			}
			else if (bambooIndex == 1)
			{
				this.bamboo.localPosition = new Vector3(0.9678955f, 21.10028f, 470.9404f);
			}
			else if (bambooIndex == 2)
			{
				this.bamboo.localPosition = new Vector3(-1.954468f, 20.54553f, 60f);
			}
			else if (bambooIndex == 3)
			{
				this.bamboo.localPosition = new Vector3(-35.90332f, 20.66904f, 361.1475f);
			}
		}
	}

	/// <summary>
	/// Spawns zhujianarr[0] or zhujianarr[1] at a position set by index and section tag.
	/// </summary>
	private void showzhujian()
	{
		int zhujianIndex = Random.Range(0, 2);
		this.zhujian = Instantiate(this.mapinstance.zhujianarr[zhujianIndex]) as Transform;
		this.zhujian.parent = this.Parent;
		if (zhujianIndex == 0)
		{
			if (this.Parent.tag == "zhulin_direct")
			{
				this.zhujian.localPosition = new Vector3(685.653f, -314.363f, 11.26563f);
			}
			else if (this.Parent.tag == "zhulin_keng")
			{
				this.zhujian.localPosition = new Vector3(688.07f, -217.143f, -317.071f);
			}
		}
		else if (zhujianIndex == 1)
		{
			if (this.Parent.tag == "zhulin_direct")
			{
				this.zhujian.localPosition = new Vector3(-685.6558f, -315.216f, 404.8099f);
			}
			else if (this.Parent.tag == "zhulin_keng")
			{
				this.zhujian.localPosition = new Vector3(-685.3f, -217.1432f, 316.9661f);
			}
		}
		// Child renderers start disabled, so the object is invisible when spawned.
		foreach (Transform child in this.zhujian)
		{
			child.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Only zhulin_keng sections get a guangquan, at a fixed local offset.
	/// </summary>
	private void showguangquan()
	{
		if (this.Parent.tag == "zhulin_keng")
		{
			this.guangquan = Instantiate(this.mapinstance.guangquan) as Transform;
			this.guangquan.parent = this.Parent;
			this.guangquan.localPosition = new Vector3(0f, 122.1663f, -321.0016f);
		}
	}

	private void showprop(Vector3 propPos)
	{
		// Only the piece picked by proppiece spawns a pickup, so at most one piece in a cycle gets one.
		if (this.Parent == this.mapinstance.zhulinobj[zhulintrigger.proppiece])
		{
			// Range(0, 3) picks one of the first three proparr entries.
			this.prop = Instantiate(this.mapinstance.proparr[Random.Range(0, 3)]) as Transform;
			this.prop.parent = this.Parent;
			this.prop.localPosition = propPos;
		}
	}

	/// <summary>
	/// Waits 5.5 s scaled by 400 over the player's speed, then activates the zhujian and its
	/// children if it still exists. Example: at speed 800 the wait is 2.75 s.
	/// </summary>
	private IEnumerator zhujianfall()
	{
		yield return new WaitForSeconds(5.5f / UserController._this.speed * 400f);
		if (this.zhujian != null)
		{
			this.zhujian.gameObject.SetActiveRecursively(true);
		}
	}
}
