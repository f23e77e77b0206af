/*
 * Moves an on-screen joystick knob by drag, keeping it within a circle around its start spot. Each
 * physics step it turns the knob's offset into the player's move direction, the camera animator's
 * speed and a field-of-view effect level. OnDrag and OnEndDrag only move the knob, and FixedUpdate
 * reads its position. Start must run first because it caches the components and the rest position
 * that the other methods use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MovingJoystick : MonoBehaviour, IDragHandler, IEndDragHandler
{
	public RectTransform canvas;
	public Transform player;
	public float radius;

	private FPSInputController fps;
	private CharacterMotor MyMotor;
	private RectTransform tr;
	/// <summary>
	/// Rest position of the knob, taken in Start; every offset is measured from it.
	/// </summary>
	private Vector3 startLocalPos;
	private Camera MyCamera;

	float TimeForJump;
	
	void Start() 
	{
		fps = player.GetComponent<FPSInputController>();
		MyMotor =  player.GetComponent<CharacterMotor>();
		
		tr = GetComponent<RectTransform> ();
		startLocalPos = tr.localPosition;
		MyCamera = Camera.main;
		TimeForJump = Time.time;
	}
	
	public void OnDrag(PointerEventData data)
	{
		Vector2 local;
		// The knob moves only when the pointer's screen point converts into the canvas's local
		// space.
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas, data.position, data.enterEventCamera, out local)) 
		{
			tr.localPosition = local;
			// Clamps the knob to the circle: with radius 100 and a drag to offset (200, 0), the
			// knob sits at start + (100, 0).
			if((startLocalPos-tr.localPosition).magnitude > radius) 
				tr.localPosition = startLocalPos+((Vector3)local-startLocalPos).normalized*radius;
			tr.rotation = canvas.rotation;
		}
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		tr.localPosition = startLocalPos;
	}
	
	void FixedUpdate()
	{
		// Knob x drives sideways movement and knob y drives forward z, scaled by 0.01, so an
		// upward offset of 100 gives z = 1.
		fps.directionVector = new Vector3((tr.localPosition-startLocalPos).x, 0, (tr.localPosition-startLocalPos).y)*0.01f;
		if(fps.directionVector == Vector3.zero)
		{
			// With the knob at rest, horizontal velocity drops to zero at once while vertical
			// velocity (falling, jumping) is kept.
			MyMotor.SetVelocity(new Vector3(0, MyMotor.movement.velocity.y, 0));
		}
		
		MyCamera.GetComponent<Animator>().SetFloat("Speed", fps.directionVector.z);
		
		if(fps.directionVector.z > 1f)
		{
			MyCamera.GetComponent<CameraBeauty>().fovEffect = 2;
			// Mathf.Log(3, 2) is about 1.585, so z = 1.2 gives an animator speed near 1.9.
			MyCamera.GetComponent<Animator>().speed = fps.directionVector.z * Mathf.Log(3, 2);
		}
		
		if(fps.directionVector.z > 0.85f && fps.directionVector.z <= 1f)
		{
			MyCamera.GetComponent<CameraBeauty>().fovEffect = 1;
			MyCamera.GetComponent<Animator>().speed = fps.directionVector.z * Mathf.Log(3, 2);
			TimeForJump = Time.time + 1.33f / 1f;
		}
		
		// When fovEffect is 3, this branch leaves both the effect and the animator speed
		// untouched.
		if(fps.directionVector.z <= 0.85f && MyCamera.GetComponent<CameraBeauty>().fovEffect != 3)
		{
			MyCamera.GetComponent<CameraBeauty>().fovEffect = 0;
			MyCamera.GetComponent<Animator>().speed = 2;
		}
	}
}
