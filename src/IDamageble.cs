/*
 * Base component whose SetDamage does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class IDamageble : MonoBehaviour
{
    public virtual void SetDamage(float vol=1)
    {
        
    }
}
