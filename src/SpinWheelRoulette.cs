/*
 * Turns a roulette wheel to a result and moves the ball into that result's pocket. Positions in
 * numbers, with 37 standing for "00", index placeHolders; gameItemNumber maps a result to the item
 * count used for the wheel angle. The start methods park the ball, compute maxAngle and run
 * SpinWheelSide, which spins the wheel, slows the ball in stages, waits for it to reach the pocket
 * and then sets the final angle through startWheelRotationImmediate and SpinTheWheel. temp,
 * itemNumber and maxAngle are overwritten by each call, and Start must run first to set
 * anglePerItem.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelRoulette : MonoBehaviour
{
    public List<int> prize;
    public List<AnimationCurve> animationCurves;
    float anglePerItem;
    public int randomTime;
    int itemNumber;
    public int[] gameItemNumber;
    public int temp;
    float maxAngle;
    public float swNum = 0;
    public Transform[] placeHolders;
	
	public BallR ball;
	public Transform[] ballmovePath;
	public Transform ballStartPos;
	
    public bool drawGiz;
	  public bool plus = true;
   string [] numbers = { "17", "5","22","34","15","3","24","36","13",
                                               "1","37","27","10","25","29","12","8","19","31",
                                              "18","6","21","33","16","4","23","35","14",
                                              "2","0",
                                              "28","9","26","30","11","7","20","32" };
    /// <summary>
    /// 38 prize entries give 360 / 38, about 9.47 degrees per item.
    /// </summary>
    void Start()
    {
		ball.gameObject.SetActive(false);
        float angle = prize.Count;
        anglePerItem = 360 / angle;
    }

    public void startRotation(string number, int wheelIndex)
    {
       
        // "00" parses to 0 here, matching the "0" pocket.
        int index = 0;
        for (int i = 0; i < numbers.Length; i++)
        {
            if (int.Parse(numbers[i])== int.Parse(number))
            {
                index = i;
            }
        }
		
		// temp is not set from number here, so itemNumber comes from whatever temp last held.
		itemNumber = gameItemNumber[temp];
		
		ball.transform.SetParent(placeHolders[index]);
		ball.transform.localPosition = Vector3.zero;
        Debug.Log(anglePerItem + " itemNumber: " + itemNumber);
       
            if (plus)
            {
                // randomTime 3 and itemNumber 10 at 9.47 degrees give 1080 + 94.7 = 1174.7; with
                // plus false the full turns are negative, giving -985.3.
                maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
            }
            else
            {
                maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
            }
		
		ball.gameObject.SetActive(true);
        StartCoroutine(SpinWheelSide(number));
    }

    public void startRotationImmediate(string number, int wheelIndex)
    {
        int index = 0;
        for (int i = 0; i < numbers.Length; i++)
        {
            if (int.Parse(numbers[i]) == int.Parse(number))
            {
                index = i;
            }
        }
        temp = int.Parse(number== "00"?"37":number);
        itemNumber = gameItemNumber[temp];

        ball.transform.SetParent(placeHolders[index]);
        ball.transform.localPosition = Vector3.zero;
        if (plus)
        {
            maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
        }
        else
        {
            maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
        }

        ball.gameObject.SetActive(true);
        StartCoroutine(SpinWheelSide(number));
    }

    public void StartWheelSpin(int speed)
    {
        LeanTween.rotateAroundLocal(gameObject, Vector3.forward, 360, speed).setLoopType(LeanTweenType.animationCurve);
    }


    public void StopWheelSpin()
    {
        ball.gameObject.SetActive(false);
        LeanTween.cancel(gameObject);
      
    }

    /// <summary>
    /// The ball leaves ballStartPos on the spinning wheel and its parameters are lowered in stages
    /// of 3, 3 and 2 seconds.
    /// </summary>
    IEnumerator SpinWheelSide(string luckyNo)
	{
		
        StartWheelSpin(2);//for wheel spining
		int lucky = int.Parse(luckyNo == "00" ? "37" : luckyNo);
		int winNumberIndex=0;
        for (int i = 0; i < numbers.Length; i++)
        {
            if (int.Parse(numbers[i]) == lucky)
            {
                winNumberIndex = i;
            }
        }
        Transform target_T = placeHolders[winNumberIndex];
		ball.transform.position = ballStartPos.position;
		ball.gameObject.SetActive(true);
		ball.transform.SetParent(transform);

		ball.enabled = true;
		ball.SetballParameters(140f, 140f, 10f);
		 ball.gameObject.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		ball.SetballParameters(125f, 125f, 7f);
		yield return new WaitForSeconds(3.0f);
		ball.SetballParameters(100f, 100f, 5f);
		yield return new WaitForSeconds(2.0f);

		// Polls once per frame; while the ball stays farther than 0.2 units from the pocket, the
		// coroutine keeps waiting and the wheel keeps spinning.
		float distance = Vector3.Distance(target_T.position, ball.transform.position);
         while (distance > 0.2)
		{
			   distance = Vector3.Distance(target_T.position, ball.transform.position);

			yield return null;
		}
		// The spin tween is cancelled before the ball snaps into the pocket, and immediate false
		// then sets the wheel angle without moving the ball.
		LeanTween.cancel(gameObject);
		ball.transform.SetParent(target_T);
		ball.enabled = false;
		ball.transform.localPosition = Vector3.zero;
		startWheelRotationImmediate(luckyNo, 0, false);

	}

	public void startWheelRotationImmediate(string number, int wheelIndex, bool immediate)
	{
		transform.parent.eulerAngles = new Vector3(0, 0, 0);

		temp = int.Parse(number == "00" ? "37" : number);
		itemNumber = gameItemNumber[temp];

		Debug.Log(" itemNumber: " + itemNumber);


		if (plus)
		{
			maxAngle = 360 * randomTime + (itemNumber * anglePerItem);
		}
		else
		{
			maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
		}
		if (immediate)
		{
			int index = 0;
			for (int i = 0; i < numbers.Length; i++)
			{
				if (int.Parse(numbers[i]) == temp)
				{
					index = i;
				}
			}
			Transform target_T = placeHolders[index];
			// SetParent keeps world position, so the ball stays at ballStartPos although its
			// parent is the result pocket.
			ball.transform.position = ballStartPos.position;
			ball.gameObject.SetActive(true);

			ball.SetballParameters(0, 0, 0);
			ball.transform.SetParent(target_T);
			ball.enabled = true;
		} 
		StartCoroutine(SpinTheWheel(0, maxAngle, number, wheelIndex, immediate));
	}

	/// <summary>
	////// This method provide the roulette value rotating and the corresponding effect
	////// </summary>
	IEnumerator SpinTheWheel(float time, float maxAngle, string number, int wheelIndex, bool imme)
    {
        // With time 0, as every caller passes, the loop is skipped; subtracting startAngle and
        // adding it back leaves the original target, so the wheel snaps to, say, 1174.7 degrees.
        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        maxAngle -= startAngle;
        int animationCurveNumber = 0;
        while (timer < time)
        {
            //to calculate rotation
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;
            yield return 0;
        }

        transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        transform.parent.eulerAngles = new Vector3(0f, 0, -50);
    }

    private void OnDrawGizmos()
    {
        if (drawGiz)
        {
            for (int i = 0; i < transform.GetChild(0).childCount; i++)
            {
            }
            drawGiz = false;
        }
    }
}
