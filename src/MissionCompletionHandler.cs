/*
 * Waits for a level's goal, then marks the level cleared. Start launches the coroutine named by
 * levelCounter, and the enemy-count missions poll until every listed enemy is destroyed. A Player
 * entering the trigger can also complete the level.
 */
using System.Collections;
using UnityEngine;

public class MissionCompletionHandler : MonoBehaviour
{
    public Instruction inst;
    public GameObject[] Enemies;
    public bool trigger;

    public int levelCounter = 1;
    void Start()
    {
        // The coroutine is picked by name, so levelCounter 4 runs Mission_4.
        StartCoroutine("Mission_" + levelCounter);
    }
    public IEnumerator Mission_1()
    {
        bool keepRunning = true;
        while (keepRunning)
        {
            int count = 0;
            // Destroyed enemies test false, so only live ones are counted. An empty array
            // completes after the first 0.1 second wait.
            foreach (GameObject enemy in Enemies)
            {
                if (enemy)
                    count++;
            }
            if (count <= 0)
            {
                keepRunning = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
        MissionComplete();
    }
    public IEnumerator Mission_2()
    {
        yield return new WaitForSeconds(0.1f);
    }
    public IEnumerator Mission_3()
    {
        yield return new WaitForSeconds(0.1f);
    }
    public IEnumerator Mission_4()
    {
        bool keepRunning = true;
        while (keepRunning)
        {
            int count = 0;
            foreach (GameObject enemy in Enemies)
            {
                if (enemy)
                    count++;
            }
            if (count <= 0)
            {
                keepRunning = false;
            }
            yield return new WaitForSeconds(0.1f);
        }
        MissionComplete();
    }

    public void MissionComplete()
    {
        GHQCommunication.instance.transform.parent.SendMessageUpwards("ShowInstruction", inst.instructionID, SendMessageOptions.DontRequireReceiver);

        // Going through defaultStatus hides the dialogs. It also keeps the Clear request from
        // being dropped by the same-status check when the status is already Clear.
        LevelControl.instance.GameStatusChange(GameStatus.defaultStatus);
        LevelControl.instance.GameStatusChange(GameStatus.Clear);
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && trigger)
        {
            MissionComplete();
        }
    }
}
