/*
 * Holds a serialized player state and raises OnValueChanged only when State is set to a different
 * value. Observers subscribe their Notify method through Register and remove it through
 * UnRegister.
 */
using UnityEngine;

[System.Serializable]
public class Player : IStateObserverable
{
    [SerializeField]
    private PlayerState state;

    public delegate void OnValueChangedDel(PlayerState playerState);
    public event OnValueChangedDel OnValueChanged;

    public PlayerState State
    {
        get { return state; }
        set
        {
            // Setting the same state again raises nothing, so observers never get repeats.
            if (state != value)
            {
                state = value;
                if (OnValueChanged != null)
                {
                    OnValueChanged(value);
                }
            } 
        }
    }

    public void Register(IStateObserver observer)
    {
        OnValueChanged += observer.Notify;
    }

    public void UnRegister(IStateObserver observer)
    {
        OnValueChanged -= observer.Notify;
    }
}
