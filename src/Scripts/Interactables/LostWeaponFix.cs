/*
 * When the Player-tagged object collides, adds the single Weapon field built from (0, 0, 1, 0) to
 * its PlayerInventory and shows gold feedback text.
 */
using UnityEngine;

public class LostWeaponFix : MonoBehaviour
{
    private readonly Weapon StartingWeapon = new(0, 0, 1, 0);

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            col.gameObject.GetComponent<PlayerInventory>().AddItem(StartingWeapon);
            TextFeedback.Instance.InitFeedback(0,"(0/0) Weapon Added!",GameManager.instance.Player.gameObject,true,false,ColorAssets.Instance.GetGoldColor);
        }
    }
}
