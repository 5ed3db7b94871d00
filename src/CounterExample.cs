/*
 * Animates a shader-driven counter: each round eases a value from the last reached whole number to
 * targetValue and writes it and a roll exponent into the material. Start caches the material and
 * arms the first round. Update then advances the round and pauses one second before the next.
 */
using UnityEngine;


public class CounterExample : MonoBehaviour {

    const float pauseDuration = 1f;

    //Count to this value
    public int maxValue;

    private Mesh mesh;
    private Material material;

    //Determines the minimum and maximum tumbling speed
    public float minSpeed = 0.2f;
    public float maxSpeed = 10f;

    //Determines how quickly the roller exponent changes
    public float minRollExponent = 0.4f;
    public float maxRollExponent = 0.5f;

    private int startValue;
    public int targetValue;

    private float currentValue;

    private bool isTargetValueReached;
    private bool isPaused;

    private float blendAmount;
    private float pauseStartTime;

    // Use this for initialization
    private void Start()
    {
        material = GetComponent<MeshRenderer>().material;

        if (material != null)
        {
            InitNextRound();
        }
    }


    private void InitNextRound()
    {
        startValue = (int)currentValue;

        isTargetValueReached = false;
        blendAmount = 0;

        isPaused = false;
    }

    private void Update()
    {
        //Sphere-shaped graph: 1 - abs(lerp - 0.5) * 2, Here we calculate intensity at current counted value, higher at the middle between start and target value
        float pos = 1 - Mathf.Abs(Mathf.InverseLerp(startValue, targetValue, currentValue) - 0.5f) * 2f;
        // Speed runs from minSpeed at either end to maxSpeed midway: with a range of 0 to 100, a
        // value of 50 gives pos 1 and speed 10.
        float speed = Mathf.Lerp(minSpeed, maxSpeed, pos);

        // dist is 1 while the value is 10 or more from both ends and drops near either end, which
        // shifts rollExponent toward maxRollExponent; at 5 in a range of 0 to 100 it gives 0.45.
        float dist = Mathf.Clamp(Mathf.Abs(startValue - currentValue) / 10f, 0f, 1f);
        dist *= Mathf.Clamp(Mathf.Abs(targetValue - currentValue) / 10f, 0f, 1f);
        float rollExponent = Mathf.Lerp(maxRollExponent, minRollExponent, dist);

        if (material != null)
        {
            if (!isTargetValueReached)
            {
                // Dividing by the span makes speed units per second: speed 10 over a span of 100
                // adds 0.1 per second.
                blendAmount += Time.deltaTime * (speed / Mathf.Abs(startValue - targetValue));
                currentValue = Mathf.Lerp(startValue, targetValue, blendAmount);

                material.SetFloat("_Amount", currentValue);
                material.SetFloat("_Rollexponent", rollExponent);

                if (blendAmount >= 1f)
                {
                    isTargetValueReached = true;
                }
            }
            else
            {
                if (!isPaused)
                {
                    isPaused = true;
                    // The first frame at the target only records when the pause began.
                    pauseStartTime = Time.timeSinceLevelLoad;

                }
                else
                {
                    if (Time.timeSinceLevelLoad - pauseStartTime >= pauseDuration)
                    {
                        InitNextRound();
                    }
                }
            }

        }
    }
}
