/*
 * Holds the game's audio sources and clips, and drives three exposed AudioMixer parameters:
 * MasterVolume, EffectsVolume and MusicVolume. Awake sets the default levels and starts the
 * village background track. The change*Audio methods step a level up and wrap it back to the
 * bottom. LoadData and SaveData copy the three levels to and from DataToLoadSave.
 * PlayBackgroundClip remembers the clip it replaces, so PlayLastBackgroundClip can switch back to
 * it. Other code reaches this object through the static Instance and plays the public clips on the
 * public sources.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour, ILoadSave
{
    [SerializeField] private AudioMixer MasterMixer;
    [SerializeField] public AudioSource backGroundAudio;
    [SerializeField] public AudioSource UpgradeAudio;
    [SerializeField] public AudioSource ErrorAudio;
    [SerializeField] public AudioSource PetsAudio;
    [SerializeField] public AudioSource EnemiesAudio;
    [SerializeField] public AudioSource WaterAudio;
    /// <summary>
    /// These are the current values of the mixer parameters, kept here because SaveData writes them
    /// out and the change methods step from them.
    /// </summary>
    private float basicMasterVolume;
    private float basicEffectsVolume;
    private float basicMusicVolume;
    /// <summary>
    /// Holds only one previous clip, so PlayLastBackgroundClip can go back just one step.
    /// </summary>
    private AudioClip lastBackGroundClip;
    public AudioClip VillageGameBackGround;
    public AudioClip QuickModeBG;
    public AudioClip OptionsModeBG;
    public AudioClip BossMusicBG;
    public AudioClip BossDungeonBG;

    public AudioClip PortalSound;
    public AudioClip WaterSound;

    public AudioClip PlayerMovementAudio;
    public AudioClip PlayerSwordSound;
    public AudioClip PlayerBowSound;
    public AudioClip PlayerStaffSound;
    public AudioClip PlayerFistsSound;
    public AudioClip PlayerDeathSound;
    public AudioClip PlayerGetDamageSound;
    public AudioClip PlayerLvLUpSound;
    public AudioClip PlayerOpenInventorySound;
    public AudioClip PlayerUpgradeSound;
    public AudioClip PlayerGoingAgainstBlockingObjectSound;
    public AudioClip PlayerCantInteractSound;
    public AudioClip PlayerCantEscSound;
    public AudioClip LuckProcSound;
    public AudioClip OnChangeBuffSound;

    public AudioClip DamagePetShootingSound;

    public AudioClip FireballSound;
    public AudioClip BurningSound;
    public AudioClip LightningSound;
    public AudioClip PoisonSound;
    public AudioClip WolfBiteSound;
    public AudioClip BeeSound;

    public AudioClip EnemyDeathSound;
    public AudioClip EnemyGetDamageSound;
    public AudioClip EnemyRainSound;
    public AudioClip EnemyShoot;
    public AudioClip EnemyWebShoot;
    public AudioClip EnemyMeeleesPlayerSound;
    public AudioClip EnemyJumpSound;

    public AudioClip BossDefeatedSound;
    public AudioClip VillagerTalkSound;
    public AudioClip ChangingAnOptionSound;

    public AudioClip DummyHitSound;
    public AudioClip openDoorsSound;

    /// <summary>
    /// Set in Awake; the last AudioManager to wake wins.
    /// </summary>
    public static AudioManager Instance { get; private set; }
    /// <summary>
    /// Starts the water sound only when the source is not already playing, and stops it on false.
    /// PlayOneShot uses a volume scale of 20.
    /// </summary>
    public void PlayWater(bool play)
    {
        if (play && !WaterAudio.isPlaying)
        {
            WaterAudio.clip = WaterSound;
            WaterAudio.PlayOneShot(WaterSound, 20f);
        }
        if (!play)
        {
            WaterAudio.Stop();
        }

    }


    /// <summary>
    /// Default levels: master -45, effects 0, music 0. LoadData later writes over them with saved
    /// values.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        basicMasterVolume = -45;
        basicEffectsVolume = 0;
        basicMusicVolume = 0;
        MasterMixer.SetFloat("MasterVolume", basicMasterVolume);
        MasterMixer.SetFloat("EffectsVolume", basicEffectsVolume);
        MasterMixer.SetFloat("MusicVolume", basicMusicVolume);
        backGroundAudio.clip = VillageGameBackGround;
        backGroundAudio.Play();
    }


    /// <summary>
    /// Cycles in steps of 5 and wraps at -20. From -45 it goes -40, -35, -30, -25, -20, then -70+5
    /// = -65 and climbs again, so it stays between -65 and -20.
    /// </summary>
    public void changeMasterAudio()
    {
        if (basicMasterVolume >= -20)
        {
            basicMasterVolume = -70;
        }
        basicMasterVolume += 5;
        MasterMixer.SetFloat("MasterVolume", basicMasterVolume);


    }

    /// <summary>
    /// Cycles in steps of 4 and wraps at 20. From 0 it goes 4, 8, 12, 16, 20, then -20+4 = -16, so
    /// it stays between -16 and 20.
    /// </summary>
    public void changeEffectAudio()
    {
        if (basicEffectsVolume >= 20)
        {
            basicEffectsVolume = -20;
        }
        basicEffectsVolume += 4;
        MasterMixer.SetFloat("EffectsVolume", basicEffectsVolume);

    }

    /// <summary>
    /// Stop runs first and the outgoing clip is saved before the swap. Two calls in a row lose the
    /// first saved clip.
    /// </summary>
    public void PlayBackgroundClip(AudioClip clip)
    {
        backGroundAudio.Stop();
        lastBackGroundClip = backGroundAudio.clip;
        backGroundAudio.clip = clip;
        backGroundAudio.Play();
    }

    /// <summary>
    /// Does not update lastBackGroundClip, so calling this again replays the same clip.
    /// </summary>
    public void PlayLastBackgroundClip()
    {
        backGroundAudio.clip = lastBackGroundClip;
        backGroundAudio.Play();
    }

    /// <summary>
    /// Same wrap as effects: 0, 4 … 20, then -16.
    /// </summary>
    public void changeMusicAudio()
    {
        if (basicMusicVolume >= 20)
        {
            basicMusicVolume = -20;
        }
        basicMusicVolume += 4;
        MasterMixer.SetFloat("MusicVolume", basicMusicVolume);

    }

    /// <summary>
    /// Loaded values are sent to the mixer as they are, with no clamping to the cycle ranges.
    /// </summary>
    public void LoadData(DataToLoadSave data)
    {
        basicMasterVolume = data.MasterVolume;
        basicEffectsVolume = data.EffectVolume;
        basicMusicVolume = data.MusicVolume;
        MasterMixer.SetFloat("MasterVolume", basicMasterVolume);
        MasterMixer.SetFloat("EffectsVolume", basicEffectsVolume);
        MasterMixer.SetFloat("MusicVolume", basicMusicVolume);
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.MasterVolume = basicMasterVolume;
        data.EffectVolume = basicEffectsVolume;
        data.MusicVolume = basicMusicVolume;
    }
}
