using UnityEngine;

/// <summary>
/// Holds three target-set image references and has no behaviour of its own.
/// </summary>
public class ShootOffHelp : MonoBehaviour
{
    public GameObject targetSet1Img;
    public GameObject targetSet2Img;
    public GameObject targetSet3Img;

    // Use this for initialization
    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
