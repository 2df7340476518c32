using UnityEngine;

/// <summary>
/// Marks the music source, which keeps playing while MenuHandlerGameplay pauses the other sounds.
/// </summary>
public class Soundtracks : MonoBehaviour
{
}
