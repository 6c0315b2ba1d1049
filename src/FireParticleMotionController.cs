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
        
    }

    // Update is called once per frame
    void Update()
    {
        // deaccelerationX is added, so velocityX stays at initialvelocityX; velocityY is
        // recomputed from the initial value each frame and never builds up over time.
        velocityX = Mathf.Clamp(initialvelocityX + Time.deltaTime * deaccelerationX, -initialvelocityX, initialvelocityX);
        velocityY = Mathf.Clamp(initialvelocityY - Time.deltaTime * deaccelerationY, -initialvelocityY, initialvelocityY);

        // Movement is scaled by deltaTime so it keeps the same speed at any frame rate.
        transform.position = transform.position + directionMotionInitial.x * velocityX * Vector3.right * Time.deltaTime + directionMotionInitial.y * velocityY * Vector3.up * Time.deltaTime;

    }
}
