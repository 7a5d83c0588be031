/*
 * Each instance sits on one reusable tunnel segment listed in LevelMap.hangdaoobj. When the player
 * enters it on a hangdao map, it destroys what it spawned last time. It then moves its parent so
 * it follows LevelMap.maptofollow and spawns a new obstacle with an optional scroll and prop. The
 * last segment in the list counts a full pass in mapcount, and once mapcount passes hangdaomax
 * LevelMap.guodu starts a transition. During that transition (isguodu), LateUpdate on every
 * segment swaps its objects for a fresh zhangai obstacle.
 */
using UnityEngine;

public class hangdaotrigger : MonoBehaviour {
	
    GameObject map;
    public Transform Parent;
    public LevelMap mapinstance;
    public Transform zhangai;
    public Transform gunshi;
    public Transform scroll;
    public Transform prop;
    public Transform reddoor;
	void Start () {
        // The LevelMap is found through the object tagged map, so exactly that object must carry
        // the component.
        map = GameObject.FindWithTag("map");
        Parent = this.transform.parent;
		mapinstance = map.GetComponent<LevelMap>();
	}

    void LateUpdate()
    {
        // During a transition each piece swaps its objects for a fresh obstacle. The last piece to
        // do so, whatever the order of their LateUpdates, clears isguodu.
        if (mapinstance.isguodu)
        {
            if (mapinstance.curmaptype == Maptype.hangdao)
            {
                destroyobj();
                showzhangai();

                if (++mapinstance.guoducount == mapinstance.hangdaoobj.Length)
                {
                    mapinstance.isguodu=false;
                }
            }
        }
    }

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
            if (mapinstance.curmaptype != Maptype.hangdao)
            {
                return;
            }
            
            destroyobj();
            UpdateMap();
            showhangdaozhangai();

            // Only the last segment advances mapcount, so mapcount counts passes through the whole
            // set of segments.
            if (Parent == mapinstance.hangdaoobj[mapinstance.hangdaoobj.Length - 1])
            {
                mapinstance.mapcount++;
            }

            // This runs after UpdateMap, so the final pieces are placed at mapcount == hangdaomax,
            // and the transition starts one pass later.
            if(mapinstance.mapcount>mapinstance.hangdaomax)
			{
				mapinstance.guodu();
			}
		}
	}

    /// <summary>
    /// The fields hold what this segment spawned on its previous pass, and any field never set is
    /// skipped.
    /// </summary>
    void destroyobj()
    {
        if (this.zhangai != null)
        {
            Destroy(this.zhangai.gameObject);
        }
        if (gunshi != null)
        {
            Destroy(gunshi.gameObject);
        }
        if (this.scroll != null)
        {
            Destroy(this.scroll.gameObject);
        }
        if (prop != null)
        {
            Destroy(prop.gameObject);
        }
        if (reddoor != null)
        {
            Destroy(reddoor.gameObject);
        }
    }

    void UpdateMap()
    {
        if (mapinstance.mapcount < mapinstance.hangdaomax)
        {
            // This puts the parent's start marker on the end of the followed segment: end +
            // (position − start). For example, end z 1000 with the parent at z 0 and start at z
            // −50 gives z 1050. This segment then becomes the one the next segment follows.
            this.Parent.position = mapinstance.maptofollow.FindChild("end").position + this.Parent.position - this.Parent.FindChild("start").position;
            mapinstance.maptofollow = this.Parent;
            if (mapinstance.mapcount == 1 && this.Parent == mapinstance.hangdaoobj[0])//管道侧坑只出现第一次
            {
                for (int i = 0; i < mapinstance.muqiaoobj.Length; i++)
                {
                    mapinstance.muqiaoobj[i].gameObject.SetActiveRecursively(false);
                }
            }
        }
        else if (mapinstance.mapcount == mapinstance.hangdaomax)
        {
            if (this.Parent == mapinstance.hangdaoobj[0])
            {
                this.Parent.position = mapinstance.maptofollow.FindChild("end").position + this.Parent.position - this.Parent.FindChild("start").position;
                mapinstance.maptofollow = this.Parent;
                showgunshi();

                reddoor = Instantiate(mapinstance.door) as Transform;
                reddoor.parent = Parent;
                reddoor.localPosition = new Vector3(4.652884f, -449.8f, -861.2f);
            }
        }
    }

    void showhangdaozhangai()
    {
        // Below hangdaomax even passes get a zhangai obstacle and odd passes a gunshi. From the
        // limit on, nothing is spawned here.
        if (mapinstance.mapcount < mapinstance.hangdaomax)
        {
            if (mapinstance.mapcount % 2 == 0)
            {
                showzhangai();
            }
            else if (mapinstance.mapcount % 2 == 1)
            {
                showgunshi();
            }
        }
    }

    void showzhangai()
    {
        // Integer Random.Range excludes its upper bound, so a scroll comes 1 time in 3 and a prop
        // 1 time in 6.
        zhangai = Instantiate(mapinstance.hangdaozhangai) as Transform;
        zhangai.parent = Parent;
        zhangai.localPosition = new Vector3(0, 5.340576E-05f, 0.3204346f);
        if (Random.Range(0, 3) == 0)
        {
            Vector3 juanzhouPos0 = new Vector3(17.54388f, -130.3242f, -263.8715f);
            Vector3 juanzhouPos1 = new Vector3(-11.87323f, -127.9045f, -264.6149f);
            showjuanzhou(juanzhouPos0, juanzhouPos1);
        }
        if (Random.Range(0, 6) == 0)
        {
            Vector3 propPos = new Vector3(0, -84.75382f, 842.8695f);
            showprop(propPos);
        }
    }

    void showgunshi()
    {
        int index = 0;
        // Before the limit the variant is 0 or 1. At the limit it is index 2, so gunshiarr needs
        // at least three entries.
        if (mapinstance.mapcount < mapinstance.hangdaomax)
        {
            index = Random.Range(0, 2);
        }
        else if (mapinstance.mapcount == mapinstance.hangdaomax)
        {
            index = 2;
        }


        gunshi = Instantiate(mapinstance.gunshiarr[index]) as Transform;
        gunshi.parent = Parent;
        gunshi.localPosition = Vector3.zero;
        // Variant 0 has a 1-in-4 scroll and a 1-in-6 prop, variant 1 has 1-in-3 and 1-in-4, and
        // variant 2 gets neither.
        if (index == 0)
        {
            if (Random.Range(0, 4) == 0)
            {
                Vector3 juanzhouPos0 = new Vector3(17.54388f, -130.3242f, -617.5791f);
                Vector3 juanzhouPos1 = new Vector3(-11.87323f, -127.9045f, -618.3225f);
                showjuanzhou(juanzhouPos0, juanzhouPos1);
            }
            if (Random.Range(0, 6) == 0)
            {
                Vector3 propPos = new Vector3(-48.42828f, -84.75382f, 127.0166f);
                showprop(propPos);
            }
        }
        else if (index == 1)
        {
            if (Random.Range(0, 3) == 0)
            {
                Vector3 juanzhouPos0 = new Vector3(-16.92896f, -130.3242f, -590.3331f);
                Vector3 juanzhouPos1 = new Vector3(-46.34607f, -127.9045f, -591.0765f);
                showjuanzhou(juanzhouPos0, juanzhouPos1);
            }
            if (Random.Range(0, 4) == 0)
            {
                Vector3 propPos = new Vector3(44.55402f, -84.75382f, 438.6228f);
                showprop(propPos);
            }
        }
    }

    /// <summary>
    /// Picks one of the first two juanzhouarr prefabs and places it at the matching position from
    /// the caller's pair.
    /// </summary>
    void showjuanzhou(Vector3 juanzhouPos0, Vector3 juanzhouPos1)
    {
        int i = Random.Range(0, 2);
        scroll = Instantiate(mapinstance.juanzhouarr[i]) as Transform;
        scroll.parent = Parent;
        if (i == 0)
        {
            scroll.localPosition = juanzhouPos0;
        }
        else if (i == 1)
        {
            scroll.localPosition = juanzhouPos1;
        }
    }

    void  showprop(Vector3 propPos)
    {
        // One of the first three proparr prefabs is picked with equal chance.
        prop = Instantiate(mapinstance.proparr[Random.Range(0, 3)]) as Transform;
        prop.parent = Parent;
        prop.localPosition = propPos;
    }
}
