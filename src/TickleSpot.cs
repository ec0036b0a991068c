/*
 * Places a tickle spot on a body collider that reacts when the player is within
 * _collisionDistance. Each Fire1 press in range raises a tickle level, up to maxTickleLevel, and
 * grows an inner object. The same press also changes the face and plays the tickling animation.
 * Coming into range also starts the slap timer and hand slap once, guarded by a flag shared by all
 * spots. Leaving the range of a spot that had contact clears that flag.
 */
using UnityEngine;

public class TickleSpot : MonoBehaviour
{
    [SerializeField]
    private PlayerController _player;
    [SerializeField]
    private Collider _body;
    [SerializeField]
    private float _bodyOffset = .1f;
    [SerializeField]
    private float _collisionDistance = 1;
    [SerializeField]
    Transform _inside;
    [SerializeField]
    private PlayMausAnimations playMausAnimations;
    [SerializeField]
    private GameManager gameManager;
    [SerializeField]
    private HandController hand;
    [SerializeField]
    private ChangeFacialExpressions changeFacialExpressions;
    private bool _isCollidingWithPlayer;
    /// <summary>
    /// Static, so one slap at a time runs across every spot.
    /// </summary>
    private static bool _bobIsSlapping;

    [SerializeField]
    float tickleLevel;
    float maxTickleLevel = 100;
    float tickleUnit = 5;
    float incrementAmountNeeded;
    float insideGrowRate;
    float TickleLevel
    {
        get { return tickleLevel; }
        set
        {
            if (value > maxTickleLevel)
            {
                tickleLevel = maxTickleLevel;
                return;
            }
            tickleLevel = value;
        }
    }

    public void Start()
    {
        // With 100 and 5 this gives 20 presses to fill, so each press grows _inside by 1/20 = 0.05
        // per axis.
        incrementAmountNeeded = maxTickleLevel / tickleUnit;
        insideGrowRate = 1 / incrementAmountNeeded;
        transform.position = WorldSpaceToBodySurface(transform.position);
    }

    public void Update()
    {

        // Leaving the spot's range resets the shared slap flag so the next approach starts a new
        // slap; a spot the player was not near leaves it alone.
        if (Vector3.Distance(_player.transform.position, transform.position) > _collisionDistance)
        {
            if (_isCollidingWithPlayer)
            {
                _isCollidingWithPlayer = false;
                _bobIsSlapping = false;
            }

            return;
        }

        _isCollidingWithPlayer = true;

        // The level check stops further presses once full, so the face and animation no longer
        // change at maximum.
        if (Input.GetButtonDown("Fire1") && tickleLevel < maxTickleLevel)
        {
            AddTickleLevel();
            changeFacialExpressions.Change_Facial_Expression();
            StartPlayerIsTickling();
        }

        // Runs once per approach: the flag stays set until the player leaves a spot's range.
        if (!_bobIsSlapping)
        {
            _bobIsSlapping = true;

            StartCoroutine(gameManager.SlapTimer());
            StartCoroutine(hand.BobSlap());
        }
    }




    private void AddTickleLevel()
    {
        if (TickleLevel >= maxTickleLevel)
        {
            return;
        }

        // The setter clamps, so overshooting maxTickleLevel cannot go past it.
        TickleLevel += tickleUnit;
        // Grows uniformly by insideGrowRate, so a scale starting at 0 reaches 1 after 20 presses.
        _inside.localScale = new Vector3(_inside.localScale.x + insideGrowRate, _inside.localScale.y + insideGrowRate, _inside.localScale.z + insideGrowRate);

        // Only x is checked, so the cap relies on all three axes growing together from equal
        // values.
        if (_inside.localScale.x > 1)
        {
            _inside.localScale = new Vector3(1, 1, 1);
        }
    }

    private Vector3 WorldSpaceToBodySurface(Vector3 point)
    {

        Vector3 contactPoint = _body.ClosestPoint(point);
        Vector3 bodyDirection = (point - contactPoint).normalized;
        return contactPoint + bodyDirection * _bodyOffset;
    }

    private void StartSlapTimer()
    {

    }

    private void StartPlayerIsTickling()
    {
        playMausAnimations.Play_Maus_Tickling_Horror_Animation();
    }



}
