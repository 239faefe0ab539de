using UnityEngine;

public class BulletController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Fires a copy of this object, under the Canvas, with the given speed; the original stays in
    /// place as the loaded shot.
    /// </summary>
    public void go(float length, string tag)
    {
        GameObject newBullet = Object.Instantiate(gameObject, transform.position, transform.rotation);
        if (tag != null && tag.Length != 0)
        {
            newBullet.tag = tag;
        }
        // lossyScale is copied so the copy keeps its world size after the parent change.
        newBullet.transform.localScale = transform.lossyScale;
        newBullet.transform.SetParent(UniGOFunc.getParent(transform, typeof(Canvas)));
        Rigidbody2D bullet2D = newBullet.GetComponent<Rigidbody2D>();
        bullet2D.simulated = true;
        // The 90 degree offset fires along the object's local up direction.
        bullet2D.velocity = getVelocity(90) * length;
    }

    /// <summary>
    /// return quaternion used to convert vector to eulerAngle for child's transform usage
    /// </summary>
    /// <param name="offsetAngle"></param>
    /// <returns></returns>
    public Vector2 getVelocity(float offsetAngle)
    {
        // Example: with rotation z of 0 and an offset of 90, the result is (0, 1).
        float radian = Mathf.Deg2Rad * (offsetAngle + transform.rotation.eulerAngles.z);
        return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
    }
}
