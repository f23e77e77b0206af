/*
 * Each frame this turns what the camera or cursor points at into voxel events, places the build
 * highlight cube, and resolves weapon shots. Awake must run first, because it fills MyPlayerAnim,
 * PlayerInventory, MyLobby and NewDust, which the other methods read without null checks.
 * GetBlockOrPistolShoot takes one of two paths. With an empty hand it queues a placement in
 * ButtonPress, and the next CameraLookEvents applies it. Otherwise Shoot ray-casts and splits on
 * the hit: chunk voxels get a weapon-dependent click code, player avatars get damage sent to the
 * network plus a local copy, and other units go through SendDamage, which also grants loot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraEventsSenderOld : MonoBehaviour {

    /// <summary>
    /// Awake overwrites this with the scene object named "ChunkDust", and BeatBlock calls its Dust
    /// component, so that object must exist.
    /// </summary>
    public GameObject NewDust;
    public GameObject Bang,BigBang;
    /// <summary>
    /// Stays null when no object tagged "Lobby" exists. Each team check in Shoot starts with
    /// !MyLobby, so without a lobby every living, mortal avatar can be damaged.
    /// </summary>
    Lobby MyLobby;
    public float Range;  // Maximum ray length

    /// <summary>
    /// -1 means no pending press. PutBlock sets it to 1, and CameraLookEvents sends it to
    /// GlobalVoxelEvents.OnMouseDown and resets it only in a frame where bLookingAtVoxel is true.
    /// Until then the press stays queued.
    /// </summary>
    public int ButtonPress = -1;
    public PlayerAnim MyPlayerAnim;

    public bool FireButtonPress = false;
    /// <summary>
    /// Counts BeatBlock hits that fired with positive power. DestroyBlock resets it to 0.
    /// </summary>
    public int TempStrength = 0;
    private GameObject Chest;
    public Inventory PlayerInventory;
    /// <summary>
    /// DestroyBlock reads Cracks[0], so this array needs at least one material.
    /// </summary>
    public Material[] Cracks; //Prefabs
    Object[] AllCracks;

    /// <summary>
    /// Both flags are recomputed at the start of each CameraLookEvents call. GetBlockOrPistolShoot
    /// reads whatever the last such frame left.
    /// </summary>
    bool isBuilding; //we're holding a Build item
    bool bLookingAtVoxel; //the Camera is pointing at a Voxel we can use with the item

    #region UNITY_METHODS
    //set Range on Awake, no need to do it every frame
	public void Awake () {
        AllCracks = Resources.LoadAll("Items");
        NewDust = GameObject.Find("ChunkDust");
        // A Range of 0 or below, for example -3, becomes 5. Both voxel raycasts that use Range
        // depend on it being positive.
        if (Range <= 0) {
            Debug.LogWarning("CameraEventSender.Range must be greater than 0. Setting Range to 5.");
            Range = 5;
        }
        MyPlayerAnim = GetComponent<PlayerAnim>();
        // Throws if no object tagged "Engine" exists, because FindGameObjectWithTag then returns
        // null.
        PlayerInventory = GameObject.FindGameObjectWithTag("Engine").GetComponent<Inventory>();
        Chest = Camera.main.gameObject;
        if (GameObject.FindGameObjectWithTag("Lobby")) {
            MyLobby = GameObject.FindGameObjectWithTag("Lobby").GetComponent<Lobby>();
        }
    }

    VoxelInfo PrevVoxel;

    //Update is called once per frame
    public void Update () {
        //if the CameraLookEvent settings are on, this will send those events
        if (Engine.SendCameraLookEvents) {
            // The two flags are independent, so both handlers can run in the same frame.
            CameraLookEvents();
        }
        //if the CursorEvent settings are on, this will send those events
        if (Engine.SendCursorEvents) {
            MouseCursorEvents();
        }
    }

    public void GetBlockOrPistolShoot() {

        // In the shooting branch Fire replaces this ray through its out parameter. The build
        // branch never reads it.
        Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward * MyPlayerAnim.NowRange);
        string WeaponName = "Rifle";
        //if EmtyHand or ObjectIndex, then MakeBlockEvent , else shoot
        if (MyPlayerAnim.EmptyHandGO.activeSelf == true)
        {
            // Holding a Block or FireBox while aiming at a voxel or a valid empty cell is
            // required. Otherwise an empty-hand press does nothing.
            if (isBuilding && bLookingAtVoxel)
                PutBlock();
        }
        else {
            // Only a positive attack power shakes the camera and calls Shoot. Zero or below means
            // no shot.
            float AtackPower = MyPlayerAnim.Fire(out ray, out WeaponName);
            if (AtackPower > 0)
            {
                StartCoroutine(Camera.main.GetComponent<CameraBeauty>().ShakeCamera(0.05f));
                Shoot(AtackPower, ray, WeaponName);
            }
        }
        
    }

//put block
    public void PutBlock() {
        // The block is not placed here. The press is stored and applied by CameraLookEvents on a
        // later Update.
        ButtonPress = 1;
        MyPlayerAnim.BuildingAnim();
    }

    // need timer for paunch eminating, does not respect animation events
    IEnumerator PutBlockItself(){
            // Sets the press 0.3 s after the coroutine starts, whatever the animation is doing.
            yield return new WaitForSeconds(0.3f);
            ButtonPress = 1;
    }

    public void Shoot(float Damage, Ray ray, string Weapoon) {
        RaycastHit hit;

        //if we Hit something
        if (Physics.Raycast(ray, out hit, MyPlayerAnim.NowRange)) {
            if (hit.transform.gameObject.tag == "Chunk") {
                // The physics hit only tells that a chunk collider was struck, so the voxel itself
                // is found again with Engine's voxel raycast along the same ray.
                VoxelInfo voxel = Engine.VoxelRaycast(ray, 2000f, false);
                if (voxel != null) {
                    //SendToServers 2 - destroy
                    int ClickToBeatBlock = 2;
                    if (Weapoon == "Sniper" || Weapoon == "DesertEagle") {
                        ClickToBeatBlock = 8;
                    } else if (Weapoon == "Knife" || Weapoon == "Hatchet" || Weapoon == "Katana") {
                        ClickToBeatBlock = 7;
                    } else if (Weapoon == "Shotgun" || Weapoon == "Spas") {
                        ClickToBeatBlock = 6;
                    }

                    // A temporary instance of the voxel's prefab, made only to call its
                    // VoxelEvents. It is destroyed below in the same call.
                    GameObject obj = Instantiate(Engine.GetVoxelGameObject(voxel.GetVoxel()));

                    obj.GetComponent<VoxelEvents>().OnMouseDown(ClickToBeatBlock, voxel);

                    GameObject MyBang = Instantiate(Bang);
                    // The effect sits at the voxel's position pushed one unit out along the
                    // surface normal, so it appears in front of the face that was hit.
                    MyBang.transform.position = voxel.chunk.VoxelIndexToPosition(voxel.index) + hit.normal;
                    MyBang.transform.rotation = Camera.main.transform.rotation;
                    Destroy(MyBang, 0.5f);

                    Destroy(obj);
                }
            } else if (hit.transform.gameObject.tag == "Enemy") {
                // Dead or immortal avatars are skipped entirely, with no damage and no effect.
                if (!hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().DeathState && !hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().Immortal) {
                    // Damage goes through when there is no lobby, when the mode is not team
                    // deathmatch, or when the avatar's ID differs from the lobby's ID. The hit
                    // effect below still spawns when this blocks the damage.
                    if (!MyLobby || !MyLobby.TeamDeathmatch || MyLobby.ID != hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().ID)
                    {
                        // This branch sends the name of the struck object itself. The body-part
                        // branches below send the name of the parent Unit's object.
                        GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendDamageToEnemy(hit.transform.gameObject.name.ToString(), Damage, Weapoon);
                        hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().GetDamage(string.Empty);
                        CheckDamageAndActivateRagdoll(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, hit, Damage);
                        SFXSoundManager.Instance.BodyShootSND();
                    }
                    GameObject MyBang = Instantiate(Bang);
                    MyBang.transform.position = hit.transform.position;
                    Destroy(MyBang, 0.5f);
                }
            }
            else if (hit.transform.gameObject.tag == "Creature" && !hit.transform.gameObject.GetComponent<Unit>().isDead)
            {
                SendDamage(hit.transform.gameObject.GetComponent<Unit>(), hit.transform.gameObject, Damage);

                GameObject MyBang = Instantiate(Bang);
                MyBang.transform.position = hit.transform.position;
                Destroy(MyBang, 0.5f);
            }
            else if (hit.transform.gameObject.GetComponentInParent<Unit>())
            {
                if (hit.transform.gameObject.name == "Head") //HEADSHOT
                {
                    // Players get network damage plus a local copy. Any other unit type goes
                    // through SendDamage.
                    if (hit.transform.gameObject.GetComponentInParent<Unit>().type == Unit.UnitType.Player)
                    {
                        if (!hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().DeathState && !hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().Immortal)
                        {
                            if (!MyLobby || !MyLobby.TeamDeathmatch || MyLobby.ID != hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().ID)
                            {
                                GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendDamageToEnemy(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.name.ToString(), Damage * 3, Weapoon);
                                hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().GetDamage(string.Empty);
                                CheckDamageAndActivateRagdoll(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, hit, Damage * 3);
                                PlayerAnim.Instance.HeadShoot.Play();
                            }
                        }
                    }
                    else
                    {
                        SendDamage(hit.transform.gameObject.GetComponentInParent<Unit>(), hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, Damage * 3);
                    }

                    // Headshots use the larger effect, placed off the surface, facing along the
                    // normal, and removed after 0.5 s.
                    Destroy(Instantiate(BigBang, hit.point + hit.normal, Quaternion.LookRotation(hit.normal)), 0.5f);
                }
                else if (hit.transform.gameObject.name == "LeftArm" || hit.transform.gameObject.name == "RightArm" || hit.transform.gameObject.name == "LeftUpLeg" || hit.transform.gameObject.name == "RightUpLeg") // PLAYER Arms, Legs
                {
                    if (hit.transform.gameObject.GetComponentInParent<Unit>().type == Unit.UnitType.Player)
                    {
                        if (!hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().DeathState && !hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().Immortal)
                        {
                            if (!MyLobby || !MyLobby.TeamDeathmatch || MyLobby.ID != hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().ID)
                            {
                                GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendDamageToEnemy(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.name.ToString(), Damage / 1.6f, Weapoon);
                                hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().GetDamage(string.Empty);
                                CheckDamageAndActivateRagdoll(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, hit, Damage / 1.6f);
                            }
                        }
                    }
                    else
                    {
                        SendDamage(hit.transform.gameObject.GetComponentInParent<Unit>(), hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, Damage / 1.6f);
                    }

                    Destroy(Instantiate(Bang, hit.point + hit.normal, Quaternion.LookRotation(hit.normal)), 0.5f);
                }
                else if (hit.transform.gameObject.name == "Hips" || hit.transform.gameObject.name == "Body")
                {
                    if (hit.transform.gameObject.GetComponentInParent<Unit>().type == Unit.UnitType.Player)
                    {
                        if (!hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().DeathState && !hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().Immortal)
                        {
                            if (!MyLobby || !MyLobby.TeamDeathmatch || MyLobby.ID != hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().ID)
                            {
                                GameObject.FindGameObjectWithTag("Network").GetComponent<BlokyClient>().SendDamageToEnemy(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.name.ToString(), Damage, Weapoon);
                                hit.transform.gameObject.GetComponentInParent<Unit>().gameObject.GetComponent<AvatarAnim>().GetDamage(string.Empty);
                                CheckDamageAndActivateRagdoll(hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, hit, Damage);
                                SFXSoundManager.Instance.BodyShootSND();
                            }
                        }
                    }
                    else
                    {
                        SendDamage(hit.transform.gameObject.GetComponentInParent<Unit>(), hit.transform.gameObject.GetComponentInParent<Unit>().gameObject, Damage);
                    }

                    Destroy(Instantiate(Bang, hit.point + hit.normal, Quaternion.LookRotation(hit.normal)), 0.5f);
                }
                else
                {
                    // Parts with any other name under a Unit only log the hit.
                    Debug.Log("Shoot to " + hit.transform.gameObject.name);
                }
            } else {
                Debug.Log("Shoot to " + hit.transform.gameObject.name);
            }
        }
    }

    /// <summary>
    /// Local copy of the damage. When Life drops to zero or below, the avatar is marked dead and
    /// ragdolled. The hit bone then gets an impulse along the shot, from the camera to the hit point,
    /// of Damage/5; for example, 30 damage gives 6. The hit bone must have a Rigidbody.
    /// </summary>
    private void CheckDamageAndActivateRagdoll(GameObject MyObject, RaycastHit hit, float Damage)
    {
        MyObject.GetComponent<Unit>().Life -= Damage;
        // Shoot skips avatars whose DeathState is set, so after the first lethal hit this branch
        // is not reached again through Shoot.
        if (MyObject.GetComponent<Unit>().Life <= 0)
        {
            MyObject.GetComponent<AvatarAnim>().DeathState = true;
            MyObject.GetComponent<AvatarAnim>().ActivateRagdoll();
            hit.transform.gameObject.GetComponent<Rigidbody>().AddForce((hit.point - Camera.main.transform.position).normalized * Damage / 5, ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Wolves and deer get this object's Unit as their target before taking damage, so this object
    /// needs a Unit component.
    /// </summary>
    void SendDamage(Unit myUnit, GameObject myObject, float Damage) {

        if (myUnit.type == Unit.UnitType.Wolf)
        {
            myObject.GetComponent<AI_wolf>().target = gameObject.GetComponent<Unit>();
        }
        else if (myUnit.type == Unit.UnitType.Deer)
        {
            myObject.GetComponent<AI_deer>().target = gameObject.GetComponent<Unit>();
        }



        // Read before ReceiveDamage so the check below sees the state from before this hit. A unit
        // that was already dead gives no loot.
        bool wasDead = myUnit.isDead;
        myUnit.ReceiveDamage(Damage);
        if (!wasDead && myObject.GetComponent<Unit>().Life <= 0)
        {
            // Loot is added once, on the hit that takes Life to zero or below.
            PlayerInventory.AddInventoryItem(myUnit.ResourceAdd, myUnit.ResourceAddQuant);
        }
    }
   
    private void MouseCursorEvents() {
        //sends events for pressing mouse buttons on the cursor
        VoxelInfo voxel = Engine.VoxelRaycast(Camera.main.ScreenPointToRay(Input.mousePosition), Range, false);
        // Only voxels within Range of the cursor ray get events.
        if (voxel != null) {
            // A temporary prefab instance is used to reach the voxel's VoxelEvents. It is
            // destroyed whether or not that component exists.
            GameObject obj = Instantiate(Engine.GetVoxelGameObject(voxel.GetVoxel()));
            if (obj.GetComponent<VoxelEvents>() != null) {
                obj.GetComponent<VoxelEvents>().OnLook(voxel);
                // Unity button indices 0 to 2 are checked. In the frame a button goes down, both
                // OnMouseDown and OnMouseHold can fire.
                for (int i = 0; i < 3; i++) {
                    if (Input.GetMouseButtonDown(i)) {
                        obj.GetComponent<VoxelEvents>().OnMouseDown(i, voxel);
                    }

                    if (Input.GetMouseButtonUp(i)) {
                        obj.GetComponent<VoxelEvents>().OnMouseUp(i, voxel);
                    }

                    if (Input.GetMouseButton(i)) {
                        obj.GetComponent<VoxelEvents>().OnMouseHold(i, voxel);
                    }
                }
            }
            Destroy(obj);
        }
        else
        {
            // With no voxel under the cursor, the highlight cube is hidden.
            GameObject SelectBlock = SelectedBlockInst.Instance.gameObject;
            if (SelectBlock != null)
                SelectBlock.GetComponent<Renderer>().enabled = false;
        }
    }
    
    private void CameraLookEvents() {
        //sends events for the voxel the Camera is looking at (constantly)

        VoxelInfo voxel;
        // Players in a lobby who are not logged in as "Admin" cast forward from the camera within
        // Range. Admin, or no lobby at all, casts from the mouse with a fixed range of 50.
        if(MyLobby && MyLobby.LogIn != "Admin")
        voxel = Engine.VoxelRaycast(Camera.main.transform.position, Camera.main.transform.forward, Range, false);
        else
        voxel = Engine.VoxelRaycast(Camera.main.ScreenPointToRay(Input.mousePosition),50.0f, false);


        // Only Block and FireBox count as building items.
        ushort itemIndex = Inventory.Instance.gameObject.GetComponent<Inventory>().SelectedItem;
        isBuilding = (itemIndex == (ushort)ItemNames.Block || itemIndex == (ushort)ItemNames.FireBox);
        // Reset each call, so a stale target from an earlier frame never counts.
        bLookingAtVoxel = false;
        Vector3 newPos = Vector3.zero;
        if (voxel != null)
        {
            newPos = voxel.chunk.VoxelIndexToPosition(voxel.index);
            bLookingAtVoxel = true;
        }
        else if (isBuilding)
        {
            //looking at nothing but holding a block. Look infront of the Camera to see if we place a block there
            Vector3 aheadPos = Camera.main.transform.position + Camera.main.transform.forward * 2.0f;
            // Looking at empty space while building checks a point 2 units ahead. It is accepted
            // only if that voxel exists, is empty (0) and FindAdjacent returns true.
            VoxelInfo aheadVoxel = Engine.PositionToVoxelInfo(aheadPos);
            
            Index adjIndex;
            if (aheadVoxel != null && aheadVoxel.GetVoxel() == 0 && aheadVoxel.FindAdjacent(out adjIndex))
            {
                bLookingAtVoxel = true;
                newPos = Engine.VoxelInfoToPosition(aheadVoxel);
                voxel = aheadVoxel;
                // adjacentIndex is pointed at the empty cell itself, so any use of it for this
                // voxel targets the cell ahead rather than a neighbour.
                voxel.adjacentIndex = voxel.index;
            }
        }


        //set the Highlighted cube (not actual placement) to the new voxel
        if (SelectedBlockInst.Instance.gameObject != null) {
            
            // The highlight shows only while building and aiming at a valid target. Otherwise it
            // is hidden.
            if (bLookingAtVoxel && isBuilding) {
                SelectedBlockInst.Instance.gameObject.transform.position = newPos;
                SelectedBlockInst.Instance.gameObject.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                SelectedBlockInst.Instance.gameObject.GetComponent<Renderer>().enabled = false;
            }
        }

        //put a voxel block if we're looking at something and a mouse button has been pressed
        if (bLookingAtVoxel && ButtonPress != -1) {
            // The queued press is sent once and cleared, so a single PutBlock yields one event.
            GlobalVoxelEvents.OnMouseDown(ButtonPress, voxel);
            ButtonPress = -1;
        }
    }
    #endregion

    public void BeatBlock()
    {
        // Fire overwrites this ray through its out parameter.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
        string WeaponName;
        if (MyPlayerAnim.Fire(out ray, out WeaponName) > 0)
        {
            
            // Each BeatBlock with positive fire power adds one to TempStrength and plays the dust
            // effect.
            TempStrength++;
            NewDust.GetComponent<Dust>().SimpleDust();
        }
        
    }

    public void DestroyBlock()
    {
        TempStrength = 0;
        // Resets the hit count and sets the tagged SelectedBlock renderer back to the first crack
        // material.
        GameObject.FindWithTag("SelectedBlock").GetComponent<Renderer>().material = Cracks[0];
    }

}
