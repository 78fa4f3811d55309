/// <summary>
/// Observer pair for handing on a decoded player input.
/// </summary>
public interface IInputObserver
{
    void Notify(InputState inputState);
}

public interface IInputObserverable
{
    void Register(IInputObserver observer);
    void UnRegister(IInputObserver observer);
}
