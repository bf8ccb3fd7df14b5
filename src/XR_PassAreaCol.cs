/*
 * Registers this object as XR_GameCol's PassArea at start, then hides it.
 */
using DG.Tweening;
using UnityEngine;

public class XR_PassAreaCol : MonoBehaviour
{
    private void Start()
    {
        MonoSingleton<XR_GameCol>.Instance.PassArea = this.gameObject;
        this.gameObject.SetActive(false);
    }
    private void Update()
    {
        
    }
}
