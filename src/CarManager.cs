using UnityEngine;

/// <summary>
/// Street traffic; GameManager holds a reference and nothing calls it yet.
/// </summary>
public class CarManager : MonoBehaviour
{
}
