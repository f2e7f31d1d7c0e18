using UnityEngine;

/// <summary>
/// Sits on the player's "Cap" object, which PlayerController looks up.
/// </summary>
public class EnemyTrig : MonoBehaviour {

}
