/*
 * Keeps a hand object just off a body collider and runs a slap sequence. BobSlap fades in a
 * shadow's alpha, then shows an arm and plays its punch animation. It keeps the arm visible for a
 * fixed time, then hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer shadow;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Transform arm;
    [SerializeField]
    private Collider _body;


    [SerializeField]
    private float _bodyOffset = .8f;

    void Start()
    {
        transform.position = WorldSpaceToBodySurface(transform.position);
    }

    void Update()
    {

    }



    public IEnumerator BobSlap()
    {

        Color color = shadow.material.color;

        // Ten alpha steps of 0.1 with 0.2 s waits make the fade take about two seconds.
        for (float alpha = 0; alpha < 1; alpha += .1f)
        {
            // Set the alpha
            color.a = alpha;
            shadow.material.color = color;
            yield return new WaitForSeconds(.2f);
        }

        arm.gameObject.SetActive(true);
        animator.Play("Arm_L_Rig|Arm_Action_Punch_Left_Start");
        yield return new WaitForSeconds(20);
        arm.gameObject.SetActive(false);
    }








    private Vector3 WorldSpaceToBodySurface(Vector3 point)
    {
        Vector3 contactPoint = _body.ClosestPoint(point);
        // If the point lies inside the collider, ClosestPoint returns the point itself. The
        // direction is then zero, and the hand stays where it is instead of moving out by
        // _bodyOffset.
        Vector3 bodyDirection = (point - contactPoint).normalized;
        return contactPoint + bodyDirection * _bodyOffset;
    }
}
