/*
 * Holds an ordered row of sprites, hides them all at start, and shows or hides one sprite by
 * index.
 */
using UnityEngine;

public class SpritesRow : MonoBehaviour
{
    public GameObject[] Objects;
    void Start()
    {
        foreach (var o in Objects)
            o.SetActive(false);
    }
    public void ShowSprite(int num)
    {
        Objects[num].SetActive(true);
    }
    public void HideSprite(int num)
    {
        Objects[num].SetActive(false);
    }

}
