/*
 * Runs a callback once after a delay in seconds, with the given MonoBehaviour hosting the
 * coroutine, so destroying it or deactivating its GameObject stops the pending call.
 */
using System.Collections;
using UnityEngine;

public class Timer {

	public delegate void Task();

	static MonoBehaviour behaviour;

	public static void Schedule( MonoBehaviour _behaviour, float delay, Task task )
	{
		behaviour = _behaviour;
		behaviour.StartCoroutine( DoTask(task, delay) );
	}
	static IEnumerator DoTask( Task task, float delay )
	{
		yield return new WaitForSeconds(delay);
		task();
	}
}
