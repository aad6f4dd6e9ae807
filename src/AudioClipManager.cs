using UnityEngine;

/// <summary>
/// Plays the menu and game sounds by index. The first one made is kept across scenes; the one each
/// later scene brings destroys itself.
/// </summary>
public class AudioClipManager : MonoBehaviour
{
	public static AudioClipManager Instance;
	public AudioClip[] Sounds;

	void Awake()
	{
		if (Instance && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Play(int index)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = Sounds[index];
		source.Play();
	}
}
