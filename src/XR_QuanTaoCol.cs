using DG.Tweening;
using UnityEngine;

/// <summary>
/// Trigger with no behaviour yet; li is unread here.
/// </summary>
public class XR_QuanTaoCol : MonoBehaviour
{
    public float li;
    private void OnTriggerEnter(Collider other)
    {
    }
}
