/*
 * Turns an artifact index from 0 to 9 into a name and effect text and passes them, with the
 * matching sprite from WeaponEquipAssets, to the AnimationUi on the same object, which shows or
 * queues the unlock panel. A flag saved and loaded through ILoadSave makes the first effect text
 * built in a save carry an extra sentence.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsAnimationUi : MonoBehaviour, ILoadSave
{

    private Transform UiShow;

    private AnimationUi RealUiAnim;

    private PlayerInventory playerInv;

    private string preFix = "With this Artifact you will ";

    /// <summary>
    /// Persisted as onceForUi; stays true until the first effect text has been built.
    /// </summary>
    private bool onceInGame = true;

    private void Awake()
    {
        RealUiAnim = this.GetComponent<AnimationUi>();
        UiShow = this.transform.GetChild(0);
        UiShow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Indices outside 0 to 9 throw.
    /// </summary>
    private string getArtifactName(int which) {
        switch (which) {
            case 0: return "POWER ARTIFACT";
            case 1: return "HEALTH ARTIFACT";
            case 2: return "ANIMA ARTIFACT";
            case 3: return "GOLD ARTIFACT";
            case 4: return "HEAL ARTIFACT";
            case 5: return "PET ARTIFACT";
            case 6: return "IMPARE ENEMIES ARTIFACT";
            case 7: return "SHIELD ARTIFACT";
            case 8: return "CHEST ARTIFACT";
            case 9: return "ABILITY POWER ARTIFACT";
            default: throw new System.Exception("There cant be a 11th artifact!");
        }
    }

    private string getEffect(int which) {
        // The flag is cleared before the recursive call, so the inner call reaches the switch and
        // the extra sentence is added only once.
        if (onceInGame) {
            onceInGame = false;
            return getEffect(which) + " This ARtifact sEems to be rare where could we finD it...";
        }
        switch (which) {
            case 0: return preFix + "be as Strong as you could have ever imagined!";
            case 1: return preFix + "withstand every possible scenario!";
            case 2: return preFix + "bath in Anima!";
            case 3: return preFix + "be rich like leprechauns!";
            case 4: return preFix + "never need to use healthpots again!";
            case 5: return "With this Artifact your pets will be helping you through the darkest of times!"; 
            case 6: return "With this Artifact your enemies will NEVER reach you!";
            case 7: return "With this Artifact your shield will never be down!";
            case 8: return "With this Artifact your starting chest will be enlightend!";
            case 9: return preFix + "be a wizard like Harry Potter!";
            default: throw new System.Exception("There is no Artifact with that Number!");
        }
    }

    /// <summary>
    /// The index must be valid for ArtifactSprites as well as for both text lookups.
    /// </summary>
    public void InitUi(int WhichArtifact) {
        RealUiAnim.InitUi(getArtifactName(WhichArtifact), getEffect(WhichArtifact), WeaponEquipAssets.Instance.ArtifactSprites[WhichArtifact]);
    }

    public void LoadData(DataToLoadSave data)
    {
        onceInGame = data.onceForUi;
    }

    public void SaveData(ref DataToLoadSave data)
    {
        data.onceForUi = onceInGame;
    }
}
