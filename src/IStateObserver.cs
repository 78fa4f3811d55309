/// <summary>
/// Observer pair for handing on a change of the hero's state.
/// </summary>
public interface IStateObserver
{
    void Notify(PlayerState playerState);
}

public interface IStateObserverable
{
    void Register(IStateObserver observer);
    void UnRegister(IStateObserver observer);
}
