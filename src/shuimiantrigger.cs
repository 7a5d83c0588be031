/*
 * Recycles the map segment that is this object's parent on the water-surface map. When the player
 * enters the trigger while LevelMap's current map type is shuimian, it removes what it spawned
 * last time, moves the segment so its "start" child meets the "end" child of LevelMap.maptofollow,
 * and spawns new obstacles, scrolls, props and roof items at fixed local positions. LevelMap holds
 * the shared chain state: maptofollow, mapcount (raised when the last entry of shuimianobj is
 * entered) and shuimianmax, which stops normal refilling and places the door on shuimianobj[4].
 * While LevelMap.isguodu is set, LateUpdate refills each segment in place and counts it in
 * guoducount.
 */
using UnityEngine;

public class shuimiantrigger : MonoBehaviour {

    /// <summary>
    /// Found in Start by the "map" tag and used only to reach its LevelMap component.
    /// </summary>
    private GameObject map;     //地图
    public Transform Parent;    //本物体的父物体地图
    public LevelMap mapinstance;     //LevelMap类实例
    /// <summary>
    /// Obstacle spawned by showzhangai; kept so destroyobj can remove it at the next refill.
    /// </summary>
    private Transform zhangai;
    public Transform Scroll;
    public Transform JumpScroll;
    public Transform prop;
    /// <summary>
    /// Strip spawned only on the first segment during the first pass. destroyobj does not remove
    /// it; only the transition branch of LateUpdate does.
    /// </summary>
    public Transform tiaoban;
    /// <summary>
    /// Transition strip spawned by showguodutiaoban on the first segment. Both destroyobj and
    /// destroyguodutiaoban remove it.
    /// </summary>
    public Transform guodutiaoban;
    /// <summary>
    /// Door spawned by UpdateMap when mapcount reaches shuimianmax.
    /// </summary>
    public Transform reddoor;
    private Transform guangquan;
    private Transform roofgold;

    void Start()
    {
        // If no object has the "map" tag, map stays null and the GetComponent call below throws.
        map = GameObject.FindWithTag("map");
        Parent = transform.parent;
        mapinstance = map.GetComponent<LevelMap>();
    }

    void LateUpdate()
    {
        // Rebuilds this segment where it stands, without moving it, on every frame that LevelMap
        // flags a transition on the water-surface map.
        if (mapinstance.isguodu&&mapinstance.curmaptype==Maptype.shuimian)
        {
            destroyobj();
            if (tiaoban!=null)
            {
                // Removed here because destroyobj leaves this strip alone.
                Destroy(tiaoban.gameObject);
            }
            // During a transition the first segment gets no obstacles or roof items, only the
            // transition strip.
            if (Parent!=mapinstance.shuimianobj[0])
            {
                showzhangai();
                showroofprop();
            }
            showguodutiaoban();
            // The last segment to refill, whatever the order of their LateUpdates, ends the transition.
            if (++mapinstance.guoducount==mapinstance.shuimianobj.Length)
            {
                mapinstance.isguodu = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Player")
        {
            // While another map type is active the segment is neither moved nor refilled.
            if (mapinstance.curmaptype!=Maptype.shuimian)
            {
                return;
            }
            // Old spawns are cleared first. Otherwise the door created in UpdateMap and the new
            // spawns would be removed again at once.
            destroyobj();
            UpdateMap();                //更新地图位置
            showtiaoban();              //第一段地图生成条斑
            showzhangai();              //地图生成完成后，生成障碍物
            showroofprop();             //生成屋顶道具
            // UpdateMap and the spawn methods above compare against mapcount before this
            // increment. Once the count passes shuimianmax, GamePanel shows its stats.
            if (Parent == mapinstance.shuimianobj[mapinstance.shuimianobj.Length - 1])
            {
                mapinstance.mapcount++;
                if (mapinstance.mapcount>mapinstance.shuimianmax)
                {
                    GamePanel._this.ShowJzStats();
                }
            }
        }
    }

    //销毁物体
    private void destroyobj()
    {
        if (zhangai!=null)
        {
            Destroy(zhangai.gameObject);
        }
        if (Scroll!=null)
        {
            Destroy(Scroll.gameObject);
        }
        if (prop!=null)
        {
            Destroy(prop.gameObject);
        }
        if (guangquan!=null)
        {
            Destroy(guangquan.gameObject);
        }
        if (JumpScroll != null)
        {
            Destroy(JumpScroll.gameObject);
        }
        if (roofgold!=null)
        {
            Destroy(roofgold.gameObject);
        }
        if (guodutiaoban!=null)
        {
            Destroy(guodutiaoban.gameObject);
        }
        if (reddoor!=null)
        {
            Destroy(reddoor.gameObject);
        }
    }

    //更新地图位置
    private void UpdateMap()
    {
        // Each branch puts this segment's "start" child on the previous segment's "end". For
        // example, with the previous end at x=100 and this segment at x=0 with its start at x=-20,
        // the segment moves to x=120. Indices 0 and 4 then shift that result by ±75 in x.
        if (mapinstance.mapcount < mapinstance.shuimianmax)                    //普通拼接
        {
            if (Parent == mapinstance.shuimianobj[0])                       //第一段特殊拼接地图段
            {
                Vector3 pos = mapinstance.maptofollow.FindChild("end").position + Parent.position
                - Parent.FindChild("start").position;
                Parent.position = new Vector3(pos.x + 75, pos.y, pos.z);          //偏移量加75就可以拼接。调试出来的，具体原因没看懂
                mapinstance.maptofollow = Parent;
            }
            else if (Parent == mapinstance.shuimianobj[4])                 //最后一段特殊，过渡地图偏移量是0,所以只能判断对象，用其他偏移   
            {
                Vector3 pos = mapinstance.maptofollow.FindChild("end").position + Parent.position
                    - Parent.FindChild("start").position;
                Parent.position = new Vector3(pos.x - 75, pos.y, pos.z);          //偏移量减75就可以拼接。调试出来的，具体原因没看懂
                mapinstance.maptofollow = Parent;
            }
            else
            {
                Parent.position = mapinstance.maptofollow.FindChild("end").position + Parent.position
                    - Parent.FindChild("start").position;
                mapinstance.maptofollow = Parent;
            }
            // Only the first segment on the first pass hides every object in hangdaoobj.
            if (mapinstance.mapcount==1 && Parent== mapinstance.shuimianobj[0])	  //第一段地图有悬挂物，看不见
            {
                for (int i = 0; i < mapinstance.hangdaoobj.Length; i++) {
                mapinstance.hangdaoobj[i].gameObject.SetActiveRecursively(false);
                }
            }
            
        }
        else if(mapinstance.mapcount==mapinstance.shuimianmax&&Parent==mapinstance.shuimianobj[4])               //最后一段过渡用
        {
            Parent.position = mapinstance.maptofollow.FindChild("end").position + Parent.position
                - Parent.FindChild("start").position;
            mapinstance.maptofollow = Parent;

            // Kept in reddoor so destroyobj removes it on a later refill of this segment.
            reddoor = Instantiate(mapinstance.door) as Transform;
            reddoor.parent = Parent;
            reddoor.localPosition = new Vector3(-10.42432f, -5.907776f, -1428);
        }
    }

    //生成障碍物
    private void showzhangai()
    {
        // Obstacles are placed only below shuimianmax. Segments tagged neither shuimian_roof nor
        // shuimian_floor get none.
        if (mapinstance.mapcount<mapinstance.shuimianmax)
        {
            if (Parent.tag=="shuimian_roof")            //上屋顶，固定一种卷轴障碍物
            {
                zhangai = Instantiate(mapinstance.shuimianzhangaiarr[0]) as Transform;
                zhangai.parent = Parent;
                zhangai.localPosition = new Vector3(-34.29492f, -72.44896f, 796.1707f);
                if (Random.Range(0,3)==0)            //三分之一概率生成卷轴
                {
                    Vector3 juanzhouPos0 = new Vector3(-29.98242f, -135.9339f, 993.4943f);
                    Vector3 juanzhouPos1 = new Vector3(-59.39844f, -133.5142f, 992.7511f);
                    showjuanzhou(juanzhouPos0, juanzhouPos1);
                }
            }
            else if (Parent.tag== "shuimian_floor")      //下屋顶
            {
                // The integer overload of Random.Range excludes its upper bound, so this yields 1
                // or 2. Entry 0 is kept for the roof tag.
                int zhangaiIndex = Random.Range(1, 3);
                zhangai = Instantiate(mapinstance.shuimianzhangaiarr[zhangaiIndex]) as Transform;
                zhangai.parent = Parent;
                zhangai.localPosition = new Vector3(-18.62842f, 354.7953f, 0);

                if (zhangaiIndex == 1)                  //第一种障碍物显示卷轴和道具
                {
                    if (Random.Range(0,3)==0)           //三分之一概率生成卷轴
                    {
                        Vector3 juanzhouPos0 = new Vector3(-11.08301f, 296.0539f, -15.00574f);
                        Vector3 juanzhouPos1 = new Vector3(-40.5f, 298.4736f, -15.7489f);
                        showjuanzhou(juanzhouPos0, juanzhouPos1);
                    }
                    if (Random.Range(0, 6) == 0)        //六分之一概率生成道具
                    {
                        Vector3 propPos = new Vector3(12.7251f, 350.5684f, -409.5924f);
                        showprop(propPos);
                    }
                }
                if (zhangaiIndex==2)                    //第二种障碍物显示卷轴和道具
                {
                    if (Random.Range(0, 3) == 0)        //三分之一概率生成卷轴
                    {
                        Vector3 juanzhouPos0 = new Vector3(15.60449f, 296.0539f, 18.61902f);
                        Vector3 juanzhouPos1 = new Vector3(-13.8125f, 298.4736f, 17.87585f);
                        showjuanzhou(juanzhouPos0, juanzhouPos1);
                    }
                    if (Random.Range(0, 6) == 0)        //六分之一概率生成道具
                    {
                        Vector3 propPos = new Vector3(-39.34375f, 350.5684f, -416.2299f);
                        showprop(propPos);
                    }
                }
            }
        }
    }

    //生成卷轴
    private void showjuanzhou(Vector3 juanzhouPos0,Vector3 juanzhouPos1)
    {
        // The same 0-or-1 draw picks both the prefab and its position, so juanzhouPos0 always goes
        // with juanzhouarr[0] and juanzhouPos1 with juanzhouarr[1].
        int juanIndex = Random.Range(0, 2);
        Scroll = Instantiate(mapinstance.juanzhouarr[juanIndex]) as Transform;
        Scroll.parent = Parent;
        if (juanIndex == 0)
        {
            Scroll.localPosition = juanzhouPos0;
        }
        else if (juanIndex == 1)
        {
            Scroll.localPosition = juanzhouPos1;
        }
    }

    //生成道具
    private void showprop(Vector3 propPos)
    {
        // Draws index 0, 1 or 2, so proparr must hold at least three entries.
        prop = Instantiate(mapinstance.proparr[Random.Range(0, 3)]) as Transform;
        prop.parent = Parent;
        prop.localPosition = propPos;
    }

    //第一段地图首次生成时生成条斑，并销毁过渡条斑
    private void showtiaoban()
    {
        // The early return keeps a second entry during the first pass from stacking another strip.
        // Once the regular strip exists, the transition strip is removed.
        if (Parent==mapinstance.shuimianobj[0] && mapinstance.mapcount==1)
        {
            if (tiaoban!=null)
            {
                return;
            }
            tiaoban = Instantiate(mapinstance.tiaoban) as Transform;
            tiaoban.parent = Parent;
            tiaoban.localPosition = new Vector3(-121.3633f, -73.73674f, 301.4753f);
            destroyguodutiaoban();
        }
    }
    
    //生成过渡条斑
    private void showguodutiaoban()
    {
        // A new transition strip is spawned only while no reference to one is held.
        if (Parent==mapinstance.shuimianobj[0] && guodutiaoban==null)
        {
            guodutiaoban = Instantiate(mapinstance.guodutiaoban) as Transform;
            guodutiaoban.parent = Parent;
            guodutiaoban.localPosition = new Vector3(-20.15234f, -82.77248f, 164);
        }
    }

    //销毁过渡条斑
    private void destroyguodutiaoban()
    {
        if (guodutiaoban!=null)
        {
            Destroy(guodutiaoban.gameObject);
        }
    }

    //生成屋顶上的道具或者卷轴
    private void showroofprop()
    {
        if(mapinstance.mapcount<mapinstance.shuimianmax)
        {
            // Segments 1 and 3 get, with even odds, either the ring item or the jump scroll.
            // Segments 0 and 2 always get roof gold and have a one-in-six chance of a prop.
            // shuimianobj[4] gets nothing.
            if (Parent==mapinstance.shuimianobj[1] || Parent == mapinstance.shuimianobj[3])
            {
                int propIndex = Random.Range(0,2);
                if (propIndex==0)                   //生成光圈道具
                {
                    guangquan = Instantiate(mapinstance.guangquan) as Transform;
                    guangquan.parent = Parent;
                    guangquan.localPosition = new Vector3(-113.8027f, 61.66711f, 886.6566f);
                }
                else if (propIndex==1)              //生成弹跳布
                {
                    JumpScroll = Instantiate(mapinstance.juanzhou) as Transform;
                    JumpScroll.parent = Parent;
                    JumpScroll.localPosition = new Vector3(-105.8418f, 7.027237f, 876.0839f);
                }
            }
            else if (Parent == mapinstance.shuimianobj[0] || Parent == mapinstance.shuimianobj[2])
            {
                showroofgold();
                if (Random.Range(0, 6) == 0)        //六分之一概率生成道具
                {
                    Vector3 propPos = new Vector3(-118.3926f, -41.68217f, 1101.491f);
                    showprop(propPos);
                }
            }
        }
    }

    //生成屋顶上金币
    private void showroofgold()
    {
        // Stored in roofgold so destroyobj can remove it at the next refill.
        roofgold = Instantiate(mapinstance.roofgold) as Transform;
        roofgold.parent = Parent;
        roofgold.localPosition = new Vector3(-123.168f, -40.4964f, 839.6124f);
    }
}
