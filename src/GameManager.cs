/*
 * Holds the current game state, which GoToState overwrites, and a coroutine that counts a static
 * timer down from slapTimerMax until it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameState { regular, tickle }

    static float slapTimer;
    static float slapTimerMax;

    public GameState currentState = GameState.regular;

    public void GoToState(GameState state)
    {
        currentState = state;
    }

    public IEnumerator SlapTimer()
    {
        slapTimer = slapTimerMax;
        while (slapTimer > 0)
        {

            // Waits one frame first, then subtracts that frame's elapsed time.
            yield return null;
            slapTimer -= Time.deltaTime;
        }
    }
}
