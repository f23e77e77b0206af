using UnityEngine;

public class ChunkLoader : MonoBehaviour
{
	Index LastPos;
	Index currentPos;
	float MyTime;
	
    public void Start()
	{  
		// Spawns the chunks around the world origin once, at startup.
		ChunkManager.SpawnChunks(0,0,0);
	}
	
    public void Update() 
	{	

    }

    public void OnConnectedToServer()
    {
       // If the user disabled position tracking in their config or they're in singleplayer...
        if(!Engine.EnableMultiplayer || !Engine.MultiplayerTrackPosition) { }
        else            // ...otherwise we update their position on the network.
            StartCoroutine(InitialPositionAndRangeUpdate());
    }

	/// <summary>
	/// Polls once per frame, so both updates are sent only after Engine.BlokyNetwork exists.
	/// </summary>
	private System.Collections.IEnumerator InitialPositionAndRangeUpdate()
	{
        // Wait until we've got an in-game client
		while (Engine.BlokyNetwork == null)
			yield return new WaitForEndOfFrame();
		
        // Update their position once our client's been created on the server
		currentPos = new Index(Mathf.FloorToInt((transform.position.x + 0.5f) / Chunk.SideLength), Mathf.FloorToInt((transform.position.y + 0.5f) / Chunk.SideLength), Mathf.FloorToInt((transform.position.z + 0.5f) / Chunk.SideLength));
		BlokyClient.UpdatePlayerPosition(currentPos, this.transform.position, "Idle");
        BlokyClient.UpdatePlayerRange(Engine.ChunkSpawnDistance);        
	}
}
