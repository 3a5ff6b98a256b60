/// <summary>
/// Declares two parameterless methods, StunEntity and CleanseEntity, for implementing types.
/// </summary>
public interface IStunable
{
    public void StunEntity();
    public void CleanseEntity();
}
