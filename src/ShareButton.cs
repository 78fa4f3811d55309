using UnityEngine;

//Small helper script to make the share button jiggle around withing the ShareHolder zone in the Main Menu screen.

public class ShareButton : MonoBehaviour
{
    [SerializeField]
    float tweeningduration;
    [SerializeField]
    Vector3 tweeningVector = new Vector3(0,0,0);
    [SerializeField]
    bool scale;
    [SerializeField]
    bool move;


    void Start()
    {
        if (move)
        {
            // Uses world position plus the offset as the target.
            Vector3 to = transform.position + tweeningVector;
            TweenPosition tween = TweenPosition.Begin(gameObject, tweeningduration, to);
            tween.style = UITweener.Style.PingPong;
            
            return;
        }
        
        // Ignored when move is also set, because the move branch returns first.
        if (scale)
        {
            // Only the x of tweeningVector is used, as a uniform factor: a 0.1 scale with x = 1.2
            // tweens to 0.12.
            Vector3 to = transform.localScale * tweeningVector.x;
            TweenScale tween = TweenScale.Begin(gameObject, tweeningduration, to);
            tween.style = UITweener.Style.PingPong;
            
            return;
        }

    }
}
