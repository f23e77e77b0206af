/*
 * Turns the player's view and weapon actions into voxel events. Each frame it raycasts from the
 * camera, stores the hit in a shared field, and moves the shared selection cube onto the face
 * where a block would go, or onto an empty cell ahead when nothing is hit. Build and
 * EndSelectionBuilder act on that stored hit, so they depend on the look handling that runs in
 * Update. In Builder mode, StartSelectionBuilder and EndSelectionBuilder bracket a flat
 * rectangular selection whose preview box is resized every frame. The Fire methods each cast their
 * own ray and pass the hit to GlobalVoxelEvents, and all of them except FireGrenade also spawn
 * dust.
 */
using UnityEngine.UI;
using UnityEngine;

public class CameraEventsSender : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is null until an instance has woken.
    /// </summary>
    public static CameraEventsSender Instance { get; private set; }

    public float Range;
    public float TempHoldButton;
    public GameObject DustFromChunk;
    public GameObject SelectBlockPrefab;
    public GameObject DeleteBlockPrefab;
    GameObject SelectBlock;
    public bool isBuildingBridge;
    public bool  bLookingAtVoxel;
    public bool buildingLine;
    /// <summary>
    /// Voxel under the crosshair, refreshed whenever CameraLookEvents runs; null when nothing is in
    /// reach and no bridge cell is found.
    /// </summary>
    VoxelInfo raycast;
    VoxelInfo OldRaycast;
    /// <summary>
    /// Corners of a Builder-mode rectangle: StartSelectionBuilder fixes StartRaycast, and
    /// EndRaycast follows the view each frame until the selection ends.
    /// </summary>
    VoxelInfo StartRaycast;
    VoxelInfo EndRaycast;
    /// <summary>
    /// Snapshot of raycast taken by Build, because raycast is overwritten every frame before the
    /// delayed BuildItself runs.
    /// </summary>
    VoxelInfo BuildRaycast;

    Vector3 tempPos;

	public void Awake () {
        Instance = this;
        // A Range left at zero or negative in the Inspector becomes 5 units.
        if (Range <= 0)
            Range = 5f;
	
	}
	public void Update() {
		// Look handling only runs while the empty hand is out or in Builder mode, so with a weapon
		// out in other modes the stored raycast and the selection cube are not updated.
		if (PlayerAnim.Instance.EmptyHandGO.activeSelf || GameInfo.GameMode == "Builder")
            CameraLookEvents();

        GameUI.Instance.ShowEnemy();

    }
    public void FireZombie(Ray ray)    {

        // Each Fire method casts its own ray instead of reusing the stored raycast, so it hits
        // whatever the given ray reaches within the player's range.
        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)
        {

            DustFromHit(ray, raycast);
            GlobalVoxelEvents.KnifeHatchetKatana(raycast);

        }

    }
    public void FireOtherWeapoons(Ray ray)    {

        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)

        {

            DustFromHit(ray, raycast);
            GlobalVoxelEvents.OtherWeapoons(raycast);

        }

    }

    public void FireGrenade(Ray ray)    {

        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)
        {

            // Unlike the other weapons, the grenade spawns no dust.
            GlobalVoxelEvents.Grenade(raycast);

        }

    }

    public void FireShotguns(Ray ray)    {

        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)
        {
            
            GlobalVoxelEvents.Shotguns(raycast);
            DustFromHit(ray, raycast);
        }

    }

    public void FireSniperDE(Ray ray)    {

        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)
        {

            DustFromHit(ray, raycast);
            GlobalVoxelEvents.SniperDEShoot(raycast);

        }

    }

    public void KnifeHatchetKatana(Ray ray)    {

        VoxelInfo raycast = Engine.VoxelRaycast(ray, PlayerControl.Instance.Range);

        if (raycast != null)
        {

            DustFromHit(ray, raycast);
            PlayerAudio.Instance.HitBlockKnife();
            GlobalVoxelEvents.KnifeHatchetKatana(raycast);

        }

    }

    public void DustFromHit(Ray ray, VoxelInfo raycast)    
    {
        RaycastHit hit;

        // A second, physics raycast supplies the normal of the face that was hit; if it misses, no
        // dust appears. The dust sits one unit out from the voxel's position along that normal,
        // faces the camera, and is destroyed after half a second.
        if (Physics.Raycast(ray, out hit, PlayerControl.Instance.Range))
        {

            GameObject dust = Instantiate(DustFromChunk);
            dust.transform.position = raycast.chunk.VoxelIndexToPosition(raycast.index) + hit.normal;
            dust.transform.rotation = Camera.main.transform.rotation;

            Destroy(dust, 0.5f);



        }



    }

    public void Build()
    {

        if (raycast != null)
        {
            if (PlayerControl.Instance.isInSmallPlace)
            {
                // In a small place, building is refused while the camera pitches steeply down: a
                // Unity euler x between 75 and 91 degrees means looking nearly straight down.
                if (Camera.main.transform.eulerAngles.x > 75 && Camera.main.transform.eulerAngles.x < 91)
                {
                    return;
                }
            }

            // Refuses targets within 1.8 units of the camera; for example, a voxel 1.5 units away
            // is skipped.
            if (Vector3.Distance(raycast.chunk.VoxelIndexToPosition(raycast.index), Camera.main.transform.position) <= 1.8F)
                return;

            PlayerAnim.Instance.EmptyHandGO.GetComponent<Animator>().SetTrigger("Fire");

            BuildRaycast = raycast;
            // Placement happens 0.3 seconds later through Invoke, which calls BuildItself by its
            // string name, so that method's name must stay in step with this string.
            Invoke("BuildItself", 0.3f);
          
        }
    }

    public void BuildItself()    {

        // Sends a right-button (1) press on the snapshot voxel.
        GlobalVoxelEvents.OnMouseDown(mouseButton: 1, voxelInfo: BuildRaycast);

    }

    private void MouseCursorEvents () {
	
		// Uses the mouse pointer instead of the screen centre, with a reach of 9999.9 units.
		VoxelInfo raycast = Engine.VoxelRaycast(Camera.main.ScreenPointToRay(Input.mousePosition), 9999.9f );

		if (raycast != null) {

			//instantiate voxel gameobject with defined material and mesh
			GameObject dummy = GameObject.Instantiate(Engine.GetVoxelGameObject(raycast.GetVoxel()));
            

			// The dummy is only there to read the VoxelEvents component from the voxel's prefab;
			// each of buttons 0 to 2 gets down, up and hold calls as Unity reports them this
			// frame.
			if (dummy.GetComponent<VoxelEvents>() != null) {

				dummy.GetComponent<VoxelEvents>().OnLook(raycast);

				for (int i = 0; i < 3; i ++) {

					if (Input.GetMouseButtonDown(i))
						dummy.GetComponent<VoxelEvents>().OnMouseDown(i, raycast);

					if (Input.GetMouseButtonUp(i))
						dummy.GetComponent<VoxelEvents>().OnMouseUp(i, raycast);

					if (Input.GetMouseButton(i))
						dummy.GetComponent<VoxelEvents>().OnMouseHold(i, raycast);

				}


			}

			//destroy dummy voxel because we dont need it anymore
			Destroy(dummy);

		} else {

			//if we not selecting a voxel we must disable selection cube

			GameObject selectionBlock = GameObject.FindWithTag("UBSelectedBlock");
			if (selectionBlock != null)
				selectionBlock.GetComponent<Renderer>().enabled = false;

		}
		
	}

    public void StartSelectionBuilder()
    {

        // Stores the hit in both raycast and StartRaycast; a miss leaves StartRaycast unchanged
        // and creates no preview box.
        raycast = Engine.VoxelRaycast(Camera.main.transform.position, Camera.main.transform.forward, PlayerControl.Instance.Range);
        if (raycast != null)
        {
            StartRaycast = raycast;


            // The empty hand previews placement, and any other tool previews deletion.
            if (PlayerAnim.Instance.EmptyHandGO.activeSelf)
            {
                SelectBlock = Instantiate(SelectBlockPrefab);

            }
            else
            {
                SelectBlock = Instantiate(DeleteBlockPrefab);
            }
            
        }
    }
    public void EndSelectionBuilder()
    {
        // With both corners set, the whole rectangle is sent as a mouse-up: button 1 for the empty
        // hand and button 2 for the hatchet. With neither tool out, nothing is sent, but both
        // corners are still cleared.
        if (EndRaycast != null && StartRaycast != null)
        {
            if (PlayerAnim.Instance.EmptyHandGO.activeSelf)
            {
                GlobalVoxelEvents.OnMouseUp(1, StartRaycast, EndRaycast);


            }
            else if (PlayerAnim.Instance.HatchetGO.activeSelf)
            {
                GlobalVoxelEvents.OnMouseUp(2, StartRaycast, EndRaycast);

            }
            
            StartRaycast = null;
            EndRaycast = null;

        }        
        else if (PlayerAnim.Instance.EmptyHandGO.activeSelf && raycast != null)
        {
            GlobalVoxelEvents.OnMouseDown(1, raycast);
        }
        else if (PlayerAnim.Instance.HatchetGO.activeSelf && raycast != null)
        {
            GlobalVoxelEvents.KnifeHatchetKatana(raycast);
        }

        StartRaycast = null;
        // StartRaycast is cleared on every path, which stops CameraLookEvents from resizing the
        // destroyed box.
        Destroy(SelectBlock);
    }

    private void CameraLookEvents () {

        if (GameInfo.GameMode == "Builder")
        {

            if (StartRaycast != null)
            {
                // Re-sampled each frame. If the view leaves all voxels it becomes null, the box
                // keeps its last size, and EndSelectionBuilder then treats the selection as a
                // single click.
                EndRaycast = Engine.VoxelRaycast(Camera.main.transform.position, Camera.main.transform.forward, PlayerControl.Instance.Range);
                if (EndRaycast != null)
                {
                    Vector3 startPos = Engine.VoxelInfoToPosition(StartRaycast) + new Vector3(0, 0.5f, 0);
                    Vector3 endPos = Engine.VoxelInfoToPosition(EndRaycast) + new Vector3(0, 0.5f, 0);

                    // Keeps the rectangle flat by moving the end corner to the start's height, so
                    // the box spans one layer.
                    if (startPos.y != endPos.y)
                        endPos.y = startPos.y;


                    SelectBlock.transform.position = (startPos + endPos) / 2;


                    // Midpoint height is the voxels' height plus 0.5. With the hatchet the box
                    // drops to the voxels' own height; otherwise it rises one unit above them.
                    // Only the x and z of the recomputed positions feed the scale below.
                    if (PlayerAnim.Instance.HatchetGO.activeSelf)
                    {
                        startPos = Engine.VoxelInfoToPosition(StartRaycast) + new Vector3(0, -1f, 0);
                        endPos = Engine.VoxelInfoToPosition(EndRaycast) + new Vector3(0, -1f, 0);
                        
                        SelectBlock.transform.position = new Vector3(SelectBlock.transform.position.x, SelectBlock.transform.position.y - 0.5f, SelectBlock.transform.position.z);
                    }
                    else
                    {
                        SelectBlock.transform.position = new Vector3(SelectBlock.transform.position.x, SelectBlock.transform.position.y + 0.5f, SelectBlock.transform.position.z);
                    }
                    
                    // Scale is the absolute x and z span plus one block, with 0.01 extra so the
                    // box slightly encloses the blocks. For example, start (2,5) and end (6,3) in
                    // x,z take the third branch and give (5.01, 1.01, 3.01).
                    if (startPos.x <= endPos.x&&startPos.z<=endPos.z)
                    {
                        SelectBlock.transform.localScale = new Vector3(endPos.x - startPos.x + 1.01f, 1.01f, endPos.z - startPos.z + 1.01f);

                    }
                    else if (startPos.x > endPos.x && startPos.z > endPos.z)
                    {
                        SelectBlock.transform.localScale = new Vector3(startPos.x - endPos.x + 1.01f, 1.01f, startPos.z - endPos.z + 1.01f);
                    }
                    else if (startPos.x <= endPos.x && startPos.z > endPos.z)
                    {
                        SelectBlock.transform.localScale = new Vector3(endPos.x - startPos.x + 1.01f, 1.01f, startPos.z - endPos.z + 1.01f);
                    }
                    else if (startPos.x > endPos.x && startPos.z <= endPos.z)
                    {
                        SelectBlock.transform.localScale = new Vector3(startPos.x - endPos.x + 1.01f, 1.01f, endPos.z - startPos.z + 1.01f);
                    }



                }
            }

        }

        // Runs in every mode and overwrites raycast, including the value StartSelectionBuilder
        // stored there.
        raycast = Engine.VoxelRaycast(Camera.main.transform.position, Camera.main.transform.forward, PlayerControl.Instance.Range);
        if (Input.GetMouseButtonDown(0))
        {
            if (raycast != null)
                tempPos = raycast.chunk.VoxelIndexToPosition(raycast.index); 
        }
        // Both flags are reset each frame, so a hit from an earlier frame never keeps the cube
        // visible.
        bLookingAtVoxel = false;
        isBuildingBridge = false;

        Vector3 targetPos = Vector3.zero;

        if (raycast != null)
        {

            targetPos = raycast.chunk.VoxelIndexToPosition(raycast.index);
            bLookingAtVoxel = true;

        }
        else
        {
            // With no voxel in reach, it probes a cell 3 units ahead of a point half a unit below
            // the camera, clamped to at most 3.4 below the camera. Looking straight down gives 3.5
            // below, which becomes 3.4.
            Vector3 tempCamPos = Camera.main.transform.position - new Vector3(0, 0.5f, 0) + Camera.main.transform.forward * 3;
            if((Camera.main.transform.position.y - tempCamPos.y)>3.4f)
                tempCamPos = new Vector3(tempCamPos.x, Camera.main.transform.position.y - 3.4f, tempCamPos.z);

            VoxelInfo aheadVoxel = Engine.PositionToVoxelInfo(tempCamPos);
            Index vAdjacent;

            // Only an empty cell (voxel 0) that FindAdjacent accepts becomes a bridge target. Its
            // adjacentIndex is set to its own index, so anything that builds at adjacentIndex
            // builds into this empty cell.
            if (aheadVoxel != null && aheadVoxel.GetVoxel() == 0)
            {
                if (aheadVoxel.FindAdjacent(out vAdjacent))
                {
                    {
                        bLookingAtVoxel = true;
                        isBuildingBridge = true;
                        targetPos = Engine.VoxelInfoToPosition(aheadVoxel);
                        raycast = aheadVoxel;
                        raycast.adjacentIndex = raycast.index;
                    }
                }
            }

            

        }
        

        if (bLookingAtVoxel && PlayerAnim.Instance.EmptyHandGO.activeSelf)
            {
                if (!isBuildingBridge)
                {
                float distance = 100;

                Ray ray;
                ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
                RaycastHit hit;

                // Only colliders on the Chunk layer are tested, up to 100 units from the screen
                // centre. The hit normal moves the cube from the looked-at voxel onto the
                // face-adjacent cell; on a miss, the cube keeps last frame's position.
                if (Physics.Raycast(ray, out hit, distance, 1 << LayerMask.NameToLayer("Chunk")))
                {
                    SelectedBlockInst.Instance.gameObject.transform.position = raycast.chunk.VoxelIndexToPosition(raycast.index) + hit.normal;
                }
                }
                else
                {
                    SelectedBlockInst.Instance.gameObject.transform.position = targetPos;
                }

                SelectedBlockInst.Instance.gameObject.GetComponent<Renderer>().enabled = true;
            }
            else
            {
                // Hidden whenever nothing is targeted or the empty hand is not out.
                SelectedBlockInst.Instance.gameObject.GetComponent<Renderer>().enabled = false;
            }

        
	}
}
