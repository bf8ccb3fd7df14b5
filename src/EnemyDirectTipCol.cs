/*
 * Places and turns a screen-edge marker that points from self toward obj on the ground plane. Each
 * frame the flattened direction is compared with this object's forward to get an angle from 0 to
 * 180 degrees, and the sign of the cross product picks the side. The marker's z rotation is that
 * signed angle plus 90. Its local position is found by running a ray at that angle to the
 * rectangle inset 50 pixels from each screen edge.
 */
using UnityEngine;

public class EnemyDirectTipCol : MonoBehaviour
{
    public GameObject self;

    public GameObject obj;

    public RectTransform _img;

    /// <summary>
    /// Half-width and half-height of that rectangle; on a 1920x1080 screen Start sets a = 910 and b
    /// = 490.
    /// </summary>
    public float a, b;

    float direction;

    float direction_new;

    Vector3 dir;

    Vector3 u;

    Vector3 result;

    void Start()
    {
        Debug.Log(Screen.width + "_" + Screen.height);
        // Screen sizes are integers, so the halving is integer division before the float is
        // stored.
        a = Screen.width / 2 - 50;
        b = Screen.height / 2 - 50;
        _img = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (self != null && obj != null)
        {
            dir = obj.transform.position - self.transform.position;
            // Dropping height keeps the angle horizontal, so a target above or below still maps to
            // a flat bearing.
            dir.y = 0;
            dir = dir.normalized;
            direction = Vector3.Dot(dir, transform.forward);
            u = Vector3.Cross(dir, transform.forward);
            //防止float的错误,数值超出限定范围
          
            if (direction > 1) direction = 1f;
            if (direction < -1) direction = -1f;
            // acos里是弧度 1弧度=57.29578度
            direction = Mathf.Acos(direction) * Mathf.Rad2Deg;
            // u.y > 0 flips the angle's sign, so targets on either side give mirrored rotations.
            _img.rotation = Quaternion.Euler(new Vector3(0, 0,(direction) * (u.y > 0 ? 1 : -1)+90));

            #region 取目标位置.根据同边一角的tan值
            result = Vector3.zero;

            // 0 and 180 are handled here because tan of the complementary angle would be infinite
            // or zero there.
            if (direction == 0)
            {
                result = new Vector3(0, b, 0);
            }
            else if (direction == 180)
            {
                result = new Vector3(0, -b, 0);

            }
            else
            {
                //同边一角的tan值
                direction_new = 90 - direction;
                float tan = Mathf.Tan(Mathf.Deg2Rad * direction_new);
                // x is where the ray meets the top edge; at 30 degrees tan(60) is about 1.732, so
                // x is about 283 with b = 490, which is inside a, giving (283, 490).
                result.x = b / tan;
                if (result.x > (a * -1) && result.x < a)
                {
                    result.y = b;
                    //上下翻转
                    if (direction > 90)
                    {
                        // At 120 degrees tan(-30) is about -0.577, so x is about -849; this flip
                        // gives (849, -490) on the bottom edge.
                        result.y = b * -1;
                        result.x = result.x * -1;
                    }
                }
                else
                {
                    // When the top-edge hit falls outside the width, the ray meets a side edge
                    // instead, and y is clamped to plus or minus b.
                    result.y = a * tan;
                    if (result.y > (b * -1) && result.y < b)
                    {
                        result.x = result.y / tan;
                        result.y = a * tan-300;
                    }
                    if (result.y < (b * -1))
                    {
                        result.y = b * -1;
                    }
                    else if (result.y > b)
                    {
                        result.y = b;
                    }
                }
                if (u.y > 0)
                {
                    result.x = result.x * -1;
                }
            }
            #endregion
            _img.localPosition = new Vector3(result.x, result.y, result.z);
        }
    }

}
