/*
 * Tracks whether this object's 2D trigger overlaps a collider tagged Ground. It sets isContact on
 * enter and exit and passes enter, stay and exit events to virtual hooks that subclasses can
 * override.
 */
using UnityEngine;

public class CheckContact : MonoBehaviour
{
    public bool isContact;

    private void OnTriggerEnter2D(Collider2D hit)
    {
        if (hit.transform.tag == "Ground")
        {
            isContact = true;
            OnContactEnter(hit);
        }
    }

    private void OnTriggerExit2D(Collider2D hit)
    {
        if (hit.transform.tag == "Ground")
        {
            // Any one Ground exit clears the flag, even while another Ground collider still
            // overlaps.
            isContact = false;
            OnContactExit(hit);
        }
    }

    private void OnTriggerStay2D(Collider2D hit)
    {
        if(hit.transform.tag == "Ground")
        {
            OnContacStay(hit);
        }
    }

    public virtual void OnContactEnter(Collider2D hit) { }
    public virtual void OnContactExit(Collider2D hit) { }
    public virtual void OnContacStay(Collider2D hit) { }
}
