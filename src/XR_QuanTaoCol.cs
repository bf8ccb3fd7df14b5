using DG.Tweening;
using UnityEngine;

/// <summary>
/// Trigger with no behaviour yet; li and colliders are unread here.
/// </summary>
public class XR_QuanTaoCol : MonoBehaviour
{
    public float li;
    Collider[] colliders;
    private void OnTriggerEnter(Collider other)
    {
    }
}
