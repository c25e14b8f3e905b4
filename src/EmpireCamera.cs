/*
 * Runs an overhead map camera. Each frame, LateUpdate moves a hidden "Camera Target" transform
 * from input, clamps it, and eases the real rig toward it. Before that, it projects screen points
 * onto the y = 0 plane to get the mouse's ground point and the world-space footprint of the view,
 * and drag and stick panning are built on these. Input comes from the EmpireGUI cursor and
 * InControl, while the EmpireGUI flags isDragging and allowCameraMovement decide whether panning
 * applies. Other code steers the target through SetDesired, SetDesiredY, SetPosition,
 * SetFollowTarget and SetLerpPercent, and a child Camera slides along local z as height changes.
 */
using DG.Tweening;
using UnityEngine;
using InControl;
using UnityStandardAssets.ImageEffects;

public class EmpireCamera : MonoSingleton<EmpireCamera>
{
	// NOTES: These serve no functional purpose, they just help organize inspector variables.
	#region Note Variables
	[InspectorNote("Movement Behavior", "")]public bool noteMovement;
	[InspectorNote("Zoom Behavior", "")]public bool noteZoom;
	[InspectorNote("Camera Limits", "")]public bool noteLimits;
	[InspectorNote("Smoothing", "")]public bool noteSmoothing;
	[InspectorNote("Curves", "")]public bool noteCurves;
	public AnimationCurve curveSlide;
	[InspectorNote("Internal", "")]public bool noteInternal;
	public BlurOptimized blur;
	#endregion

	#region Movement Behavior
	public int levelArea = 100;
	public float dragSpeed = 20.0f;
	/// <summary>
	/// Summed absolute x plus y cursor movement since the button went down must pass this before a
	/// drag starts, so a short click does not pan.
	/// </summary>
	public float dragThreshold = 10.0f;
	public float moveSpeed = 1.0f;
	public float mouseZoomSpeed = 20.0f;
	public float triggerZoomSpeed = 13.0f;
	#endregion

	#region Zoom Behavior
	/// <summary>
	/// Pitch in degrees written to the target's x euler angle, eased from angleZoomedIn at zoomMin
	/// toward angleZoomedOut at zoomMax * zoomOutReduction.
	/// </summary>
	public float angleZoomedIn = -7.0f;
	public float angleZoomedOut = 10.0f;
	/// <summary>
	/// Shrinks the height range used for the pitch, so full tilt is reached below zoomMax; with the
	/// defaults, 5.0 * 0.7 = 3.5.
	/// </summary>
	public float zoomOutReduction = 0.7f;
	#endregion

	#region Camera Limits
	/// <summary>
	/// These bounds clamp the target's x and z, and zoomMin/zoomMax clamp its height; the rig
	/// itself only eases toward the target.
	/// </summary>
	public float xMin = -50.0f;
	public float xMax = 50.0f;
	public float zMin = -50.0f;
	public float zMax = 50.0f;
	public float zoomMin = 1.5f;
	public float zoomMax = 5.0f;
	#endregion
	
	#region Smoothing
	/// <summary>
	/// Per-second rates multiplied by Time.deltaTime to form the Lerp/Slerp fraction; at 60 fps,
	/// 5.0 moves about 0.083 of the remaining gap each frame.
	/// </summary>
	public float lerpSpeedMove = 5.0f;
	public float lerpSpeedRotate = 1.5f;
	/// <summary>
	/// Replaces lerpSpeedMove only while dragging, so the rig tracks the grabbed ground point more
	/// tightly.
	/// </summary>
	public float dragSpeedMove = 15.0f;
	public float slideSpeed = 5.0f;
	#endregion

	/// <summary>
	/// The ground point under screen center from the last CalculateScreenToWorld, not the rig's own
	/// position.
	/// </summary>
	public Vector3 WorldPosition {get {return worldCenter;} }
	public float WorldHeight { get { return transform.position.y; } }

	/// <summary>
	/// Captured in Awake so SetLerpPercent always scales the inspector values instead of
	/// compounding earlier scalings.
	/// </summary>
	float initialLerpSpeedMove;
	float initialLerpSpeedRotate;

	/// <summary>
	/// While set, the target's x/z track this transform plus followOffset every frame.
	/// </summary>
	Transform followTarget;
	Vector3 followOffset;
	/// <summary>
	/// The desired pose that input and the setters change; the rig only approaches it.
	/// </summary>
	Transform target;
	float distanceThisDrag;


	/// <summary>
	/// Ground-plane hit points of the mouse ray; their difference is the drag pan.
	/// </summary>
	Vector3 mouseThisFrame;
	Vector3 mouseLastFrame;
	Vector3 worldLeft;
	Vector3 worldRight;
	Vector3 worldTop;
	Vector3 worldBottom;
	Vector3 worldCenter;

	float screenWidthWorld;
	float screenHeightWorld;

	Vector3 targetSlide;

	Camera theCamera;

	void Awake()
	{
		// Created as a sibling under the rig's parent and starting at the rig's position, so the
		// two begin in the same pose.
		target = new GameObject("Camera Target").transform;
		target.position = transform.position;
		target.parent = transform.parent;

		initialLerpSpeedMove = lerpSpeedMove;
		initialLerpSpeedRotate = lerpSpeedRotate;

		theCamera = GetComponentInChildren<Camera>();
	}

	public void SetBlur(bool blurEnabled)
	{
		blur.enabled = blurEnabled;
	}

	/// <summary>
	/// Returns -1 when the point is outside the viewport, otherwise the larger axis distance from
	/// viewport center (0 to 0.5); a viewport point of (0.8, 0.4) gives max(0.3, 0.1) = 0.3.
	/// </summary>
	public float PercentFromCenter(Vector3 position)
	{
		var viewportPosition = theCamera.WorldToViewportPoint(position);

		if(viewportPosition.x < 0 || viewportPosition.x > 1 || viewportPosition.y < 0 || viewportPosition.y > 1) {
			return -1;
		}

		var viewportCenter = new Vector2(viewportPosition.x, viewportPosition.y) - new Vector2(0.5f, 0.5f);

		return Mathf.Max(Mathf.Abs(viewportCenter.x), Mathf.Abs(viewportCenter.y));
	}

	/// <summary>
	/// Keeps the current horizontal gap between target and follow object with y zeroed, so
	/// following never changes height; passing null stops following.
	/// </summary>
	public void SetFollowTarget(Transform follow, bool useOffset = true)
	{
		followTarget = follow;
		if(useOffset && follow) {
			followOffset = target.position - followTarget.position;
			followOffset.y = 0;
		} else {
			followOffset = Vector3.zero;
		}
	}

	/// <summary>
	/// Scales both easing rates from their initial values; 0.5 halves them and 1 restores them.
	/// </summary>
	public void SetLerpPercent(float percent)
	{
		lerpSpeedMove = initialLerpSpeedMove * percent;
		lerpSpeedRotate = initialLerpSpeedRotate * percent;
	}

	public void SetDesired(Vector3 position)
	{
		target.position = position;
	}

	/// <summary>
	/// Only the target's height changes; the rig eases there at the normal rate.
	/// </summary>
	public void SetDesiredY(float y)
	{
		target.SetPositionY(y);
	}

	/// <summary>
	/// Snaps both target and rig, so there is no easing toward the new pose.
	/// </summary>
	public void SetPosition(Vector3 position, Quaternion rotation)
	{
		target.position = position;
		transform.position = position;
		target.rotation = rotation;
		transform.rotation = rotation;
	}

	void LateUpdate()
	{
		// Per-frame copies, so the drag speed override lasts only for the frame it is chosen in.
		var lerpCurrentMove = lerpSpeedMove;
		var lerpCurrentRotate = lerpSpeedRotate;
		// Runs first so mouseLastFrame takes the point sampled at the end of the previous frame
		// before mouseThisFrame is refreshed.
		CalculateScreenToWorld();

		// follow
		if(followTarget) {
			// Following overwrites the target's x/z before input is added, so the follow position
			// plus offset is the base each frame.
			target.SetPositionX(followTarget.position.x);
			target.SetPositionZ(followTarget.position.z);
			target.position += followOffset;
		}

		Vector3 movement = MonoSingleton<EmpireGUI>.use.cursor.GetMovement();
		Vector3 desired = Vector3.zero;
		// Zoom input from the cursor only counts while the mouse is inside the screen.
		if(Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width && Input.mousePosition.y > 0 && Input.mousePosition.y < Screen.height) {
			float zoomMouse = movement.z * mouseZoomSpeed * Time.deltaTime;
			// mouseZoomSpeed enters twice: with movement.z = 1, speed 20 and dt 0.016, zoomMouse
			// is 0.32 and the height drops by 20 * 0.32 = 6.4.
			if(!Mathf.Approximately(zoomMouse, 0)) desired -= Vector3.up * mouseZoomSpeed * zoomMouse;
		}
		float targetAngle = Mathfx.EaseOutExpo(angleZoomedIn, angleZoomedOut, Helpers.PercentInRange(target.position.y, zoomMin, zoomMax * zoomOutReduction));
		target.eulerAngles = new Vector3(targetAngle, 0, 0);

		if(MonoSingleton<EmpireGUI>.use.cursor.ButtonDown())
		{
			distanceThisDrag = 0;
		}
		if(MonoSingleton<EmpireGUI>.use.cursor.ButtonUp())
		{
			MonoSingleton<EmpireGUI>.use.isDragging = false;
		}
		if(MonoSingleton<EmpireGUI>.use.cursor.Button())
		{
			distanceThisDrag += Mathf.Abs(movement.x) + Mathf.Abs(movement.y);
			if(distanceThisDrag > dragThreshold && !MonoSingleton<EmpireGUI>.use.isDragging && MonoSingleton<EmpireGUI>.use.allowCameraMovement) {
				MonoSingleton<EmpireGUI>.use.isDragging = true;
			}

			if(MonoSingleton<EmpireGUI>.use.isDragging)
			{
				// Moves the target opposite to the ground motion under the cursor, keeping the
				// grabbed ground point under the mouse.
				desired = mouseLastFrame - mouseThisFrame;
				lerpCurrentMove = dragSpeedMove;
			}
		}

		if(MonoSingleton<EmpireGUI>.use.allowCameraMovement) {
			// Stick panning is scaled by the world width/height on screen, so its speed is in
			// screens per second whatever the zoom.
			desired.x += InputManager.ActiveDevice.LeftStickX * Time.deltaTime * screenWidthWorld * moveSpeed;
			desired.z += InputManager.ActiveDevice.LeftStickY * Time.deltaTime * screenHeightWorld * moveSpeed;
			// Pushing the right stick up lowers the height, which zooms in.
			desired.y -= InputManager.ActiveDevice.RightStickY * Time.deltaTime * triggerZoomSpeed;
		}

		// The clamp is applied to target plus delta, and the delta is then recomputed, so only the
		// in-bounds part is added.
		var desiredPosition = target.position + desired;
		if(desiredPosition.x < xMin) desiredPosition.x = xMin;
		if(desiredPosition.x > xMax) desiredPosition.x = xMax;
		if(desiredPosition.z < zMin) desiredPosition.z = zMin;
		if(desiredPosition.z > zMax) desiredPosition.z = zMax;
		if(desiredPosition.y < zoomMin) desiredPosition.y = zoomMin;
		if(desiredPosition.y > zoomMax) desiredPosition.y = zoomMax;

		desired = desiredPosition - target.position;

		// When movement is blocked, the clamped delta is dropped, so a target placed by following
		// or SetDesired stays where it was put, even out of bounds.
		if(MonoSingleton<EmpireGUI>.use.allowCameraMovement) {
			target.position += desired;
		}

		// The fraction is speed * deltaTime; if a long frame pushes it past 1, Lerp snaps to the
		// target.
		transform.position = Vector3.Lerp(transform.position, target.position, lerpCurrentMove * Time.deltaTime);
		transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, lerpCurrentRotate * Time.deltaTime);

		// calculate slide
		var percentInZoomRange = Helpers.PercentInRange(WorldHeight, zoomMin, zoomMax);
		// Height between zoomMin and zoomMax is mapped through curveSlide to the child camera's
		// local z.
		percentInZoomRange = curveSlide.Evaluate(percentInZoomRange);
		targetSlide = new Vector3(0, 0, percentInZoomRange);

		theCamera.transform.localPosition = Vector3.Lerp(theCamera.transform.localPosition, targetSlide, slideSpeed * Time.deltaTime);

		// Resampled after the rig moved, so a mouse that has not moved yields zero drag delta next
		// frame.
		Ray rayMouse = Camera.main.ScreenPointToRay(Input.mousePosition);
		mouseThisFrame = rayMouse.GetPoint(Helpers.DistanceRayPlane(rayMouse, Vector3.up, 0.0f));
	}

	/// <summary>
	/// Casts rays through the screen center and each edge midpoint onto y = 0; the width is right.x
	/// minus left.x and the height is top.z minus bottom.z.
	/// </summary>
	void CalculateScreenToWorld()
	{
		mouseLastFrame = mouseThisFrame;

		Ray ray = theCamera.ScreenPointToRay(Input.mousePosition);
		mouseThisFrame = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		ray = theCamera.ScreenPointToRay(new Vector3(0.0f, Camera.main.pixelHeight * 0.5f));
		worldLeft = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		ray = theCamera.ScreenPointToRay(new Vector3(Camera.main.pixelWidth, Camera.main.pixelHeight * 0.5f));
		worldRight = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		ray = theCamera.ScreenPointToRay(new Vector3(Camera.main.pixelWidth * 0.5f, Camera.main.pixelHeight));
		worldTop = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		ray = theCamera.ScreenPointToRay(new Vector3(Camera.main.pixelWidth * 0.5f, 0.0f));
		worldBottom = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		ray = theCamera.ScreenPointToRay(new Vector3(Camera.main.pixelWidth * 0.5f, Camera.main.pixelHeight * 0.5f));
		worldCenter = ray.GetPoint(Helpers.DistanceRayPlane(ray, Vector3.up, 0.0f));

		screenWidthWorld = worldRight.x - worldLeft.x;
		screenHeightWorld = worldTop.z - worldBottom.z;
	}

	void OnDrawGizmos()
	{
		// Blue shows the previous mouse ground point, red the current one, purple the edge points
		// and green the center.
		Gizmos.color = Color.blue.SetAlpha(0.5f);
		Gizmos.DrawSphere(mouseLastFrame, 0.3f);

		Gizmos.color = Color.red.SetAlpha(0.5f);
		Gizmos.DrawSphere(mouseThisFrame, 0.3f);

		Gizmos.color = Colorx.purple;
		Gizmos.DrawRay(new Ray(worldLeft, Vector3.up * 2.0f));
		Gizmos.DrawRay(new Ray(worldRight, Vector3.up * 2.0f));
		Gizmos.DrawRay(new Ray(worldTop, Vector3.up * 2.0f));
		Gizmos.DrawRay(new Ray(worldBottom, Vector3.up * 2.0f));

		Gizmos.color = Color.green;
		Gizmos.DrawRay(new Ray(worldCenter, Vector3.up * 3.0f));
	}
}
