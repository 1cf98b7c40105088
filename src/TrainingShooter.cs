/*
 * Places and animates the training shooter. PrepareShoot chooses the animation blend and the ball
 * curve for a shot type. The position and rotation setters move the parent and reset this
 * transform's local values. TriggerShoot starts the "Shoot" animation, whose event calls
 * BeginShoot to hand off to the LevelManager.
 */
using UnityEngine;

public class TrainingShooter : MonoBehaviour
{
    private Animator animator;

    public GameObject barrera;
    public Transform parentReference;
    public Transform[] shootReferences;

    public ShootManager shootManager;

    void Start ()
    {
        animator = GetComponent<Animator>();
    }

    public void PrepareShoot(TRAINING_SHOOT trainingShoot, Transform target)
    {
        // The enum value is both the animator parameter and the index into shootReferences, so the
        // array must follow the TRAINING_SHOOT order and hold one entry per value.
        int trainingShootInt = (int)trainingShoot;
        animator.SetFloat("ShootType", trainingShootInt);

        shootManager.UpdateCurve(shootReferences[trainingShootInt], target);

        shootManager.SetInitialPositions();
    }

    public void SetInitialPosition(Vector3 position)
    {
        parentReference.position = position;
        // The shooter is zeroed locally so the parent alone decides where it stands.
        transform.localPosition = Vector3.zero;
    }

    public void SetRotation(Vector3 eulerAngles)
    {
        parentReference.eulerAngles = eulerAngles;
        transform.localRotation = Quaternion.identity;
    }

    internal void TriggerShoot()
    {
        animator.SetTrigger("Shoot");
    }

    // Animation event of the "Shoot" clip at the kick: launches the ball.
    public void BeginShoot()
    {
        // FindObjectOfType searches the scene on every kick.
        FindObjectOfType<LevelManager>().BeginShoot();
    }
}
