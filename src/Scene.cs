/*
 * Drives the backdrop around the main camera: a sky sprite that trails the camera, a company
 * display whose building, pool and balloon sprites follow DataCompany.level, and the opening
 * layout of a run for the current city. Start caches the child objects by name, so every other
 * method depends on Start having run and on those children existing; Instance also stays null
 * until then.
 */
using UnityEngine;
using DG.Tweening;

public class Scene : MonoBehaviour
{

	void Start ()
	{
		cam = Camera.main;
		instance = GetComponent<Scene> ();
		sky = transform.Find ("Sky");
		skyObj = sky.Find ("skyBG").gameObject;
		company = transform.Find ("Company").gameObject;
		bg_pre = company.transform.Find ("bg2").gameObject;
		img_company = company.transform.Find ("company").GetComponent<SpriteRenderer> ();
		img_pool = company.transform.Find ("pool").GetComponent<SpriteRenderer> ();
		img_balloon = company.transform.Find ("balloon").GetComponent<SpriteRenderer> ();
	}

	void LateUpdate ()
	{
		// LateUpdate runs after the camera has moved for the frame, keeping the sky at the far
		// clip distance ahead of it.
		if (isFollowCam)
			sky.position = new Vector3 (0, 0, cam.transform.position.z + cam.farClipPlane);
	}

	public void ShowCompany ()
	{
		RefreshCompanyStatus ();
		cam.enabled = true;
		company.SetActive (true);
		skyObj.SetActive (false);
		company.transform.DOScale (0.6f, 0.3f);
		company.transform.DOMove (new Vector3 (0, 0, 7), 0.3f);
		// The pool appears from level 2 and the balloon from level 3; RefreshCompanyStatus has
		// already picked their sprites.
		img_pool.gameObject.SetActive (DataCompany.level > 1);
		img_balloon.gameObject.SetActive (DataCompany.level > 2);
		bg_pre.SetActive (true);
		GameCamera.Instance.Stop ();
		HeroAgent.SelectRandomHero ();
		Shader.SetGlobalVector ("_Offset", Vector4.zero);
	}

	public void HideCompany ()
	{
		cam.enabled = false;
	}

	public void FadeToCompany ()
	{
		cam.enabled = true;
		company.transform.DOMove (new Vector3 (0.65f, -0.3f, 7), 0.3f);
		company.transform.DOScale (0.8f, 0.3f);

		img_balloon.gameObject.SetActive (false);
		img_pool.gameObject.SetActive (false);
		bg_pre.SetActive (false);
		HeroAgent.HideCurHero ();

	}

	public void LoadHeadScene ()
	{
		HeroAgent.HeroBirth (Game.defaultBirthPos, HeroController.Lane.Middle, new Vector3 (0f, 75f, 0f));
		GameCamera.Instance.SetTarget ();

		//初始化对象池
		int cityIndex = DataScene.CurrentCity.id % 5;
		ObjectPool.SwichPoolByCity (cityIndex);
		GameObject startObj = ObjectPool.GetEnvObj ("env_" + cityIndex + "0");
		startObj.transform.position = new Vector3 (0, 0, -80);
		GameObject fenceObj = ObjectPool.GetSpeObj ("station");
		if (cityIndex == 4) {
			fenceObj = ObjectPool.GetSpeObj ("station_foshan");
		}
		fenceObj.transform.position = new Vector3 (-6.6f, 0, -24);
		fenceObj.transform.rotation = Quaternion.Euler (0, -90, 0);
		// Three floor pieces are laid at z = -10, -20 and -30.
		for (int i = 0; i < 3; i++) {
			GameObject floor = ObjectPool.GetObsObj ("floor_" + cityIndex);
			floor.transform.position = new Vector3 (0, 0, -10 * i - 10);
		}
		// skyBGTex is indexed by cityIndex, so it needs an entry for each of the five slots used.
		skyObj.GetComponent<SpriteRenderer> ().sprite = skyBGTex [cityIndex];
		cam.enabled = true;
		company.SetActive (false);
		skyObj.SetActive (true);
		skyObj.transform.localPosition = new Vector3 (-53f, 15, -130);
		skyObj.transform.rotation = Quaternion.Euler (0, -100, 0);
		Shader.SetGlobalVector ("_Offset", Vector4.zero);
	}


	public void SetSkyBG (int cityIndex = 0)
	{
		skyObj.GetComponent<SpriteRenderer> ().sprite = skyBGTex [cityIndex];
	}

	public  void SkyTransform ()
	{
		skyObj.transform.localPosition = new Vector3 (7.2f, 14, 0);
		skyObj.transform.rotation = Quaternion.Euler (0, 0, 0);
		// The road shader offset is set to roadOffest here, while the company and run-start views
		// reset it to zero.
		Shader.SetGlobalVector ("_Offset", roadOffest);
	}

	public void RefreshCompanyStatus ()
	{
		int lv = DataCompany.level;
		// The three sprites switch at staggered levels, e.g. level 5 gives company sprite 1, pool
		// sprite 1 and balloon sprite 0; each array needs three sprites.
		if (lv <= 3)
			img_company.sprite = sp_company [0];
		else if (lv <= 6)
			img_company.sprite = sp_company [1];
		else
			img_company.sprite = sp_company [2];
		if (lv <= 4)
			img_pool.sprite = sp_pool [0];
		else if (lv <= 7)
			img_pool.sprite = sp_pool [1];
		else
			img_pool.sprite = sp_pool [2];
		if (lv <= 5)
			img_balloon.sprite = sp_balloon [0];
		else if (lv <= 8)
			img_balloon.sprite = sp_balloon [1];
		else
			img_balloon.sprite = sp_balloon [2];
	}



	static Scene instance;
    public Sprite[] skyBGTex; 
    Transform sky;
    Material skyBG;
    private GameObject skyObj;
    GameObject company;

    GameObject bg_pre;
    SpriteRenderer img_company;
    SpriteRenderer img_pool;
    SpriteRenderer img_balloon;
    Camera cam;

    bool isFollowCam = true;
	public Sprite[] sp_company;
	public Sprite[] sp_pool;
	public Sprite[] sp_balloon;
	public Vector4 roadOffest;

	public static Scene Instance{ get {return instance;}}

}
