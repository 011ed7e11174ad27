/*
 * Stand-in for the SimpleTouchController asset-store plug-in: the touch stick. The host moves it;
 * the game reads where it stands and lets it go.
 */
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
    Vector2 posizione;

    public Vector2 GetTouchPosition { get { return posizione; } }

    /// <summary>Where the player's finger has moved the stick, each axis from -1 to 1.</summary>
    public void Trascina(Vector2 p) { posizione = p; }

    public void EndDrag() { posizione = Vector2.zero; }
}
