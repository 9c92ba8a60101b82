using UnityEngine;

/// <summary>
/// The computer's player; selectedCpuAvatar (0 to 3) is the head the menu picked for it.
/// </summary>
public class CpuController : MonoBehaviour
{
    public static int selectedCpuAvatar;
}
