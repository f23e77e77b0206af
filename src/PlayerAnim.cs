/*
 * Runs the local player's first-person weapons: Start finds each weapon model by its scene name,
 * hides them all and blanks the clip counter. Other scripts then show one model and call Fire,
 * Reload, the grenade and rocket launchers, BuildingAnim or the sniper zoom. Ammo is held in the
 * static LobbyInventory shop entries, not in this class; UpdateClip picks the first active model
 * in a fixed order to choose which entry the counter shows, and Reload and Shot call it after
 * changing ammo. TimeForShoot is one timestamp read and written by Shot, BuildingAnim and
 * ThrowGrenadeWithInvoke, so firing, building and throwing hold each other back. Inside a lobby,
 * on a network client, reloads and throws are reported through BlokyClient.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerAnim : MonoBehaviour 
{
	public string PlayerAnimation = "";
	/// <summary>
	/// Shot copies one of these constants into NowRange for the weapon that just fired. All three
	/// melee weapons share HatchetRange.
	/// </summary>
	public const float PistolRange = 120f; // max range for pistol 
	public const float RifleRange = 140f;  // max range for rifle
	public const float ShotgunRange = 30f; // max range for shotgun 
	public const float GrenadeRange = 30f; // grenade range 
	public const float SniperRange = 200f; 
	public const float Mp5Range = 140f;
	public const float HatchetRange = 2f;
	/// <summary>
	/// Assigned only at the end of Start, after the lookups, so it stays null until this
	/// component's Start has run.
	/// </summary>
	public static PlayerAnim Instance { get; private set; }
	public Material Counter;	// styling character, if lobby ID Contra
	public SkinnedMeshRenderer[] AllWillyObjects; // an array of all parts of the player model, to apply the styling
	public ParticleSystem PistolCartrige;		// cartridge case spawn from pistol 
	public ParticleSystem RifleCartrige;		// cartridge case spawn from rifle 
	public ParticleSystem ShotgunCartrige;		// cartridge case spawn from shotgun 
	public ushort PistolClip = 0;		// ammo in pistol clip
	public ushort RifleClip = 0;		// ammo in rifle clip
	public ushort ShotgunClip = 0;		// ammo in shotgun clip
	public ushort SniperClip = 0;		// ammo in sniper clip
	public ushort MP5Clip = 0;        // ammo in mp5 clip
	/// <summary>
	/// In this class, Shot sets it to the range of the weapon that fired and DisableSelectedWeapoon
	/// resets it to 0.
	/// </summary>
	public float NowRange = 0;		// max range, depending on the weapon that is currently in the player's hands - setting at PlayerArsenal script method Update
	/// <summary>
	/// Holds two meanings. Shot stores the earliest time the next shot may fire (now + rate).
	/// BuildingAnim and ThrowGrenadeWithInvoke store the current time and then wait 0.3 s past it.
	/// A rifle shot with rate 0.1 at t=5.0 therefore holds a grenade throw until t=5.4.
	/// </summary>
	public float TimeForShoot;		// time between shots (which priority in shooting and throwing grenades)
	public float MinAccuracy = 0;	// min accuracy
	public float MaxAccuracy = 0;	// max accuracy
	public float Accuracy = 80;		// current accuracy
	public AudioSource ReloadPistol;	// sound of reloading pistol
	public AudioSource ReloadRifle;		// sound of reloading rifle
	public AudioSource ReloadShotgun;	// sound of reloading shotgun
	public AudioSource ReloadSniper;		// sound of reloading sniper
	public AudioSource ReloadMP5;        // sound of reloading mp5
	/// <summary>
	/// Shot plays this when the held gun's LobbyInventory clip is at 0. No round is spent and the
	/// shot timer does not move.
	/// </summary>
	public AudioSource EmptyMagazine;		// silence, with which empty weapon is triggered
	public AudioSource HeadShoot;		// the sound of the hit in the head
	public AudioSource GetDamageSND; // sound of taking damage
	public GameObject Bullet;			// bullet (spawn from barrel weapon)
	public GameObject[] Flashes;		// flash light from shoot (spawn from barrel weapon)
	public GameObject PistolGO;		// pistol model
	public GameObject PistolGlokGO;
	public GameObject PistolDEGO;
	public GameObject RifleGO;		// rifle model
	public GameObject M14GO;		
	public GameObject ShotgunGO;		// shotgun model
	public GameObject ShotgunBlokyGO;
	public GameObject SniperGO;			// sniper model
	public GameObject SniperZoomButton; // button of zoom, to sniper model
	public GameObject MP5GO;          // MP5 model
	public GameObject HatchetGO;		// hatchet model
	public GameObject NewHatchetGO;
	public GameObject GrenadeGO;		// grenade model
	/// <summary>
	/// Used as the projectile for both ThrowGrenade and LaunchRocket. The rocket copy is told apart
	/// only by ChunkExplos being set on its Grenade component.
	/// </summary>
	public GameObject GrenadeForLaunch; // copy of the model (a grenade that is thrown at going)
	public GameObject EmptyHandGO;		// model fps_block (as an equivalent of empty hand - to play the waving)
	public GameObject UZIGO;
	public GameObject Bazooka;
	public GameObject Katana;
	public GameObject BlockBlue;
	public GameObject BlockRed;
	public GameObject BlockGrassGO;
	public GameObject EndPistolGO;		// object of the end of the barrel to pistol (Empty gameObject with child light)
	public GameObject EndPistolGlokGO;
	public GameObject EndPistolDEGO;
	public GameObject EndRifleGO;		// object of the end of the barrel to rifle
	public GameObject EndM14GO;
	public GameObject EndShotgunGO;		// object of the end of the barrel to shotgun
	public GameObject EndShotgunBlokyGO;
	public GameObject EndSniperGO;      
	public GameObject EndMP5GO;         
	public GameObject EndHatchetGO;		// object of the weapon hatch (no barrel, not shoot)
	/// <summary>
	/// Spawn point for thrown grenades. EndBazookaGO plays the same role for rockets.
	/// </summary>
	public GameObject EndGrenadeGO;		// point of throwing grenade
	public GameObject EndUZIGO;
	public GameObject EndBazookaGO;
	/// <summary>
	/// Start finds it by the "Engine" tag. Its Inventory component supplies item counts, grenade
	/// spending and SaveGameToServer.
	/// </summary>
	public GameObject EngineGO;			// object for update script
	public GameObject SniperCrossHair;	// image texure crosshair for sniper model
	/// <summary>
	/// Null when there is no object tagged "Lobby". Every lobby check in this class (Contra
	/// styling, BuildingAnim's block counts, network reporting) first tests it for null.
	/// </summary>
	public GameObject MyLobby;			// object for update script
	public GameObject MyNetwork;		// object with BlokyServer script, to make him shooting and throwing granades
	/// <summary>
	/// This and the three bullet images are looked up by name in Start. UpdateClip uses them
	/// without null checks, so they must exist in the scene.
	/// </summary>
	private Text ClipCountText;			// UI text, for showing clips
	private GameObject PistolBulletsImage;		// ui image for indicate equipped pistol 
	private GameObject RifleBulletsImage;		// ui image for indicate equipped rifle
	private GameObject ShotgunBulletsImage;		// ui image for indicate equipped shotgun
	/// <summary>
	/// Taken from this same GameObject. Jump and the sniper zoom's mouse-sensitivity changes go
	/// through it.
	/// </summary>
	private vp_FPInput MyInput;       // the first person controls script
	vp_FPController MyControl;

	/// <summary>
	/// Unity calls Start once. It runs in this order: set starting clips, find every model and UI
	/// object, apply lobby styling, play the reload and firing sounds once, hide every model,
	/// refresh the counter, publish Instance, then spawn one throwaway bullet and flash.
	/// </summary>
	void Start()
	{
		// These starting values go into this class's own clip fields. The LobbyInventory entries
		// that Reload and Fire use are not touched here.
		PistolClip = 15; // at the first start, he should always has 15 ammo in pistol
		SniperClip = 5;
		ShotgunClip = 8;
		RifleClip = 30;
		MP5Clip = 30;
		EngineGO = GameObject.FindGameObjectWithTag("Engine"); // find engine object
		if (!EngineGO)
			Debug.Log("Not found objects woth tag: Engine");
		if (!PistolCartrige)
			Debug.Log("Error GetPistol bullets.");
		// GameObject.Find only returns active objects, so every model must be active in the scene
		// when Start runs. They are switched off only further down, after all lookups.
		PistolGO = GameObject.Find("fps_beretta"); // found pistol model
		PistolGlokGO = GameObject.Find("fps_pistol");
		PistolDEGO = GameObject.Find("fps_deagle");
		if (!PistolGO)
			Debug.Log("Error Get Pistol Object. It must be 0 in MainCamera hierarchy");
		if (!Bullet)
			Debug.Log("Not found bullets. See PlayerAnim script");
		RifleGO = GameObject.Find("fps_ak47");
		M14GO = GameObject.Find("fps_rifle");
		if (!RifleGO)
			Debug.Log("Rifle not found.Check PlayerAnim script");
		ShotgunGO = GameObject.Find("fps_pipe_shotgun");
		ShotgunBlokyGO = GameObject.Find("fps_shotgun");
		if (!ShotgunGO)
			Debug.Log("Shotgun not found.Check PlayerAnim script");
		if (!RifleCartrige)
			Debug.Log("RifleCartrige not found.Check PlayerAnim script");
		if (!ShotgunCartrige)
			Debug.Log("ShotgunCartrige not found.Check PlayerAnim script");
		SniperGO = GameObject.Find("fps_awp");
		if (!SniperGO)
			Debug.Log("Sniper not found.Check PlayerAnim script");
		MP5GO = GameObject.Find("fps_mp5");
		if (!MP5GO)
			Debug.Log("MP5 not found.Check PlayerAnim script");
		HatchetGO = GameObject.Find("fps_knife");
		NewHatchetGO = GameObject.Find("fps_hatchet");
		if (!HatchetGO)
			Debug.Log("Hatchet not found.Check PlayerAnim script");
		GrenadeGO = GameObject.Find("fps_frag_grenade");
		if (!GrenadeGO)
			Debug.Log("Grenade not found.Check PlayerAnim script");
		EmptyHandGO = GameObject.Find("fps_block");
		if (!EmptyHandGO)
			Debug.Log("Empty hand not found.Check PlayerAnim script");
		UZIGO = GameObject.Find("fps_uzi");
		Bazooka = GameObject.Find("fps_m9");
		Katana = GameObject.Find("fps_katana");
		BlockBlue = GameObject.Find("block_blue");
		BlockRed = GameObject.Find("block_red");
		MyInput = GetComponent<vp_FPInput>();
		MyControl = GetComponent<vp_FPController>();
		MyLobby = GameObject.FindGameObjectWithTag("Lobby");
		// Chained straight onto Find, so a missing "ClipCountText" object throws here and the rest
		// of Start does not run.
		ClipCountText = GameObject.Find("ClipCountText").GetComponent<Text>();
		PistolBulletsImage = GameObject.Find("PistolClipImage");
		RifleBulletsImage = GameObject.Find("RifleClipImage");
		ShotgunBulletsImage = GameObject.Find("ShotgunClipImage");
		SniperCrossHair = GameObject.Find("SniperCrosshairImage");
		SniperZoomButton = GameObject.Find("SniperButton");
		// Only in a lobby whose ID is "Contra", every renderer in AllWillyObjects gets the Counter
		// material. Any other ID, or no lobby, keeps the prefab's materials.
		if (MyLobby && MyLobby.GetComponent<Lobby>().ID == "Contra")
		{
			foreach (SkinnedMeshRenderer WillyObject in AllWillyObjects)
			{
				WillyObject.material = Counter; // styling character, if lobby ID Contra
			}
		}
		SniperZoomButton.SetActive(false);
		SniperCrossHair.SetActive(false);
		// The reload sounds are optional and guarded. The five model AudioSources below are not,
		// so those models must have been found. All of these plays happen before the models are
		// deactivated further down.
		if (ReloadPistol)
			ReloadPistol.Play();
		if (ReloadRifle)
			ReloadRifle.Play();
		if (ReloadShotgun)
			ReloadShotgun.Play();
		if (ReloadMP5)
			ReloadMP5.Play();
		if (ReloadSniper)
			ReloadSniper.Play();
		PistolGO.GetComponent<AudioSource>().Play();
		RifleGO.GetComponent<AudioSource>().Play();
		ShotgunGO.GetComponent<AudioSource>().Play();
		SniperGO.GetComponent<AudioSource>().Play();
		MP5GO.GetComponent<AudioSource>().Play();
		// Every found model starts hidden, including the empty hand and both blocks, so the player
		// holds nothing after Start. BlockGrassGO is never looked up or hidden here.
		if (PistolGO)
			PistolGO.SetActive(false);
		if (PistolGlokGO)
			PistolGlokGO.SetActive(false);
		if (PistolDEGO)
			PistolDEGO.SetActive(false);
		if (RifleGO)
			RifleGO.SetActive(false);
		if (M14GO)
			M14GO.SetActive(false);
		if (ShotgunGO)
			ShotgunGO.SetActive(false);
		if (ShotgunBlokyGO)
			ShotgunBlokyGO.SetActive(false);
		if (SniperGO)
			SniperGO.SetActive(false);
		if (MP5GO)
			MP5GO.SetActive(false);
		if (HatchetGO)
			HatchetGO.SetActive(false);
		if (NewHatchetGO)
			NewHatchetGO.SetActive(false);
		if (GrenadeGO)
			GrenadeGO.SetActive(false);
		if (EmptyHandGO)
			EmptyHandGO.SetActive(false);
		if (BlockBlue)
			BlockBlue.SetActive(false);
		if (BlockRed)
			BlockRed.SetActive(false);
		if (UZIGO)
			UZIGO.SetActive(false);
		if (Bazooka)
			Bazooka.SetActive(false);
		if (Katana)
			Katana.SetActive(false);
		// With all models hidden, UpdateClip falls through to its last branch and blanks the
		// counter and all three bullet images. It reads activeSelf on each model it tests, so
		// those must not be null.
		UpdateClip();
		Instance = this;
		// Spawns one bullet and one flash at the origin and destroys them shortly after.
		// Random.Range(1, 3) on ints returns 1 or 2, so Flashes needs at least three entries and
		// index 0 is never picked.
		GameObject BulletInst = Instantiate(Bullet);
		Destroy(BulletInst, 0.2f); // in 0.2 seconds destory this object
		// flash light from shoot (spawn from barrel weapon), from 1 to 2 - random
		GameObject FlashInst = Instantiate(Flashes[Random.Range(1, 3)]);
		Destroy(FlashInst, 0.3f); // in 0.3 seconds destory this object

		// Invoke calls the method by its string name, so renaming EnableAudioListen without
		// changing this string means the listener is never switched on.
		Invoke("EnableAudioListen", 0.3f);
	}
	public void EnableAudioListen()
	{
		// Requires Camera.main to exist and carry an AudioListener. Otherwise this throws when the
		// delayed call fires.
		Camera.main.GetComponent<AudioListener>().enabled = true;
	}
	/// <summary>
	/// Tests models in this order and stops at the first active one: AK, M14, Beretta, Glock,
	/// Desert Eagle, sniper, MP5, UZI, both shotguns, bazooka. Each weapon branch only switches its
	/// own image on; only the final branch turns images off.
	/// </summary>
	public void UpdateClip()
	{
		if (RifleGO.activeSelf)
		{
			// "00" pads each number to at least two digits. Ammo 7 with TotalAmmo 120 shows as
			// "07/120".
			ClipCountText.text = LobbyInventory.AK47Shop.Ammo.ToString("00") + "/" + LobbyInventory.AK47Shop.TotalAmmo.ToString("00");
			RifleBulletsImage.SetActive(true);
		}
		else if (M14GO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.M14Shop.Ammo.ToString("00") + "/" + LobbyInventory.M14Shop.TotalAmmo.ToString("00");
			RifleBulletsImage.SetActive(true);
		}
		else if (PistolGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.BerettaShop.Ammo.ToString("00") + "/" + LobbyInventory.BerettaShop.TotalAmmo.ToString("00");
			PistolBulletsImage.SetActive(true);
		}
		else if (PistolGlokGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.GlokShop.Ammo.ToString("00") + "/" + LobbyInventory.GlokShop.TotalAmmo.ToString("00");
			PistolBulletsImage.SetActive(true);
		}
		else if (PistolDEGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.DesertEagleShop.Ammo.ToString("00") + "/" + LobbyInventory.DesertEagleShop.TotalAmmo.ToString("00");
			PistolBulletsImage.SetActive(true);
		}
		else if (SniperGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.SniperShop.Ammo.ToString("00") + "/" + LobbyInventory.SniperShop.TotalAmmo.ToString("00");
			// The sniper reuses the rifle bullet image.
			RifleBulletsImage.SetActive(true); // для Снайпера картинку точно такую же как и у автомата - для наглядности
		}
		else if (MP5GO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.MP5Shop.Ammo.ToString("00") + "/" + LobbyInventory.MP5Shop.TotalAmmo.ToString("00");
			PistolBulletsImage.SetActive(true);
		}
		else if (UZIGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.UZIShop.Ammo.ToString("00") + "/" + LobbyInventory.UZIShop.TotalAmmo.ToString("00");
			PistolBulletsImage.SetActive(true);
		}
		else if (ShotgunGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.ShotgunShop.Ammo.ToString("00") + "/" + LobbyInventory.ShotgunShop.TotalAmmo.ToString("00");
			ShotgunBulletsImage.SetActive(true);
		}
		else if (ShotgunBlokyGO.activeSelf)
		{
			ClipCountText.text = LobbyInventory.ShotgunBlokyShop.Ammo.ToString("00") + "/" + LobbyInventory.ShotgunBlokyShop.TotalAmmo.ToString("00");
			ShotgunBulletsImage.SetActive(true);
		}
		else if (Bazooka.activeSelf)
		{
			ClipCountText.text = LobbyInventory.BazookaShop.Ammo.ToString("00") + "/" + LobbyInventory.BazookaShop.TotalAmmo.ToString("00");
			ShotgunBulletsImage.SetActive(true); // для Базуки картинку точно такую же как и у дробовика - для наглядности
		}
		else
		{
			
			// Reached when no ammo-using model is active, for example when holding melee weapons,
			// a grenade or an empty hand.
			ClipCountText.text = " ";
			RifleBulletsImage.SetActive(false);
			ShotgunBulletsImage.SetActive(false);
			PistolBulletsImage.SetActive(false);
		}
	}
	public void Jump()
	{
		// Asks the vp_FPInput player's Jump activity to start. Whether a jump happens is up to
		// that activity's own conditions.
		MyInput.FPPlayer.Jump.TryStart(true); // activate jump
	}
	public void Down()
	{
		// Toggles free flight. Turning it on sets gravity to 0. Turning it off always sets gravity
		// to 0.2, whatever value it had before flight began.
		if (MyControl.MotorFreeFly == false)
		{
			MyControl.MotorFreeFly = true;
			MyControl.PhysicsGravityModifier = 0;
		}
		else
		{
			MyControl.MotorFreeFly = false;
			MyControl.PhysicsGravityModifier = 0.2f;
		}
	}
	/// <summary>
	/// Returns true only when the empty-hand animator is in "Idle" and at least 0.3 s have passed
	/// since TimeForShoot. In that case it triggers "Fire" and stamps TimeForShoot with the current
	/// time. It returns false otherwise, with no change.
	/// </summary>
	public bool BuildingAnim()	// RPG Player Prefab -> Main Camera -> fps_block -> build_player_1
	{
		if (EmptyHandGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			if (Time.time >= TimeForShoot + 0.3f)
			{
				TimeForShoot = Time.time;
				EmptyHandGO.GetComponent<Animator>().SetTrigger("Fire");
				// && binds tighter than ||, so this reads: lobby exists and either (Terror and at
				// most one FireBox) or (Contra and at most one Block). In Contra with 1 block
				// left, the hand is hidden after this placement.
				if (MyLobby && (MyLobby.GetComponent<Lobby>().ID == "Terror" && EngineGO.GetComponent<Inventory>().GetQantityItems((ushort)ItemNames.FireBox) <= 1 || MyLobby.GetComponent<Lobby>().ID == "Contra" && EngineGO.GetComponent<Inventory>().GetQantityItems((ushort)ItemNames.Block) <= 1))
				{
					EmptyHandGO.SetActive(false);
				}
				// True means the animation was started. Acting on it is left to the caller.
				return true;
			}
		return false;
	}
	/// <summary>
	/// Tries one weapon per block, in a fixed order. The first block whose model is active, whose
	/// clip is below its capacity and whose reserve TotalAmmo is above 0 moves ammo and returns
	/// true. Capacities: Beretta 15, Glock 20, Desert Eagle 7, AK 20, M14 30, MP5 30, UZI 40,
	/// sniper 5, bazooka 1, both shotguns 8. It returns false when no block matches.
	/// </summary>
	public bool Reload()
	{
		// перезарядка всего любого оружия
		if (PistolGO.activeSelf && LobbyInventory.BerettaShop.Ammo < 15 && LobbyInventory.BerettaShop.TotalAmmo > 0)
		{
			// When the reserve exceeds a full clip, the clip is topped up to 15 and only the gap
			// comes out of the reserve. Example: Ammo 4, TotalAmmo 30 moves 11, leaving Ammo 15
			// and TotalAmmo 19.
			if (LobbyInventory.BerettaShop.TotalAmmo > 15)
			{
				int kolvo = 15 - LobbyInventory.BerettaShop.Ammo;
				LobbyInventory.BerettaShop.Ammo = 15;
				LobbyInventory.BerettaShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.BerettaShop.TotalAmmo <= 15 && LobbyInventory.BerettaShop.TotalAmmo != 0)
			{
				// A smaller reserve moves whichever is less, the gap or the whole reserve.
				// Example: Ammo 4, TotalAmmo 6 moves min(11, 6) = 6, leaving Ammo 10 and TotalAmmo
				// 0.
				int kolvo = Mathf.Min(15 - LobbyInventory.BerettaShop.Ammo, LobbyInventory.BerettaShop.TotalAmmo);
				LobbyInventory.BerettaShop.Ammo += (ushort)kolvo;
				LobbyInventory.BerettaShop.TotalAmmo -= (ushort)kolvo;
			}
			// Ammo has already moved at this point, so the counter and the server save reflect the
			// reload even if the animation below does not start.
			UpdateClip();
			EngineGO.GetComponent<Inventory>().SaveGameToServer();
			// The animation and sound play only from "Idle". The method still returns true if the
			// model is mid-animation.
			if (PistolGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				PistolGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadPistol.Play();
			}
			// Only a client inside a lobby reports the reload. It looks the network object up by
			// tag on each call.
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (PistolGlokGO.activeSelf && LobbyInventory.GlokShop.Ammo < 20 && LobbyInventory.GlokShop.TotalAmmo > 0)
		{
			if (LobbyInventory.GlokShop.TotalAmmo > 20)
			{
				int kolvo = 20 - LobbyInventory.GlokShop.Ammo;
				LobbyInventory.GlokShop.Ammo = 20;
				LobbyInventory.GlokShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.GlokShop.TotalAmmo <= 20 && LobbyInventory.GlokShop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(20 - LobbyInventory.GlokShop.Ammo, LobbyInventory.GlokShop.TotalAmmo);
				LobbyInventory.GlokShop.Ammo += (ushort)kolvo;
				LobbyInventory.GlokShop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			EngineGO.GetComponent<Inventory>().SaveGameToServer();
			if (PistolGlokGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				PistolGlokGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadPistol.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (PistolDEGO.activeSelf && LobbyInventory.DesertEagleShop.Ammo < 7 && LobbyInventory.DesertEagleShop.TotalAmmo > 0)
		{
			if (LobbyInventory.DesertEagleShop.TotalAmmo > 7)
			{
				int kolvo = 7 - LobbyInventory.DesertEagleShop.Ammo;
				LobbyInventory.DesertEagleShop.Ammo = 7;
				LobbyInventory.DesertEagleShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.DesertEagleShop.TotalAmmo <= 7 && LobbyInventory.DesertEagleShop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(7 - LobbyInventory.DesertEagleShop.Ammo, LobbyInventory.DesertEagleShop.TotalAmmo);
				LobbyInventory.DesertEagleShop.Ammo += (ushort)kolvo;
				LobbyInventory.DesertEagleShop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			EngineGO.GetComponent<Inventory>().SaveGameToServer();
			if (PistolDEGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				PistolDEGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadPistol.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}
		
		if (RifleGO.activeSelf && LobbyInventory.AK47Shop.Ammo < 20 && LobbyInventory.AK47Shop.TotalAmmo > 0)
		{
			if (LobbyInventory.AK47Shop.TotalAmmo > 20)
			{
				int kolvo = 20 - LobbyInventory.AK47Shop.Ammo;
				LobbyInventory.AK47Shop.Ammo = 20;
				LobbyInventory.AK47Shop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.AK47Shop.TotalAmmo <= 20 && LobbyInventory.AK47Shop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(20 - LobbyInventory.AK47Shop.Ammo, LobbyInventory.AK47Shop.TotalAmmo);
				LobbyInventory.AK47Shop.Ammo += (ushort)kolvo;
				LobbyInventory.AK47Shop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			EngineGO.GetComponent<Inventory>().SaveGameToServer();
			if (RifleGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				RifleGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadRifle.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (M14GO.activeSelf && LobbyInventory.M14Shop.Ammo < 30 && LobbyInventory.M14Shop.TotalAmmo > 0)
		{
			if (LobbyInventory.M14Shop.TotalAmmo > 30)
			{
				int kolvo = 30 - LobbyInventory.M14Shop.Ammo;
				LobbyInventory.M14Shop.Ammo = 30;
				LobbyInventory.M14Shop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.M14Shop.TotalAmmo <= 30 && LobbyInventory.M14Shop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(30 - LobbyInventory.M14Shop.Ammo, LobbyInventory.M14Shop.TotalAmmo);
				LobbyInventory.M14Shop.Ammo += (ushort)kolvo;
				LobbyInventory.M14Shop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			EngineGO.GetComponent<Inventory>().SaveGameToServer();
			if (M14GO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				M14GO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadRifle.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (MP5GO.activeSelf && LobbyInventory.MP5Shop.Ammo < 30 && LobbyInventory.MP5Shop.TotalAmmo > 0)
		{
			if (LobbyInventory.MP5Shop.TotalAmmo > 30)
			{
				int kolvo = 30 - LobbyInventory.MP5Shop.Ammo;
				LobbyInventory.MP5Shop.Ammo = 30;
				LobbyInventory.MP5Shop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.MP5Shop.TotalAmmo <= 30 && LobbyInventory.MP5Shop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(30 - LobbyInventory.MP5Shop.Ammo, LobbyInventory.MP5Shop.TotalAmmo);
				LobbyInventory.MP5Shop.Ammo += (ushort)kolvo;
				LobbyInventory.MP5Shop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			// The MP5 and UZI blocks update the counter and notify the network, but call no
			// SaveGameToServer.
			if (MP5GO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				MP5GO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadMP5.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (UZIGO.activeSelf && LobbyInventory.UZIShop.Ammo < 40 && LobbyInventory.UZIShop.TotalAmmo > 0)
		{
			if (LobbyInventory.UZIShop.TotalAmmo > 40)
			{
				int kolvo = 40 - LobbyInventory.UZIShop.Ammo;
				LobbyInventory.UZIShop.Ammo = 40;
				LobbyInventory.UZIShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.UZIShop.TotalAmmo <= 40 && LobbyInventory.UZIShop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(40 - LobbyInventory.UZIShop.Ammo, LobbyInventory.UZIShop.TotalAmmo);
				LobbyInventory.UZIShop.Ammo += (ushort)kolvo;
				LobbyInventory.UZIShop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			if (UZIGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				UZIGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadMP5.Play();
			}
			if (MyLobby && Network.isClient)
			{
				GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
			}
			return true;
		}

		if (SniperGO.activeSelf && LobbyInventory.SniperShop.Ammo < 5 && LobbyInventory.SniperShop.TotalAmmo > 0)
		{
			// Zoom is dropped before a sniper reload. The sniper and bazooka blocks send no
			// network message and call no SaveGameToServer.
			ClearSniperCross();
			if (LobbyInventory.SniperShop.TotalAmmo > 5)
			{
				int kolvo = 5 - LobbyInventory.SniperShop.Ammo;
				LobbyInventory.SniperShop.Ammo = 5;
				LobbyInventory.SniperShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.SniperShop.TotalAmmo <= 5 && LobbyInventory.SniperShop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(5 - LobbyInventory.SniperShop.Ammo, LobbyInventory.SniperShop.TotalAmmo);
				LobbyInventory.SniperShop.Ammo += (ushort)kolvo;
				LobbyInventory.SniperShop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			if (SniperGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				SniperGO.GetComponent<Animator>().SetTrigger("Reload");
				ReloadSniper.Play();
			}
			return true;
		}

		if (Bazooka.activeSelf && LobbyInventory.BazookaShop.Ammo < 1 && LobbyInventory.BazookaShop.TotalAmmo > 0)
		{
			if (LobbyInventory.BazookaShop.TotalAmmo > 1)
			{
				int kolvo = 1 - LobbyInventory.BazookaShop.Ammo;
				LobbyInventory.BazookaShop.Ammo = 1;
				LobbyInventory.BazookaShop.TotalAmmo -= (ushort)kolvo;
			}
			else if (LobbyInventory.BazookaShop.TotalAmmo <= 1 && LobbyInventory.BazookaShop.TotalAmmo != 0)
			{
				int kolvo = Mathf.Min(1 - LobbyInventory.BazookaShop.Ammo, LobbyInventory.BazookaShop.TotalAmmo);
				LobbyInventory.BazookaShop.Ammo += (ushort)kolvo;
				LobbyInventory.BazookaShop.TotalAmmo -= (ushort)kolvo;
			}
			UpdateClip();
			if (Bazooka.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				Bazooka.GetComponent<Animator>().SetTrigger("Reload");
				ReloadSniper.Play();
			}
			return true;
		}

		// Unlike the magazine weapons, the shotguns check for "Idle" before moving any ammo. When
		// not idle, nothing changes, the block is skipped and Reload goes on to the later checks.
		if (ShotgunGO.activeSelf && LobbyInventory.ShotgunShop.Ammo < 8 && LobbyInventory.ShotgunShop.TotalAmmo > 0)
		{
			if (ShotgunGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				// The starting 8 is always overwritten, because the outer TotalAmmo > 0 check
				// guarantees one of the two branches below runs.
				int kolvo = 8;
				if (LobbyInventory.ShotgunShop.TotalAmmo > 8)
				{
					kolvo = 8 - LobbyInventory.ShotgunShop.Ammo;
					LobbyInventory.ShotgunShop.Ammo = 8;
					LobbyInventory.ShotgunShop.TotalAmmo -= (ushort)kolvo;
				}
				else if (LobbyInventory.ShotgunShop.TotalAmmo <= 8 && LobbyInventory.ShotgunShop.TotalAmmo != 0)
				{
					kolvo = Mathf.Min(8 - LobbyInventory.ShotgunShop.Ammo, LobbyInventory.ShotgunShop.TotalAmmo);
					LobbyInventory.ShotgunShop.Ammo += (ushort)kolvo;
					LobbyInventory.ShotgunShop.TotalAmmo -= (ushort)kolvo;
				}
				UpdateClip();
				EngineGO.GetComponent<Inventory>().SaveGameToServer();
				if (ShotgunGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
				{
					// The whole clip is filled at once, but one shell animation is scheduled per
					// round loaded. Ammo 5 with TotalAmmo 20 loads 3 rounds, so animations play at
					// 0.4, 0.8 and 1.2 s.
					ReloadShotgunSound(kolvo);
				}
				return true;
			}
		}

		if (ShotgunBlokyGO.activeSelf && LobbyInventory.ShotgunBlokyShop.Ammo < 8 && LobbyInventory.ShotgunBlokyShop.TotalAmmo > 0)
		{
			if (ShotgunBlokyGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
			{
				int kolvo = 8;
				if (LobbyInventory.ShotgunBlokyShop.TotalAmmo > 8)
				{
					kolvo = 8 - LobbyInventory.ShotgunBlokyShop.Ammo;
					LobbyInventory.ShotgunBlokyShop.Ammo = 8;
					LobbyInventory.ShotgunBlokyShop.TotalAmmo -= (ushort)kolvo;
				}
				else if (LobbyInventory.ShotgunBlokyShop.TotalAmmo <= 8 && LobbyInventory.ShotgunBlokyShop.TotalAmmo != 0)
				{
					kolvo = Mathf.Min(8 - LobbyInventory.ShotgunBlokyShop.Ammo, LobbyInventory.ShotgunBlokyShop.TotalAmmo);
					LobbyInventory.ShotgunBlokyShop.Ammo += (ushort)kolvo;
					LobbyInventory.ShotgunBlokyShop.TotalAmmo -= (ushort)kolvo;
				}
				UpdateClip();
				EngineGO.GetComponent<Inventory>().SaveGameToServer();
				if (ShotgunBlokyGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"))
				{
					ReloadShotgunBlokySound(kolvo);
				}
				return true;
			}
		}
		// Also returned for a full clip, an empty reserve, a shotgun that is not idle, or no
		// matching weapon held.
		return false;
	}
	public void ReloadShotgunSound(int NumBullets)
	{
		for (int i = 1; i <= NumBullets; i++)
		{
			// Each round gets its own Invoke, spaced 0.4 s apart. These calls are by string name,
			// so the method names in both loops must match ReloadItself and
			// ReloadShotgunlokyItself exactly.
			Invoke("ReloadItself", 0.4f * i);
		}
	}
	public void ReloadShotgunBlokySound(int NumBullets)
	{
		for (int i = 1; i <= NumBullets; i++)
		{
			Invoke("ReloadShotgunlokyItself", 0.4f * i);
		}
	}
	void ReloadItself()
	{
		// Each scheduled call retriggers the reload animation, plays the shotgun reload sound and,
		// as a lobby client, sends one "Reload" message. A 3-shell reload therefore sends 3
		// messages.
		ShotgunGO.GetComponent<Animator>().SetTrigger("Reload");
		ReloadShotgun.Play();
		if (MyLobby && Network.isClient)
		{
			GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
		}
	}
	void ReloadShotgunlokyItself()
	{
		ShotgunBlokyGO.GetComponent<Animator>().SetTrigger("Reload");
		ReloadShotgun.Play();
		if (MyLobby && Network.isClient)
		{
			GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendMyAnimationToServer("Reload");
		}
	}
	public void SniperCross()
	{
		// Acts as a toggle. In this class, fovEffect 3 marks the zoomed state, so a second call
		// unzooms. Zooming in happens only while the sniper model is active.
		if (Camera.main.GetComponent<CameraBeauty>().fovEffect == 3)
		{
			ClearSniperCross();
		}
		else if (SniperGO.activeSelf)
		{
			Camera.main.GetComponent<CameraBeauty>().fovEffect = 3;
			SniperCrossHair.SetActive(true);
			// Children 0, 2 and 3 of the sniper model are hidden while zoomed; child 1 stays
			// visible. ClearSniperCross reshows the same three indices.
			SniperGO.transform.GetChild(0).gameObject.SetActive(false);
			SniperGO.transform.GetChild(2).gameObject.SetActive(false);
			SniperGO.transform.GetChild(3).gameObject.SetActive(false);
			if (Camera.main.GetComponent<vp_FPCamera>())
			{
				// Look sensitivity drops to a third of the Options value, so 6 becomes 2. This
				// only happens when the main camera has a vp_FPCamera.
				MyInput.MouseLookSensitivity.x = Options.MouseSensevity / 3;
				MyInput.MouseLookSensitivity.y = Options.MouseSensevity / 3;
			}
		}
	}
	public void ClearSniperCross()
	{
		// The three sniper children are restored only while the sniper model is active. Everything
		// else below runs on every call, zoomed or not.
		if (SniperGO.activeSelf)
		{
			SniperGO.transform.GetChild(0).gameObject.SetActive(true);
			SniperGO.transform.GetChild(2).gameObject.SetActive(true);
			SniperGO.transform.GetChild(3).gameObject.SetActive(true);
		}
		// Unconditionally resets fovEffect, hides the crosshair and sets sensitivity back to the
		// full Options value.
		Camera.main.GetComponent<CameraBeauty>().fovEffect = 0;
		SniperCrossHair.SetActive(false);
		MyInput.MouseLookSensitivity.x = Options.MouseSensevity;
		MyInput.MouseLookSensitivity.y = Options.MouseSensevity;
	}
	//   КНОПКА ДЛЯ ПЕРЕЗАРЯДКИ
	public void ReloadButton()
	{
		// Entry point for a UI button. Reload's bool result is dropped here.
		Reload();
	}
	public void ThrowGrenadeWithInvoke()
	{
		// Item 124 is the grenade, the same id WeapoonModel maps to GrenadeGO. A throw needs at
		// least one grenade and 0.3 s since TimeForShoot.
		if (Time.time >= TimeForShoot + 0.3f && EngineGO.GetComponent<Inventory>().GetQantityItems(124) > 0)
		{
			// The grenade is removed from the inventory now, before the delayed throw. So
			// ThrowGrenade sees the count left after this throw.
			EngineGO.GetComponent<Inventory>().ReduceInventoryItem(124,1);
			TimeForShoot = Time.time;
			// Calling again within 0.3 s is refused because TimeForShoot was just stamped. This
			// keeps two throws from being queued by a double press.
			Invoke("ThrowGrenade", 0.5f);
		}
	}
	public void ThrowGrenade() // throw grenade
	{
		GrenadeGO.GetComponent<AudioSource>().Play();
		// With the count already reduced, throwing the last grenade leaves 0, and the held grenade
		// model is hidden.
		if (EngineGO.GetComponent<Inventory>().GetQantityItems(124) <= 0)
		{
			GrenadeGO.SetActive(false);
		}
		// Spawns at the grenade point with zero rotation, not the camera's rotation. Only the
		// impulse below carries the aim.
		GameObject GrenadeThrow = Instantiate(GrenadeForLaunch, EndGrenadeGO.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
		// ForceMode.Impulse applies forward × 30 as a change in momentum, so the launch speed
		// depends on the Rigidbody's mass.
		GrenadeThrow.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 30, ForceMode.Impulse);
		// As a lobby client, the local grenade is tagged with the lobby ID. The server then gets
		// the camera pose and the same force vector that was applied locally.
		if (MyLobby && Network.isClient)
		{
			GrenadeThrow.GetComponent<Grenade>().ID = MyLobby.GetComponent<Lobby>().ID;
			GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendCoordinatesThrowGrenadeToServer
				(
					Camera.main.transform.position,
					Camera.main.transform.rotation,
					Camera.main.transform.forward * 30
				);
		}
	}
	public void LaunchRocket() // launch rocket
	{
		GrenadeGO.GetComponent<AudioSource>().Play();
		GameObject GrenadeThrow = Instantiate(GrenadeForLaunch, EndBazookaGO.transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
		// The only difference from a thrown grenade: it spawns at the bazooka muzzle and has
		// ChunkExplos set. It reuses the grenade model's AudioSource and sends the same network
		// message.
		GrenadeThrow.GetComponent<Grenade>().ChunkExplos = true;
		GrenadeThrow.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 30, ForceMode.Impulse);
		if (MyLobby && Network.isClient)
		{
			GrenadeThrow.GetComponent<Grenade>().ID = MyLobby.GetComponent<Lobby>().ID;
			GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendCoordinatesThrowGrenadeToServer
				(
					Camera.main.transform.position,
					Camera.main.transform.rotation,
					Camera.main.transform.forward * 30
				);
		}
	}
	/// <summary>
	/// Hides every weapon model, zoom first dropped.
	/// </summary>
	public void HideSelectedWeapoons()
	{
		// The zoom must be dropped before the models are hidden, because ClearSniperCross restores
		// the sniper's child parts only while SniperGO is still active.
		ClearSniperCross();
		// The empty hand and the two block objects are not in this list, so they keep whatever
		// active state they have.
		GameObject[] weapoons = { PistolGO, PistolGlokGO, PistolDEGO, RifleGO, M14GO, ShotgunGO, ShotgunBlokyGO, SniperGO, MP5GO, HatchetGO, NewHatchetGO, GrenadeGO, UZIGO, Bazooka, Katana };
		foreach (GameObject weapoon in weapoons)
		{
			// Models that Start did not find are null and are skipped.
			if (weapoon)
				weapoon.SetActive(false);
		}
	}
	/// <summary>
	/// The model of an inventory item's weapon: the shop entries that NewInventory.CheckAllInvItems
	/// turns into items, paired with the models as UpdateClip and Fire pair them. Null for any
	/// other item.
	/// </summary>
	public GameObject WeapoonModel(ushort item)
	{
		switch (item)
		{
			// Several item ids share one model. For example, 120, 132 and 138 all return RifleGO.
			case 120: case 132: case 138: return RifleGO;
			case 118: case 133: return M14GO;
			case 123: case 139: return SniperGO;
			case 126: case 134: return MP5GO;
			case 114: case 135: return UZIGO;
			case 122: return ShotgunGO;
			case 117: return ShotgunBlokyGO;
			case 121: return PistolGO;
			case 119: return PistolGlokGO;
			case 115: return PistolDEGO;
			case 125: case 140: return HatchetGO;
			case 116: return NewHatchetGO;
			case 113: return Katana;
			case 124: return GrenadeGO;
			case 131: return Bazooka;
		}
		// Every id not listed above lands here.
		return null;
	}
	/// <summary>
	/// The held weapon no longer reaches anything and the zoom button goes.
	/// </summary>
	public void DisableSelectedWeapoon()
	{
		// Shot sets NowRange again on the next shot that actually fires.
		NowRange = 0;
		SniperZoomButton.SetActive(false);
	}
	/// <summary>
	/// The ammo lives in LobbyInventory; saving the game keeps it, as Reload does.
	/// </summary>
	public void SaveAmmo()
	{
		EngineGO.GetComponent<Inventory>().SaveGameToServer();
	}
	/// <summary>
	/// Fires the held weapon along the camera's forward and returns its damage, with the name
	/// CameraEventsSenderOld.Shoot tests for and its range in NowRange. Returns 0 when nothing
	/// fires: no weapon held, the clip empty (EmptyMagazine plays) or TimeForShoot not yet past.
	/// </summary>
	public float Fire(out Ray ray, out string weapon)
	{
		// Both out values are assigned before any return, as C# requires. The ray starts at the
		// main camera and points along its forward.
		ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
		// Each label is assigned just before its check, so the returned name is the last one set
		// before the matching model. The AK, M14, MP5, UZI, Beretta and Glock all report "Rifle".
		weapon = "Rifle";
		if (RifleGO.activeSelf)
			return Shot(RifleGO, LobbyInventory.AK47Shop, RifleCartrige, RifleRange, 25, 0.1f);
		if (M14GO.activeSelf)
			return Shot(M14GO, LobbyInventory.M14Shop, RifleCartrige, RifleRange, 35, 0.25f);
		if (MP5GO.activeSelf)
			return Shot(MP5GO, LobbyInventory.MP5Shop, PistolCartrige, Mp5Range, 20, 0.1f);
		if (UZIGO.activeSelf)
			return Shot(UZIGO, LobbyInventory.UZIShop, PistolCartrige, Mp5Range, 15, 0.07f);
		// Each call passes that weapon's damage and seconds between shots. For example, the UZI
		// deals 15 every 0.07 s and the sniper deals 90 every 1.2 s.
		if (PistolGO.activeSelf)
			return Shot(PistolGO, LobbyInventory.BerettaShop, PistolCartrige, PistolRange, 20, 0.3f);
		if (PistolGlokGO.activeSelf)
			return Shot(PistolGlokGO, LobbyInventory.GlokShop, PistolCartrige, PistolRange, 18, 0.25f);
		weapon = "DesertEagle";
		if (PistolDEGO.activeSelf)
			return Shot(PistolDEGO, LobbyInventory.DesertEagleShop, PistolCartrige, PistolRange, 45, 0.5f);
		weapon = "Sniper";
		if (SniperGO.activeSelf)
			return Shot(SniperGO, LobbyInventory.SniperShop, RifleCartrige, SniperRange, 90, 1.2f);
		weapon = "Shotgun";
		if (ShotgunGO.activeSelf)
			return Shot(ShotgunGO, LobbyInventory.ShotgunShop, ShotgunCartrige, ShotgunRange, 60, 0.9f);
		weapon = "Spas";
		if (ShotgunBlokyGO.activeSelf)
			return Shot(ShotgunBlokyGO, LobbyInventory.ShotgunBlokyShop, ShotgunCartrige, ShotgunRange, 50, 0.7f);
		weapon = "Knife";
		// Melee weapons pass a null clip and cartridge, so Shot spends no ammo and spawns no flash
		// for them.
		if (HatchetGO.activeSelf)
			return Shot(HatchetGO, null, null, HatchetRange, 35, 0.5f);
		weapon = "Hatchet";
		if (NewHatchetGO.activeSelf)
			return Shot(NewHatchetGO, null, null, HatchetRange, 50, 0.6f);
		weapon = "Katana";
		if (Katana.activeSelf)
			return Shot(Katana, null, null, HatchetRange, 60, 0.6f);
		// Reached only when none of the tested models is active. A weapon that is held but blocked
		// by an empty clip or the shot timer keeps its name and returns 0.
		weapon = string.Empty;
		return 0;
	}
	/// <summary>
	/// One shot of a model: a gun (clip not null) spends a round and throws a flash and a
	/// cartridge; then the next shot waits rate seconds.
	/// </summary>
	float Shot(GameObject model, LobbyItem clip, ParticleSystem cartrige, float range, float damage, float rate)
	{
		// TimeForShoot holds the earliest time the next shot may fire. After a 0.25 s shot at
		// t=10, calls return 0 until t=10.25.
		if (Time.time < TimeForShoot)
			return 0;
		// An empty gun plays the click but leaves TimeForShoot unchanged, so the click repeats on
		// every call.
		if (clip != null && clip.Ammo == 0)
		{
			EmptyMagazine.Play();
			return 0;
		}
		// The timer and NowRange are set only once the shot is certain to fire.
		TimeForShoot = Time.time + rate;
		NowRange = range;
		model.GetComponent<Animator>().SetTrigger("Fire");
		model.GetComponent<AudioSource>().Play();
		if (clip != null)
		{
			// The Ammo == 0 test above keeps this decrement from going below zero. UpdateClip then
			// shows the new count.
			clip.Ammo--;
			UpdateClip();
			// Fire passes a cartridge system for every gun, and guns are the only case reaching
			// this line with a non-null clip.
			cartrige.Play();
			// The flash spawns at the model's own position and rotation, picking index 1 or 2 of
			// Flashes, and is removed after 0.3 s.
			GameObject FlashInst = Instantiate(Flashes[Random.Range(1, 3)], model.transform.position, model.transform.rotation);
			Destroy(FlashInst, 0.3f);
		}
		return damage;
	}
}
