/// <summary>
/// Internal contract with parameterless OnPause and OnContinue, visible only inside its assembly.
/// </summary>
internal interface IPausable
{
    public void OnPause();
    public void OnContinue();
}
