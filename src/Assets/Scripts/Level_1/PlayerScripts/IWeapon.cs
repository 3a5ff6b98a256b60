/// <summary>
/// Declares reading and setting a float last-attack value and self-removal; UIPlayerInventory
/// carries that value across weapon swaps.
/// </summary>
public interface IWeapon
{
    
    void ChangeLastAttack(float LastAttack);
    float GetLastAttack();
    void DestroyThisComponent();
}
