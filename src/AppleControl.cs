using UnityEngine;

/// <summary>
/// The answer an apple stands for; ZombieControl compares it with the question's answer.
/// </summary>
public class AppleControl : MonoBehaviour
{
    public int id;
}
