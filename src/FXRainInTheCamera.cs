/*
 * Sets the drop emission rate and the dripping-drop particle cap from the main camera's yaw. Both
 * are highest at 0, fall linearly to their minimums at 90 and 270, and stay at the minimum in
 * between.
 */
using UnityEngine;




public class FXRainInTheCamera : MonoBehaviour
{
    public ParticleSystem drops;
    public ParticleSystem drippingDrops;
    public int maxDrops = 100;
    public int minDrops = 5;

    public int maxDrippingDrops = 5;
    public int minDrippingDrops = 1;


    private int amountDrops;
    private int amountDrippingDrops;
    private int dropsDifference;
    private int drippingDropsDifference;

    void Update()
    {
        // These use values computed on the previous frame, so the first frame gets zero and later
        // frames lag by one.
        drops.emissionRate = amountDrops;
        drippingDrops.maxParticles = amountDrippingDrops;

        dropsDifference = maxDrops - minDrops;
        drippingDropsDifference = maxDrippingDrops - minDrippingDrops;

        if (Camera.main.transform.eulerAngles.y <= 90)
        {
            // With the defaults at yaw 45: 5 + ToInt32(95 / 90 * 45) = 5 + 48, since ToInt32
            // rounds 47.5 to the even 48.
            amountDrops = minDrops + System.Convert.ToInt32((float)dropsDifference / (float)90 * (float)(90 - Camera.main.transform.eulerAngles.y));
            amountDrippingDrops = minDrippingDrops + System.Convert.ToInt32((float)drippingDropsDifference / (float)90 * (float)(90 - Camera.main.transform.eulerAngles.y));
        }
        if (Camera.main.transform.eulerAngles.y >= 270)
        {
            amountDrops = minDrops + Mathf.Abs(System.Convert.ToInt32((float)dropsDifference / (float)90 * (float)(270 - Camera.main.transform.eulerAngles.y)));
            amountDrippingDrops = minDrippingDrops + Mathf.Abs(System.Convert.ToInt32((float)drippingDropsDifference / (float)90 * (float)(270 - Camera.main.transform.eulerAngles.y)));
        }
        if (Camera.main.transform.eulerAngles.y > 90 && Camera.main.transform.eulerAngles.y < 270)
        {
            amountDrops = minDrops;
            amountDrippingDrops = minDrippingDrops;
        }
    }
}
