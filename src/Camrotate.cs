/*
 * Holds settings for a camera look control: sensitivity, clamp limits and a rotation speed that UI
 * buttons step up or down and show in a text field. Start fixes sensitivity and speed and derives
 * an aspect-ratio multiplier comparing the screen with the 1200x800 design resolution. Its update
 * hooks are empty, so the shown code does not itself rotate the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class Camrotate : MonoBehaviour {

    public Vector2 DefaultRes = new Vector2(1200,800);
	public float rotationSpeed = 3.0f;
	private Vector3 Targetpos;
	public bool isTouched;
	private float xdiff;
	private float ydiff;
	private float inix;
	private float iniy;
	private GameObject init_target;
	private GameObject dummyobj_2;
	private GameObject dummyobj;
	public static GameObject final_target;
	private GameObject hero;
	private GameObject hero_parent;
	private Vector3 Initrot;
	private static int Count=0;
    public static bool controlsActive = true;
	private Vector3 firstpoint, secondpoint;
	private float xAngle = 0.0f;
	private float yAngle = 0.0f;
	private float xAngTemp = 0.0f;
	private float yAngTemp = 0.0f;
	public GameObject Camweapon;
	
	public float minX = -100F;
	public float maxX = 100F;
	
	public float minY = -45F;
	public float maxY = 45F;

	public float sensX =100F;
	public float sensY =100F;

    private Vector3 positions = Vector3.zero;
    private Vector3 angless = Vector3.zero;
    public static float Diff = 0f;
    public static float Prev = 0f;

    private float offsety = 0.03f;
    private float offsetx = 0.3f;

	
	void Start() {
        sensX = sensY = 50f;
        rotationSpeed = 10f;
        Diff = 0f;
        camweaponcam = Camweapon.GetComponent<Camera>();
        Multiplier = 1f;
        // Both ratios are rounded to three places; on a 16:9 screen Multiplier is about 1.778 /
        // 1.5 ≈ 1.185.
        defaultAspectRatio = (float)System.Math.Round((DefaultRes.x / DefaultRes.y), 3);
        currentAspectRatio = (float)System.Math.Round(GetComponent<Camera>().aspect, 3);
        Multiplier = currentAspectRatio / defaultAspectRatio;
        if (RotationText != null)
        {
            RotationText.text = rotationSpeed.ToString();
        }
	}

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        // Diff is static, so disabling any instance resets it for every instance.
        Diff = 0f;
    }

	private void LateUpdate()
	{

	}

	
	/// <summary>
	/// Wraps the angle by at most one turn before clamping; for example -400 becomes -40, which
	/// survives a -45..45 clamp unchanged.
	/// </summary>
	public static float ClampAngle(float angle , float min , float max)
	{
		if (angle<-360)
			angle += 360;
		if (angle>360)
			angle -= 360;
		return Mathf.Clamp(angle,min,max);
	}

    private Camera camweaponcam;

    private float Defaultaspectratio = 0;
    private float Multiplier = 0;
    private float currentAspectRatio = 0;
    private float defaultAspectRatio = 0;


    void Makefalse() {
        Ishold = false;
    }

    int Touchid = 0;
    static int countfor = 0;

    public float Initialvalue;
    private float rotationY = 0.0f;
    private float rotationX = 0.0f;

    public bool Ishold = false;
    float Axis_X = 0f;
    float Axis_Y = 0f;

    public Text RotationText;

    /// <summary>
    /// Index 0 raises the speed by one and index 1 lowers it; any other index leaves it unchanged
    /// but still refreshes the label.
    /// </summary>
    public void SetRotationVal(int Index) {

        Debug.Log("Index:=" + Index);
        if (Index == 0)
        {
            rotationSpeed = rotationSpeed+1f;

        }
        if (Index == 1)
        { 
            rotationSpeed = rotationSpeed-1f;
        }

        RotationText.text = rotationSpeed.ToString();
    }

}
