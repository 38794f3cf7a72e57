/*
 * Shows a full-screen house ad. On start it either reuses a weighted ad list kept in static fields
 * across scene loads, or posts the game id and platform to the ad server and parses the JSON reply
 * into ad_all. A weighted random pick sets cur_ad_id, and download_ad_tex then loads that ad's
 * picture into ad_tex and into the per-index static tex_cache. Once Main has run, check_show_ad is
 * polled every half second and shows the ad only after a startup delay and the server's time_space
 * gap. While the ad is shown, Update routes clicks on the ad plane or the close button.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// JSON root parsed by JsonUtility, so field names must match the server's keys exactly; time_space
/// is the minimum number of seconds check_show_ad waits between two shows.
/// </summary>
[System.Serializable]
public class ad_all{
	public ad_info[] ad_info;
	public float time_space;
	}

/// <summary>
/// One ad entry: weight is its relative share in the random pick, pic is the image address loaded
/// by download_ad_tex, and an only_first of 1 leaves the entry out of weighted picks once any ad
/// has been shown.
/// </summary>
[System.Serializable]
public class ad_info{
	public string id;
	public string url;
	public string platform;
	public string pic;
	public string[] tag;
	public float weight;
	public int showed_time;
	public int only_first;
}

[System.Serializable]
public class lduniad : MonoBehaviour {
    public string game_id = "w2tank";
    public UICamera uicamera;
    public GameObject ad_plane;
    public GameObject close_button;
    public bool in_show = false;
    public string lduniad_url;
    public float start_time = 0;
    public bool showed;
    public Texture2D ad_tex;
    public int cur_ad_id = 0;
    public string game_platform;
    public ad_all ad_info_cache_watch;
    public int[] showed_ad_id_watch;
    /// <summary>
    /// These statics outlive the component, so a reloaded scene reuses the downloaded list,
    /// textures, launch flag and last show time instead of starting over.
    /// </summary>
    [System.NonSerialized]
    static public ad_all ad_info_cache = null;
    [System.NonSerialized]
    static public int[] showed_ad_id = null;
    [System.NonSerialized]
    static public float last_show_time=0;
    [System.NonSerialized]
    static public Texture2D[] tex_cache;
    [System.NonSerialized]
    static public bool not_first_launch;
    // Use this for initialization
    public virtual void Start () {
		Adunion4Unity.Instance.ShowFirstIcon();
		AdVedioCallBack.Instance.DoDelay("10");
		Adunion4Unity.Instance.HideGameAd();
        lduniad_url = "http://adserver.example/lduniad/lduniad.php";
        // start_time anchors the startup delay that check_show_ad measures.
        start_time = Time.time;
        showed = false;
        if (!not_first_launch)
            StartCoroutine(mark_launch());
        uicamera = FindObjectOfType<UICamera>();

        ad_tex = null;
        // Any other platform leaves game_platform at its Inspector value, which is then posted to
        // the server as is.
        if (Application.platform == RuntimePlatform.Android)
            game_platform = "android";
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            game_platform = "ios";
        else if (Application.platform == RuntimePlatform.WindowsEditor)
            game_platform = "android"; //windows游戏平台是android游戏的测试版
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
            game_platform = "android"; //windows游戏平台是android游戏的测试版

        // Seeds the exclusion list with 99, the value get_next_show_ad_id uses for no pick, so the
        // LINQ Contains checks never run on a null array.
        if (showed_ad_id == null)
        {
            showed_ad_id = new int[1];
            showed_ad_id[0] = 99;
        }
        if (showed_ad_id != null)showed_ad_id_watch = showed_ad_id;

        // A cached non-empty list skips the network: pick an ad and load its texture, served from
        // tex_cache when that slot is already filled. A missing or empty list triggers a fresh
        // download.
        if (ad_info_cache != null)
        {
            if (ad_info_cache.ad_info.Length > 0)
            {
            	ad_info_cache_watch = ad_info_cache;
                get_next_show_ad_id();
		        StartCoroutine(download_ad_tex());//显示在canvas上，所以先尝试下载
            }
            else
            {
                StartCoroutine(download_ad());
            }
        }
        else
        {
            StartCoroutine(download_ad());
        }
    }
    /// <summary>
    /// After six seconds this marks the session as past its first launch; because the flag is
    /// static, later scenes use the shorter 3 s delay.
    /// </summary>
    public virtual IEnumerator mark_launch()
    {
    	yield return new WaitForSeconds(6);
    	not_first_launch = true;
    }
    
    /// <summary>
    /// Gates run in order: startup delay (6 s before mark_launch finishes, 3 s after), then the
    /// time_space gap or no show yet, then an unshown, loaded texture. Example: with time_space 120
    /// and a last show at 50 s, the next show comes no earlier than 170 s; with no list yet the gap
    /// defaults to 200 s.
    /// </summary>
    public virtual void check_show_ad()
    {
        var show_space = 200.0f;
        if (ad_info_cache != null)show_space = ad_info_cache.time_space;
        if(((Time.time - start_time > 3)&&not_first_launch)  //区分出来是否第一次出现
            ||(!not_first_launch && (Time.time - start_time > 6))
        )
        {
	        if (Time.time - last_show_time > show_space || last_show_time == 0)
	        {
	            if (!showed && ad_tex && ad_info_cache != null)//是否显示,以及是否有图
	            {
	                // Textures narrower than 700 px are fetched again instead of shown;
	                // download_ad_tex itself keeps only widths above 760.
	                if (ad_tex.width >= 700)
	                {
	                    // Stamping the time before show_ad starts the time_space wait and moves
	                    // get_next_show_ad_id to its later-show branch.
	                    last_show_time = Time.time;
	                    show_ad();
	                }
	                else
	                {
	                    StartCoroutine(download_ad_tex());
	                }
		        }

	        }
	    }
    }

    /// <summary>
    /// On a network error, a null parse or an empty ad array, nothing is cached and no texture is
    /// loaded.
    /// </summary>
    public virtual IEnumerator download_ad()
    {
    	
        var form = new WWWForm();
        form.AddField("game_id", game_id);
        form.AddField("platform", game_platform);
        var ad_info_www = new WWW(lduniad_url, form);
        yield return ad_info_www;
        if (string.IsNullOrEmpty(ad_info_www.error))
        {
            print(ad_info_www.text);
            var tmp_ad_info = JsonUtility.FromJson<ad_all>(ad_info_www.text);
            if (tmp_ad_info != null)
            {
            	if(tmp_ad_info.ad_info.Length>0){
	                ad_info_cache_watch = tmp_ad_info;
	                ad_info_cache = tmp_ad_info;
	                get_next_show_ad_id();
	                // tex_cache is rebuilt to the new list's length so its indices line up with
	                // ad_info; textures cached for an older list are dropped.
	                tex_cache = new Texture2D[ad_info_cache.ad_info.Length];
	                StartCoroutine(download_ad_tex());
	            }
            }
        }
    }

    /// <summary>
    /// Cumulative weights divided by the total give thresholds up to 1, and the first entry whose
    /// threshold reaches the random value and is not in showed_ad_id wins. Example: weights 1 and 3
    /// give thresholds 0.25 and 1.0, so a value of 0.4 picks index 1. If every weight is 0 the
    /// ratio is NaN, no entry qualifies, 99 stays and a uniform random index is used.
    /// </summary>
    public virtual void get_next_show_ad_id()
    {
        cur_ad_id = 99;
        var rand_id = Random.value;
        if (ad_info_cache != null)
        {
            // The first pick of a session considers every entry.
            if (last_show_time == 0)//first_check
            {
                var total_weight = 0.0f; //应该必须是浮点型才正常处理值
                for (var j = 0; j < ad_info_cache.ad_info.Length; j++)
                {
                    total_weight += ad_info_cache.ad_info[j].weight;
                }
                var cur_weight = 0.0f;
                for (var i = 0; i < ad_info_cache.ad_info.Length; i++)
                {
                    cur_weight += ad_info_cache.ad_info[i].weight;
                    //根据概率随机值对weight取和，当取和后的对象的时候，就得到结果
                    if (rand_id <= cur_weight / total_weight && showed_ad_id.Contains(i) != true)
                    {
                        cur_ad_id = i;
                        break;
                    }
                }

                if (cur_ad_id == 99)
                {
                    cur_ad_id = Random.Range(0, ad_info_cache.ad_info.Length);
                }
            }
            else
            {
                //优先级的选择——对常规的如果只看一次的数据，一旦看过就不会看第二次，这种设计在
                //当存在少数特殊的，权重大，并且只会展示一次一般也不会再call的数据时，刚好就可以缓解大量广告的堆积压力。
                //获得不只看第一次的展示数据总量
                var total_weight = 0.0f; //应该必须是浮点型才正常处理值
                // Later picks total only entries with only_first 0, so entries marked 1 never win
                // the weighted loop.
                for (var m = 0; m < ad_info_cache.ad_info.Length; m++)
                {
                    if (ad_info_cache.ad_info[m].only_first == 0)
                        total_weight += ad_info_cache.ad_info[m].weight;
                }

                var cur_weight = 0.0f;
                for (var q = 0; q < ad_info_cache.ad_info.Length; q++)
                {
                    if (ad_info_cache.ad_info[q].only_first == 0)
                    {//获得不只看第一次的数据
                        cur_weight += ad_info_cache.ad_info[q].weight;
                        //根据概率随机值对weight取和，当取和后的对象的时候，就得到结果
                        if (rand_id <= cur_weight / total_weight && showed_ad_id.Contains(q) != true)
                        {
                            cur_ad_id = q;
                            break;
                        }
                    }
                }

                if (cur_ad_id == 99)
                {
                    // The uniform fallback rerolls up to three times while it lands on an
                    // only_first entry, so such an entry can still be chosen, only less often.
                    cur_ad_id = Random.Range(0, ad_info_cache.ad_info.Length);
                    //确认只看第二次的就行，用下的方法
                    if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
                        cur_ad_id = Random.Range(0, ad_info_cache.ad_info.Length);
                    if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
                        cur_ad_id = Random.Range(0, ad_info_cache.ad_info.Length);
                    if (ad_info_cache.ad_info[cur_ad_id].only_first == 1)
                        cur_ad_id = Random.Range(0, ad_info_cache.ad_info.Length);
                }
            }
        }
    }

    
    /// <summary>
    /// Requests the picture at ad_info[cur_ad_id].pic only when that slot is empty; a failed load
    /// or an image 760 px wide or less leaves both ad_tex and the slot unchanged. A filled slot is
    /// reused without a request.
    /// </summary>
    public virtual IEnumerator download_ad_tex()
    {
        if (ad_info_cache.ad_info != null && tex_cache[cur_ad_id] == null)
        {
            WWW www = null;
            Texture2D tex = null;
            www = new WWW(ad_info_cache.ad_info[cur_ad_id].pic);
            yield return www;
            
	            // Each read of www.texture makes a new texture, so it is read once.
	            if (string.IsNullOrEmpty(www.error) && (tex = www.texture) != null && tex.width > 760)
	            {
		        ad_tex = tex;
		        tex_cache[cur_ad_id] = ad_tex;
	            }
        }
        else if (tex_cache[cur_ad_id] != null)
        {
            ad_tex = tex_cache[cur_ad_id];
            print("use cache tex!");
        }
    }
    public virtual void show_ad()
    {
        showed = true;
        in_show = true;
        if (uicamera)
            uicamera.enabled = false;
        ad_plane.SetActive(true);
        ad_plane.GetComponent<Renderer>().material.mainTexture = ad_tex;
        showed_ad_id = showed_ad_id.Concat(new[] { cur_ad_id }).ToArray();
    }
    public virtual void open_ad()
    {
        Application.OpenURL(ad_info_cache.ad_info[cur_ad_id].url);
        close_ad();
    }
    /// <summary>
    /// Enables the UICamera if one was found at start, clears in_show so Update stops routing
    /// clicks, and hides the ad plane.
    /// </summary>
    public virtual void close_ad()
    {
        if (uicamera)
            uicamera.enabled = true;
        in_show = false;//关闭展示
        ad_plane.SetActive(false);
    }
    /// <summary>
    /// While the ad is shown, a left-button release is ray-cast from this object's Camera for up to
    /// 100 units. A hit on ad_plane opens the ad, a hit on close_button closes it, and anything
    /// else is ignored; this needs a Camera on the same object and colliders on both targets.
    /// </summary>
    public virtual void Update()
    {
        if (in_show)
        {
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, 100))
                {
                    if (hit.collider.gameObject == ad_plane)
                    {
                        open_ad();
                    }
                    else if (hit.collider.gameObject == close_button)
                    {
                        close_ad();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls check_show_ad every 0.5 s, starting 1 s after this call.
    /// </summary>
    public virtual void Main(){
    	InvokeRepeating("check_show_ad", 1.0f, 0.5f);
    	}
}
