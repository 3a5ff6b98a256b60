/// <summary>
/// Declares removal of an item by slot index and a string identifier.
/// </summary>
public interface IItemContainer
{
    void RemoveItem(int slot);

    string Id();
}
