using UnityEngine;

/// <summary>
/// The hero's model shown in the lobby.
/// </summary>
public class HE_HeroModel : MonoBehaviour
{
}
