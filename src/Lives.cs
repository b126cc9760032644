/*
 * Shows the first CurrentCount objects and hides the rest; GameController uses it as a miss
 * counter.
 */
using UnityEngine;

public class Lives : MonoBehaviour
{
    public GameObject[] Objects;
    public int CurrentCount;
    double _timer;
    void Start()
    {
        SetCount(0);
    }
    void Update()
    {

    }
    public void SetCount(int count)
    {
        CurrentCount = count;
        for (int i = 0; i < Objects.Length; i++)
            Objects[i].SetActive(i < count);
    }
}
