using UnityEngine;
using System.Linq;

public enum Maptype {
	zhulin,
	hangdao,
	shuimian
}

/// <summary>
/// Sits on the object tagged map. Holds the track pieces of each map type and the prefabs that their
/// triggers spawn, lays the track out again when a run starts and chains the next map type on in guodu.
/// </summary>
public class LevelMap : MonoBehaviour {
	public static LevelMap _this;
	/// <summary>
	/// The piece under the runner. MoveUser respawns there.
	/// </summary>
	public static GameObject curmap;
	public Maptype curmaptype;
	public bool isinit;
	public bool isguodu;
	/// <summary>
	/// Pieces of the new map type that have refilled since guodu; the last of them clears isguodu.
	/// </summary>
	public int guoducount;
	public int mapcount;
	public int zhulinmax;
	public int hangdaomax;
	public int shuimianmax;
	public Transform[] zhulinobj;
	public Transform[] hangdaoobj;
	public Transform[] shuimianobj;
	public Transform[] muqiaoobj;
	public Transform maptofollow;
	public Transform door;
	public Transform[] bambooarr;
	public Transform[] zhujianarr;
	public Transform guangquan;
	public Transform[] proparr;
	public Transform[] juanzhouarr;
	public Transform[] gunshiarr;
	public Transform hangdaozhangai;
	public Transform[] shuimianzhangaiarr;
	public Transform tiaoban;
	public Transform guodutiaoban;
	public Transform juanzhou;
	public Transform roofgold;
	Transform player;
	Transform[] pieces;
	Vector3[] scenepos;
	bool[] sceneactive;

	void Awake(){
		_this=this;
	}

	void Start(){
		player=GameObject.FindWithTag("Player").transform;
		pieces=zhulinobj.Concat(muqiaoobj).Concat(hangdaoobj).Concat(shuimianobj).ToArray();
		scenepos=pieces.Select(p=>p.position).ToArray();
		sceneactive=pieces.Select(p=>p.gameObject.active).ToArray();
	}

	void Update(){
		if(isinit){
			// Every piece goes back to where and how the scene had it; the forest refills itself.
			for(int i=0;i<pieces.Length;i++){
				pieces[i].position=scenepos[i];
				if(pieces[i].gameObject.active!=sceneactive[i]){
					pieces[i].gameObject.SetActiveRecursively(sceneactive[i]);
				}
			}
			foreach(Transform piece in zhulinobj){
				foreach(zhulintrigger trigger in piece.GetComponentsInChildren<zhulintrigger>()){
					trigger.InitMapNode();
				}
			}
			maptofollow=zhulinobj[zhulinobj.Length-1];
			isinit=false;
		}
		foreach(Transform piece in pieces){
			if(piece.gameObject.active && piece.FindChild("start").position.z<=player.position.z && player.position.z<piece.FindChild("end").position.z){
				curmap=piece.gameObject;
			}
		}
	}

	/// <summary>
	/// On to the next map type, its pieces shown and chained start on end after maptofollow.
	/// The wooden bridge leads into the tunnel.
	/// </summary>
	public void guodu(){
		curmaptype++;
		mapcount=0;
		Transform[] next=shuimianobj;
		if(curmaptype==Maptype.hangdao){
			next=muqiaoobj.Concat(hangdaoobj).ToArray();
		}
		foreach(Transform piece in next){
			piece.gameObject.SetActiveRecursively(true);
			piece.position=maptofollow.FindChild("end").position+piece.position-piece.FindChild("start").position;
			maptofollow=piece;
		}
		guoducount=0;
		isguodu=true;
	}
}
