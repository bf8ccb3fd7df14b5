// Stand-in for EasyTouch (HedgehogTeam.EasyTouch), the asset-store gesture library: not EasyTouch.
// A simple tap is a quick press and release without a drag; with auto-select on, the picked object
// is the first hit of a ray through the tap from each picking camera on the 3D pickable layers.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 position;
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public delegate void SimpleTapHandler(Gesture gesture);
        public static event SimpleTapHandler On_SimpleTap;

        const float TapTime = 0.3f, DragPixels = 10;
        static readonly List<Camera> cameras = new List<Camera>();
        static bool autoSelect = true, autoUpdate;
        static LayerMask pickable = 1;
        static float downTime;
        static Vector3 downPosition;

        static EasyTouch() { Engine.EarlyUpdate += Detect; }

        public static void AddCamera(Camera cam, bool guiCam = false) { if (!cameras.Contains(cam)) cameras.Add(cam); }
        public static void RemoveCamera(Camera cam) => cameras.Remove(cam);
        public static void SetEnableAutoSelect(bool enable) => autoSelect = enable;
        public static void SetAutoUpdatePickedObject(bool value) => autoUpdate = value;
        public static LayerMask Get3DPickableLayer() => pickable;
        public static void Set3DPickableLayer(LayerMask mask) => pickable = mask;

        static void Detect()
        {
            if (Input.GetMouseButtonDown(0)) { downTime = Time.unscaledTime; downPosition = Input.mousePosition; }
            if (!Input.GetMouseButtonUp(0) || Time.unscaledTime - downTime > TapTime || Vector3.Distance(Input.mousePosition, downPosition) > DragPixels) return;
            var gesture = new Gesture { position = Input.mousePosition, pickedObject = autoSelect ? Pick(Input.mousePosition) : null };
            On_SimpleTap?.Invoke(gesture);
        }

        static GameObject Pick(Vector3 screen)
        {
            if (Camera.main != null && !cameras.Contains(Camera.main)) cameras.Insert(0, Camera.main);
            cameras.RemoveAll(c => !c);
            foreach (var cam in cameras)
                if (cam.isActiveAndEnabled && Physics.Raycast(cam.ScreenPointToRay(screen), out RaycastHit hit, float.PositiveInfinity, pickable))
                    return hit.collider.gameObject;
            return null;
        }
    }
}
