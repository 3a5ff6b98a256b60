/// <summary>
/// Lists five buff kinds, with Nothing as the default value 0.
/// </summary>
public enum BuffType
{
        Nothing,
        Damage,
        Shield,
        Heal,
        Immortal
}
