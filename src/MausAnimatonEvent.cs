/*
 * Relays Tickling_Is_Done to PlayMausAnimations, clearing its tickling flag so idle can play
 * again.
 */
using UnityEngine;

public class MausAnimatonEvent : MonoBehaviour
{
    [SerializeField]
    private PlayMausAnimations playMausAnimations;


    public void Tickling_Is_Done(){
        playMausAnimations.Play_Maus_Tickling_Horror_Animation_Is_Done();
    }
}
