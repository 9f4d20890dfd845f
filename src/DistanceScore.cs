/*
 * Each frame, shows the fish's x position as a score in the Text on this object. The value is
 * floored and clamped to zero or more. The display freezes once the fish is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DistanceScore : MonoBehaviour
{
    Text txt;
    public GameObject fish;
    int currentscore = 0;
    void Start()
    {
        txt = gameObject.GetComponent<Text>();
        txt.text = "Distance : " + currentscore;

    }

    // Update is called once per frame
    void Update()
    {

        if (fish)
        {
            currentscore = Mathf.FloorToInt(fish.transform.position.x);
            txt.text = "Score : " + Mathf.Clamp(currentscore, 0, float.PositiveInfinity);
        }
    }
}
