using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private PlayerController _player;
    [SerializeField]
    private float _playerDistance;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Places the camera behind the player, on the side away from the body, at _playerDistance
        // along the surface normal.
        transform.position = _player.transform.position + (-_player.GetPlayerBodyDirection() * _playerDistance);

        // Looks toward the body with the player's forward as up, so the view turns with the
        // player.
        transform.rotation = Quaternion.LookRotation(_player.GetPlayerBodyDirection(), _player.transform.forward);
    }
}
