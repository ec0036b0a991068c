/*
 * Moves the player over a body collider's surface. Each frame, forward input advances the player
 * along its facing, and the new point is snapped back to the surface at a fixed offset. The
 * transform is then turned so its up axis points away from the body. Without forward input it only
 * requests the idle animation. The camera and tickle spots read its position and body direction.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private Collider _bodySurface;
    [SerializeField]
    private float _bodySurfaceOffset;
    [SerializeField]
    private float _moveSpeed;
    [SerializeField]
    private float _rotationSpeed;
    [SerializeField]
    private PlayMausAnimations playMausAnimations;

    void Start()
    {
        transform.position = WorldSpaceToBodySurface(transform.position);
    }

    public void Update()
    {
        MovementUpdate();
    }

    private void MovementUpdate()
    {
        var verticalAxis = Input.GetAxis("Vertical");
        // Zero or backward input returns here, so horizontal turning also needs forward input.
        if (verticalAxis <= 0)
        {
            playMausAnimations.Play_Maus_Idle_Animation();
            return;
        }

        var horizontalAxis = Input.GetAxis("Horizontal");
        transform.Rotate(0, horizontalAxis * _rotationSpeed, 0);
        var newPosition = transform.position + transform.forward * (verticalAxis * _moveSpeed);
        var positionOnBody = WorldSpaceToBodySurface(newPosition);
        transform.LookAt(positionOnBody);

        transform.position = positionOnBody;
        // Keeps the facing set by LookAt and uses the direction away from the nearest surface
        // point as up, so the player stands on the body.
        transform.rotation = Quaternion.LookRotation(transform.forward, -GetPlayerBodyDirection());

        playMausAnimations.Play_Maus_Crawling_Terror_Animation();
    }

    private Vector3 WorldSpaceToBodySurface(Vector3 point)
    {
        Vector3 contactPoint = _bodySurface.ClosestPoint(point);
        Vector3 bodyDirection = (point - contactPoint).normalized;
        return contactPoint + bodyDirection * _bodySurfaceOffset;
    }

    public Vector3 GetClosestBodySurfacePoint()
    {
        return _bodySurface.ClosestPoint(transform.position);
    }

    public Vector3 GetPlayerBodyDirection()
    {
        return (GetClosestBodySurfacePoint() - transform.position).normalized;
    }
}
