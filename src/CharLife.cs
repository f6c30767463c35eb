using UnityEngine;

/// <summary>
/// The character's health, on its root above the body parts. At 0 or below the character is dead
/// and this component turns itself off.
/// </summary>
public class CharLife : IDamageble
{
    public float life = 100;

    public override void SetDamage(float vol = 1)
    {
        life -= vol;

        if(life <= 0)
        {
            enabled = false;
        }
    }
}
