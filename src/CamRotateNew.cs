/*
 * Rotates the attached camera from mouse or single-touch drags, but only while it is the local
 * player's turn. Update turns the drag distance from the press point into clamped pitch and yaw
 * offsets, publishes them to GameManager.lookPos and eases the local rotation toward them. Awake
 * removes any Camrotate component so the two scripts never both drive this camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamRotateNew : MonoBehaviour {

	public float rotationSpeed = 10f;
	/// <summary>
	/// Scales half the drag distance, so a 200-pixel horizontal drag gives (200/2)*0.2 = 20 degrees
	/// of yaw.
	/// </summary>
	private float smoothFactor = 0.2f;

	private Vector3 firstpoint, secondpoint;
	private float xAngle = 0.0f;
	private float yAngle = 0.0f;
	private float xAngTemp = 0.0f;
	private float yAngTemp = 0.0f;
	private int TouchIndex = 100;
	public static bool isonJoyStick = false;
	public static int JoystickFingreId = -1;
	public static int Fingeridvalue=-1;

	public static int SensitiveVal = 100;

	public Text xAngleDummy;

	bool pressed = false;

	float initX = 0.0f;
	float initY = 0.0f;

	float xdiff = 0.0f;
	float ydiff = 0.0f;

	float offsetX = 0.0f;
	float offsetY = 0.0f;

	private void Awake () {
		
		if(this.gameObject.GetComponent<Camrotate>())
		{
			gameObject.GetComponent<Camrotate>().enabled = false;
			Destroy(gameObject.GetComponent<Camrotate>());
		}
		
		xAngle = this.transform.localEulerAngles.y;
		yAngle = this.transform.localEulerAngles.x;   
		transform.rotation = Quaternion.Euler(yAngle, xAngle, 0);
		
		Input.multiTouchEnabled = true;
	}

	private void Update () {

		int random_Amounts = UnityEngine.Random.Range (0, 10);
		// Blocks input while the other side is to move or an info panel is up; clearing pressed
		// here means a held drag does not resume afterwards.
		if ((GameManager.isMultiPlayerAI && (GameManager._instance.PlayerTurnID == 1 || GameManager._instance.isShowingInfo))
		    || (GameManager.isMultiPlayer && PhotonNetwork.isMasterClient && GameManager._instance.PlayerTurnID == 1)
		    || (GameManager.isMultiPlayer && !PhotonNetwork.isMasterClient && GameManager._instance.PlayerTurnID == 0)
		    || (GameManager.isMultiPlayer && (!GameManager._instance.canStartMultiplayerGame || GameManager._instance.isShowingInfo))) {
			pressed = false;
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			pressed = true;
			initX = Input.mousePosition.x;
			initY = Input.mousePosition.y;

			if(GameManager.isMultiPlayer)
			{
				if (PhotonNetwork.isMasterClient) {
					GameManager._instance.masterView.scopeClick();
				} else {
					GameManager._instance.clientView.scopeClick();
				}
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			pressed = false;
		}



		if (pressed) {
			// Offsets change only when both axes have moved from the press point, so a purely
			// horizontal or vertical drag keeps the previous offsets.
			if (Input.mousePosition.x != initX) {
				if (Input.mousePosition.y != initY) {

					xdiff = Input.mousePosition.x - initX;
					offsetX = (xdiff / 2) * smoothFactor;

					ydiff = Input.mousePosition.y - initY;
					offsetY = (ydiff / 2) * smoothFactor;

				}
			}
		}

		// Yaw stays within ±30 degrees and pitch within ±20; offsets persist after release, so the
		// camera holds its last look direction.
		offsetX = Mathf.Clamp (offsetX, -30, 30);
		offsetY = Mathf.Clamp (offsetY, -20, 20);

		GameManager._instance.lookPos = new Vector3 (-offsetY, offsetX, 0f);

		transform.localRotation = Quaternion.Lerp (transform.localRotation, Quaternion.Euler (-offsetY, offsetX, 0.0f), rotationSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Keeps the finger id and index of the last listed touch; with no touches the ids stay
	/// unchanged but the joystick flag is still set.
	/// </summary>
	public static void GetJoystickfingerid()
	{
		for(int i=0;i<Input.touchCount;i++){
			JoystickFingreId=Input.GetTouch(i).fingerId;
			Fingeridvalue=i;
		}
		isonJoyStick=true;
	}
}
