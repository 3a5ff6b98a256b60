/// <summary>
/// Declares clearing enemies, starting and resetting a dungeon, all without parameters.
/// </summary>
public interface IWorldDungeon
{
    void clearEnemies();

    void StartDungeon();

    void ResetDungeon();
}
