using UnityEngine;

/// <summary>
/// Forwards hits on a body part to the parent CharLife, scaled by part: spine 5x, head 10x, others
/// 1x.
/// </summary>
public class BodyPartDamage : IDamageble
{
    CharLife charLife;
    private float damageMult = 1;

    // Start is called before the first frame update
    void Start()
    {
        charLife = GetComponentInParent<CharLife>();

        if(transform.name == "spine")
        {
            damageMult = 5;
        }

        if(transform.name == "head")
        {
            damageMult = 10;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void SetDamage(float vol = 1)
    {
        charLife.SetDamage(vol*damageMult);
    }
}
