using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScopeFiller : MonoBehaviour
{
    public static ScopeFiller _instance;
    GameObject filler;
    Image fillerImage;
    public float filldecrease = 0.1f;
    public float fillDecreaseDelay = 0.05f;
    public AudioSource timerAudioSrc;
    public AudioClip timerClip;
	
	// Use this for initialization
	void Start ()
    {
        _instance = this;
        // The first child must carry an Image and an Animator; it is hidden until the countdown
        // starts.
        filler = this.gameObject.transform.GetChild(0).gameObject;
        fillerImage = filler.GetComponent<Image>();
        filler.SetActive(false);
    }

    void OnEnable()
    {
        // On the first enable, Unity runs OnEnable before Start, so filler is still null. The
        // check covers that case.
        StartCoroutine(FillerAmount(0f));
        if (filler != null)
        {
            fillerImage.fillAmount = 1;
        }
        // Timer audio stays off until the fill drops to 0.25.
        timerAudioSrc.GetComponent<AudioSource>().enabled = false;
    }

    void OnDisable()
    {
        filler.SetActive(false);
        fillerImage.color = new Color32(255, 255, 255, 255);
        fillerImage.GetComponent<Animator>().enabled = false;
        fillerImage.GetComponent<Animator>().speed = 1;
    }

    IEnumerator FillerAmount(float delay)
    {
        yield return new WaitForSeconds(delay);
        filler.SetActive(true);
        // The fill drops by filldecrease times frame time per step. With 0.1 at about 60 fps that
        // is roughly 0.0017 per 0.05 s step, emptying in about 30 seconds.
        fillerImage.fillAmount -= (filldecrease * Time.deltaTime);
        if (fillerImage.fillAmount <= 0f)
        {
            filler.SetActive(false);
            fillerImage.fillAmount = 0f;
            // When the fill runs out, the gun fires through GunController._instance.
            GunController._instance.Shot();
        }
        else
        {
            // The next step is queued before the checks below. The checks are cumulative, so at
            // 0.2 the amber branch runs, then red overrides it.
            StartCoroutine(FillerAmount(fillDecreaseDelay));
            if (fillerImage.fillAmount <= 0.5)
            {
                fillerImage.color = new Color32(251, 193, 2, 255);
                fillerImage.GetComponent<Animator>().enabled = true;
            }
            if (fillerImage.fillAmount <= 0.25)
            {
                fillerImage.color = new Color32(255, 0, 0, 255);
                timerAudioSrc.GetComponent<AudioSource>().enabled = true;
            }
            if (fillerImage.fillAmount <= 0.15)
            {
                fillerImage.GetComponent<Animator>().speed = 3;
            }
        }
    }
    /// <summary>
    /// Applies the same amber colour and animator start as the 0.5 threshold, after time seconds.
    /// </summary>
    IEnumerator ColorChange(float time)
    {
        yield return new WaitForSeconds(time);
        fillerImage.color = new Color32(251, 193, 2, 255);
        fillerImage.GetComponent<Animator>().enabled = true;
    }
}
