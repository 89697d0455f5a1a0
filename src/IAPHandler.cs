/*
 * On start, runs a coroutine that prints the game time four times, waiting one second between
 * prints, so about three seconds pass.
 */
using UnityEngine;
using System.Collections;

public class IAPHandler : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Example());
        
    }

    IEnumerator Example()
    {
        print(Time.time);
        yield return new WaitForSeconds(1);
        print(Time.time);
        yield return new WaitForSeconds(1);
        print(Time.time);
        yield return new WaitForSeconds(1);
        print(Time.time);
    }

}
