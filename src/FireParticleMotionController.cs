using UnityEngine;

public class FireParticleMotionController : MonoBehaviour
{
    public float initialvelocityX = 1f;
    public float initialvelocityY = 1f;

    public float deaccelerationX = 1f;
    public float deaccelerationY = 1f;

    private float velocityX;
    private float velocityY;

    public Vector3 directionMotionInitial = Vector3.zero;


    // Start is called before the first frame update
    void Start()
    {
        velocityX = initialvelocityX;
        velocityY = initialvelocityY;
    }

    // Update is called once per frame
    void Update()
    {
        // The velocities change from frame to frame within plus and minus their initial values;
        // deaccelerationX is added, so velocityX stays at initialvelocityX.
        velocityX = Mathf.Clamp(velocityX + Time.deltaTime * deaccelerationX, -initialvelocityX, initialvelocityX);
        velocityY = Mathf.Clamp(velocityY - Time.deltaTime * deaccelerationY, -initialvelocityY, initialvelocityY);

        // Movement is scaled by deltaTime so it keeps the same speed at any frame rate.
        transform.position = transform.position + directionMotionInitial.x * velocityX * Vector3.right * Time.deltaTime + directionMotionInitial.y * velocityY * Vector3.up * Time.deltaTime;

    }
}
