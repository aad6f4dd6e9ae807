// This Script activate or deactivate NotificationPop for all FriendsPops

using UnityEngine;
using UnityEngine.UI;

public class NotificationPop : MonoBehaviour
{
    public static NotificationPop mee;
    public string senderID;
    public string senderFBID;

    public Text reqDescTxt;
    public Text infoDescTxt;
    public GameObject closeBtn;

    public GameObject FrndRequestPop;
    public GameObject FrndRequestInfoPop;

    public Image myProfilePic;
    public Image oppProfilePic;

    /// <summary>
    /// Hidden as soon as it wakes, so it stays off until one of the Open methods shows it.
    /// </summary>
    void Awake()
    {
        mee = this;
        gameObject.SetActive (false);
    }

    public void OpenFrndRequestPop(string senderName, string senderPuid, string fbID) //open when request coming
    {
        // A timed close left from an earlier message must not hide this one.
        CancelInvoke ("Close");
        FrndRequestPop.SetActive (true);
        FrndRequestInfoPop.SetActive (false);
        reqDescTxt.text = senderName + " invited to play";
        // Kept so the invite's sender is known when the player responds.
        senderID = senderPuid;
        senderFBID = fbID;
        gameObject.SetActive (true);
    }

    public void OpenFrndInfoPop(string msg, bool autoClose )
    {
        // A timed close left from an earlier message must not hide this one.
        CancelInvoke ("Close");
        Debug.Log("Open FrndInfoPop msg="+msg);
        FrndRequestPop.SetActive (false);
        FrndRequestInfoPop.SetActive (true);
        infoDescTxt.text = msg;
        gameObject.SetActive (true);
        closeBtn.SetActive (true);

        // Timed pop-ups close after 2 s and have no close button.
        if (autoClose) {
            Invoke ("Close", 2f);
            closeBtn.SetActive (false);
        }
    }

    public void Close()
    {
        // Drops any pending timed close, so it cannot fire after this call.
        CancelInvoke("Close");
        gameObject.SetActive (false);
    }
    /// <summary>
    /// Accepts the invite: an online match in the inviter's room.
    /// </summary>
    public void yesClick()
    {
        GameManager.privateRoomName = senderID;
        GameManager.isMultiPlayer = true;
        GameManager.isMultiPlayerAI = false;
        Application.LoadLevel("InGame");
    }
    public void noClick()
    {
        Close();
    }
}
