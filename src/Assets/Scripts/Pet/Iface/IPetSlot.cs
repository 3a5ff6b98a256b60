/// <summary>
/// Declares one parameterless method, DeactivateThis, for implementing pet slot types.
/// </summary>
public interface IPetSlot
{
    public void DeactivateThis();
}
