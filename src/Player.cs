/*
 * Reads keys each frame to choose one of four bucket positions, then shows the matching bucket and
 * one of two figure sprites. The positions form a 2x2 grid: values 0 and 1 form the left column, 2
 * and 3 the right, and even values sit above odd ones. GameController compares Direction with an
 * egg's row index to decide a catch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{  
    public GameObject BucketA;
    public GameObject BucketB;
    public GameObject BucketC;
    public GameObject BucketD;
    public GameObject TwiA;
    public GameObject TwiB;

    public int Direction = 0; // 0-q,1-a,2-w,3-s
    // Start is called before the first frame update
    void Start()
    {
        SetDirection(0);
    }

    // Update is called once per frame
    void Update()
    { 
        float vertical = Input.GetAxis("Vertical");
        float horizontal = Input.GetAxis("Horizontal");
        // Arrows move within the grid: right adds 2 from the left column, left subtracts 2, down
        // adds 1 from an even position, and up subtracts 1.
        if (Input.GetKey(KeyCode.RightArrow) && Direction <= 1)
            SetDirection(Direction + 2);
        if (Input.GetKey(KeyCode.LeftArrow) && Direction >= 2)
            SetDirection(Direction - 2);
        if (Input.GetKey(KeyCode.DownArrow)  && Direction % 2 == 0)
            SetDirection(Direction + 1);
        if (Input.GetKey(KeyCode.UpArrow) && Direction % 2 == 1)
            SetDirection(Direction - 1);


        // Letter keys jump straight to a position and are checked last, so they win over arrows
        // pressed in the same frame.
        if (Input.GetKey(KeyCode.Q))
            SetDirection(0);
        if (Input.GetKey(KeyCode.A))
            SetDirection(1);
        if (Input.GetKey(KeyCode.W))
            SetDirection(2);
        if (Input.GetKey(KeyCode.S))
            SetDirection(3);
    }
    /// <summary>
    /// Direction must be 0 to 3 or the four-element array index throws; TwiA shows for 0 and 1, and
    /// TwiB for 2 and 3.
    /// </summary>
    public void SetDirection(int direction)
    {
   
        bool[] isActiveBucket = new bool[4];
        isActiveBucket[direction] = true;

        BucketA.SetActive(isActiveBucket[0]);
        BucketB.SetActive(isActiveBucket[1]);
        BucketC.SetActive(isActiveBucket[2]);
        BucketD.SetActive(isActiveBucket[3]);
        TwiA.SetActive(direction <= 1);
        TwiB.SetActive(direction >= 2);
        Direction = direction;

    }
}
