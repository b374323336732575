using UnityEngine;

//code for seting sound
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;//"instance of this script"
    public AudioClip deniedClip;// "sound clip that played when chip collide with invalid boundry"
    public AudioClip[] blueOrOrangeDropClips;//"sound clips played when blue or orange chip is dropped"
    public AudioClip[] whiteDropClips;// "sound clips played when white chip is dropped"
    public AudioClip[] yellowDropClips;//"sound clips played when yellow chip is dropped"
    public AudioClip[] greenOrPinkOrCerluanDropClips;//"sound clips played when green, pink or cerulean chip is dropped"
    public AudioClip chipSelectClip;//"sound clip played when chip is selected"
    public AudioClip musicClip;//"background music "
    public AudioClip winClip;//"winning song"
    private AudioSource audioS;//"audiosource"
    
    void Awake()
    {
        // The last instance to run Awake replaces any earlier one.
        instance = this;
        
    }

    void Start()
    {
        // audioS is set in Start, so every play method needs Start to have run first.
        audioS = GetComponent<AudioSource>();

    }
    //plays sound based on type
    public void PlaySoundForChipType(GameObject go)
    {
        if (GameManagerScript.instance.isAudio)
        {
            ChipsType chipT = LevelManager.GetChipTypeFromGO(go);

            AudioClip clipToPlay = null;
            // Blue and Orange share clips, as do Green, Pink and Cerulean. Any other chip type
            // leaves clipToPlay null. Random.Range with ints excludes the upper bound, so any
            // element can be picked, but an empty array throws.
            switch (chipT)
            {
                case ChipsType.Blue:
                    clipToPlay = blueOrOrangeDropClips[UnityEngine.Random.Range(0, blueOrOrangeDropClips.Length)];
                    break;
                case ChipsType.Cerulean:
                    clipToPlay = greenOrPinkOrCerluanDropClips[UnityEngine.Random.Range(0, greenOrPinkOrCerluanDropClips.Length)];
                    break;
                case ChipsType.Green:
                    clipToPlay = greenOrPinkOrCerluanDropClips[UnityEngine.Random.Range(0, greenOrPinkOrCerluanDropClips.Length)];
                    break;
                case ChipsType.Orange:
                    clipToPlay = blueOrOrangeDropClips[UnityEngine.Random.Range(0, blueOrOrangeDropClips.Length)];
                    break;
                case ChipsType.Pink:
                    clipToPlay = greenOrPinkOrCerluanDropClips[UnityEngine.Random.Range(0, greenOrPinkOrCerluanDropClips.Length)];
                    break;
                case ChipsType.White:
                    clipToPlay = whiteDropClips[UnityEngine.Random.Range(0, whiteDropClips.Length)];
                    break;
                case ChipsType.Yellow:
                    clipToPlay = yellowDropClips[UnityEngine.Random.Range(0, yellowDropClips.Length)];
                    break;
            }
            // One shared source is used, so each new sound cuts off the one playing.
            audioS.Stop();
            audioS.clip = clipToPlay;
            audioS.Play();
        }
    }
    //plays denied sound 
    public void DeniedSound()
    {
        if (GameManagerScript.instance.isAudio)
        {
            audioS.Stop();
            audioS.clip = deniedClip;
            audioS.Play();
        }
    }
    //plays chip seletion sound
    public void SelChipSound()
    {
        if (GameManagerScript.instance.isAudio)
        {
            audioS.Stop();
            audioS.clip = chipSelectClip;
            audioS.Play();
        }
    }
    // plays buttonclick sound
    public void PlayClickSound()
    {
        if (GameManagerScript.instance.isAudio)
        {
            audioS.Stop();
            // The click sound reuses the first green/pink/cerulean clip, so that array needs at
            // least one entry.
            audioS.clip = greenOrPinkOrCerluanDropClips[0];
            audioS.Play();
        }

    }
    //plays win sound
    public void WinSound()
    {
        if (GameManagerScript.instance.isAudio)
        {
            // PlayClipAtPoint plays on its own temporary source at the origin, so the win clip
            // neither stops the shared source nor gets cut off by it.
            AudioSource.PlayClipAtPoint(winClip, Vector3.zero);
        }
    }

    void Update()
    {

    }
}
