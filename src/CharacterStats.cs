/*
 * Unity component that holds a character's stat groups, camera values and attachment transforms,
 * and fills in a missing follow target during Awake.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour {
	
	public WalkingStats walkStats;
	public AttackStats attackStats;
	public BoostStats boostStats;
	
	public float cameraDistance;
	
	public Transform followTransform;
	public float lookatHeight = .2f;
	
	public Renderer characterRenderer;
    public Transform collarGrip;
    public Transform hatGrip;
    public Transform glassesGrip;
    public Transform shoesFrontLeft;
    public Transform shoesFrontRight;
    public Transform shoesBackLeft;
    public Transform shoesBackRight;

    private void Awake()
    {
        // With none assigned, the character's own transform becomes the follow target, so
        // followTransform is non-null after Awake.
        if (followTransform == null)
        {
            followTransform = transform;
        }
    }

}
