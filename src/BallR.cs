using System;
using UnityEngine;

/// <summary>
/// The roulette ball. While enabled it circles the centre of its parent on an ellipse with the
/// radii and the speed (radians a second, against the wheel's turn) that SetballParameters gives;
/// radii of 0 keep it on its parent, as when it lies in a pocket. On the turning wheel, once the
/// ellipse reaches the ring of pockets, the ball runs over the pockets and lies on the nearest one
/// each frame, so it passes every pocket on each turn, the drawn one included: SpinWheelRoulette
/// waits until the ball is on the drawn pocket and drops it there.
/// </summary>
public class BallR : MonoBehaviour
{
    float radiusX, radiusY, speed, angle;

    public void SetballParameters(float radiusX, float radiusY, float speed)
    {
        this.radiusX = radiusX;
        this.radiusY = radiusY;
        this.speed = speed;
    }

    void Update()
    {
        angle -= speed * Time.deltaTime;
        Vector3 point = new Vector3((float)Math.Cos(angle) * radiusX, (float)Math.Sin(angle) * radiusY, 0f);
        SpinWheelRoulette wheel = transform.parent.GetComponent<SpinWheelRoulette>();
        if (wheel != null)
        {
            Transform[] pockets = wheel.placeHolders;
            Transform nearest = pockets[0];
            foreach (Transform pocket in pockets)
            {
                if (Vector3.Distance(pocket.localPosition, point) < Vector3.Distance(nearest.localPosition, point))
                {
                    nearest = pocket;
                }
            }
            // Within one pocket's spacing of a pocket the ball is on the ring.
            if (Vector3.Distance(nearest.localPosition, point) < Vector3.Distance(pockets[0].localPosition, pockets[1].localPosition))
            {
                point = nearest.localPosition;
            }
        }
        transform.localPosition = point;
    }
}
