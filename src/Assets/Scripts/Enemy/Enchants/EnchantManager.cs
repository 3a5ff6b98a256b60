/*
 * Spawns, under this object, a label that follows each enemy reported by the static
 * Enemy.enchanted event.
 */
using Unity.VisualScripting;
using UnityEngine;

public class EnchantManager : MonoBehaviour
{
    [SerializeField]
    private Transform enchantUiPf;
    private void Awake()
    {
        Enemy.enchanted += InitEnchant;
    }
    private void OnDestroy()
    {
        Enemy.enchanted -= InitEnchant;
    }

    private void InitEnchant(Transform enemy, string whichEnchant, Color enchantColor)
    {
        // The controller's Awake runs during AddComponent, so its text field is ready before
        // SetController uses it.
        Instantiate(enchantUiPf, transform).AddComponent<UiController>().SetController(enemy,whichEnchant,enchantColor);
    }
}
