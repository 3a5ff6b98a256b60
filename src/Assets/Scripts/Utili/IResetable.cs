/// <summary>
/// Declares two parameterless methods, ResetThis and StandartStats, for implementing types.
/// </summary>
public interface IResetable
{
    public void ResetThis();
    public void StandartStats();
}
