using UnityEngine;

public class CounterTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        TimeCounter.getTimeCounter().registCounter(new TimeCounter.Counter(this.gameObject, "test", 5000, -1));
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void workingTime(long current)
    {
        Debug.Log("workingTime: " + current);
    }

    public void updateUI(long interval)
    {
        Debug.Log("updateUI: " + interval);
    }
}
